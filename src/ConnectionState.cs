/// <summary>
/// These are the possible states for PhotonNetwork.connectionState. 
/// </summary>
public enum ConnectionState
{
    /// <summary>Not running any connection process. Fresh start or left/closed connection.</summary>
    Disconnected,

    /// <summary>Started to connect.</summary>
    Connecting,

    /// <summary>Connected to a server.</summary>
    Connected,

    /// <summary>Process of disconnecting started.</summary>
    Disconnecting,

    /// <summary>
    /// Keeps its position after Disconnecting; reordering changes every implicit value.
    /// </summary>
    InitializingApplication
}
