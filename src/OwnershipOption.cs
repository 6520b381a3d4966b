/// <summary>
/// Describes the options to define, who is allowed to control a PhotonView's state and when.
/// </summary>
/// <remarks>
/// The ownership of a PhotonView can be Fixed, taken over in the Request or in the Take Over fashion.
/// </remarks>
/// <seealso cref="PhotonView.OwnershipTransfer" />
public enum OwnershipOption
{
    /// <summary>
    /// Ownership is fixed. Instantiated objects stick with their viewID's creator. Joining players will not take over ownership.
    /// </summary>
    Fixed = 0,

    /// <summary>
    /// Ownership can be taken away from the current owner who can't object.
    /// </summary>
    Takeover = 1,

    /// <summary> Ownership can be taken away from the current owner who can object.
    /// Before ownership gets transferred, a request is sent to the owner. The current owner might simply ignore the
    /// request or pass it on. This ownership is low on traffic as it only needs to bounce around in case of such a transfer.
    /// </summary>
    Request = 2
}
