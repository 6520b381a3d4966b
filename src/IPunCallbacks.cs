using UnityEngine;

/// <summary>
/// Interface for objects whose state is serialized by a PhotonView.
/// </summary>
public interface IPunObservable
{
    /// <summary>
    /// Called when a PhotonView's state is written or read; writes and reads must use the same
    /// order.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}

/// <summary>
/// Defines methods that can be used as override for default .Instantiate and .Destroy behaviour.
/// </summary>
public interface IPunPrefabPool
{
    /// <summary>
    /// prefabId names the prefab to create or reuse.
    /// </summary>
    GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);
    void Destroy(GameObject gameObject);
}
