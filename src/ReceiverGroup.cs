/// <summary>
/// Lets you define which subset of players should get a Custom Event.
/// </summary>
public enum ReceiverGroup : byte
{
    /// <summary>
    /// Default value of receiver group. Messages will be sent to all clients but the sender (others).
    /// </summary>
    Others = 0,

    /// <summary>
    /// Messages will be sent to all clients, including the sender.
    /// </summary>
    All = 1,

    /// <summary>
    /// Messages only go to the "master client".
    /// </summary>
    MasterClient = 2
}
