/// <summary>
/// Convenience set of options to make PhotonNetwork.SynchronizeTransform more understandable.
/// </summary>
/// <seealso cref="PhotonNetwork.TransformSerialization" />
public enum OnSerializeTransform
{
    /// <summary>Values: 0. Only changes in position are serialized.</summary>
    OnlyPosition = 0,

    /// <summary>Values: 1. Only changes in rotation are serialized.</summary>
    OnlyRotation = 1,

    /// <summary>Values: 2. Only changes in scale are serialized.</summary>
    OnlyScale = 2,

    /// <summary>Values: 3. Changes in position and rotation are serialized.</summary>
    PositionAndRotation = 3,

    /// <summary>Values: 4. Changes in position, rotation and scale are serialized.</summary>
    All = 4
}
