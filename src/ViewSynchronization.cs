/// <summary>
/// Options to define how Transform and other PhotonViews are synchronized by PUN.
/// </summary>
/// <seealso cref="PhotonView.synchronization" />
public enum ViewSynchronization
{
    /// <summary>
    /// Implicit values follow declaration order; Off is 0.
    /// </summary>
    Off,
    ReliableDeltaCompressed,
    Unreliable,
    UnreliableOnChange
}
