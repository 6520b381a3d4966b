/// <summary>
/// Defines different ways of joining or creating game rooms.
/// </summary>
/// <seealso cref="PhotonNetwork"/>
internal enum JoinType
{
    /// <summary>
    /// Used for PhotonNetwork.CreateRoom.
    /// </summary>
    CreateRoom = 0,

    /// <summary>
    /// Used for PhotonNetwork.JoinRoom.
    /// </summary>
    JoinRoom = 1,

    /// <summary>
    /// Used for PhotonNetwork.JoinRandomRoom.
    /// </summary>
    JoinRandomRoom = 2,

    /// <summary>
    /// Used for PhotonNetwork.JoinOrCreateRoom.
    /// </summary>
    JoinOrCreateRoom = 3
}
