using UnityEngine;

public class CameraChanger : MonoBehaviour {

    public static CameraChanger cameraChanger;

    // 0 home, 1 colour, 2 top players, 3 and on the menu's panels.
    public Transform[] points;
    public float speed = 3;
    int target;

    void Awake()
    {
        cameraChanger = this;
    }

    public void Change(int index)
    {
        target = index;
    }

    void Update()
    {
        transform.position = Vector3.Lerp(transform.position, points[target].position, Time.deltaTime * speed);
        transform.rotation = Quaternion.Lerp(transform.rotation, points[target].rotation, Time.deltaTime * speed);
    }
}
