/// <summary>
/// Sent by clients when joining a lobby to tell the server how the lobby must be managed.
/// </summary>
public enum LobbyType : byte
{
    /// <summary>
    /// Values 0, 2 and 3 are explicit; 1 is not used.
    /// </summary>
    Default = 0,
    SqlLobby = 2,
    AsyncRandomLobby = 3
}
