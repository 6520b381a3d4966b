/*
 * Orbits the camera around the target about the world up axis at 80 degrees per second, and
 * activates the target first.
 */
using UnityEngine;

public class PreviewCamera : MonoBehaviour {
    public Transform target;
    void Start () {
        if (!target.gameObject.GetActive())
            target.gameObject.SetActive(true);
    }
    void Update () {
        transform.RotateAround(target.position,Vector3.up,80*Time.deltaTime);
    }
}
