/// <summary>Types of server a client can be connected to.</summary>
public enum ServerConnection
{
    /// <summary>
    /// Implicit values run 0 to 2 in this order.
    /// </summary>
    MasterServer,
    GameServer,
    NameServer
}
