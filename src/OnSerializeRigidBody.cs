/// <summary>
/// Convenience set of options to make PhotonNetwork.RigidbodySerialization more understandable.
/// </summary>
/// <seealso cref="PhotonNetwork.RigidbodySerialization" />
public enum OnSerializeRigidBody
{
    /// <summary>Values: 0. Only the velocity of the rigidbody is serialized.</summary>
    OnlyVelocity = 0,

    /// <summary>Values: 1. Only the angular velocity of the rigidbody is serialized.</summary>
    OnlyAngularVelocity = 1,

    /// <summary>Values: 2. Velocity and angular velocity are serialized.</summary>
    All = 2
}
