/// <summary>
/// Sent by clients when joining/creating rooms to tell the server how to join the room.
/// </summary>
public enum JoinMode : byte
{
    /// <summary>Default value. Joining fails when the room is full or missing.</summary>
    Default = 0,

    /// <summary>Enter a room if it's in memory but create it if needed.</summary>
    CreateIfNotExists = 1,

    /// <summary>Enter a room, or rejoin it as a returning actor.</summary>
    JoinOrRejoin = 2,

    /// <summary>Enter a room only as a returning actor.</summary>
    RejoinOnly = 3
}
