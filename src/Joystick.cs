/*
 * Turns touch input into a floating virtual stick and routes taps to shooting. The first finger
 * down becomes the stick finger. Once it moves more than a third of halfWidth, the stick appears
 * at the touch origin, and position becomes the offset scaled to at most unit length. Other
 * fingers, or the stick finger lifting before the stick shows, fire at their release point; mouse
 * clicks fire only when there are no touches.
 */
using UnityEngine;
using UnityEngine.UI;

public class Joystick : MonoBehaviour
{

    private Vector3 touchPosition = Vector3.zero;
    private Vector3 firstTouchPosition = Vector3.zero;
    private int lastFingerId = -1;

    public float radius = 20;
    public Vector3 position = Vector3.zero;
    public float halfWidth = 0;

    private bool showJoystick = false;
    private float sensitivity;

    public GUITexture joyBg;

    public FireController fireController;

    void Start()
    {
        // Sizes scale with screen DPI at 0.4 inch. For example, 160 dpi gives a 64 px half-width
        // and radius and a drag threshold of about 21 px.
        halfWidth = Screen.dpi * 0.4f;

        GetComponent<GUITexture>().pixelInset = new Rect(0, 0, halfWidth * 2, halfWidth * 2);

        float radiusO = Screen.dpi * 0.4f;
        joyBg.pixelInset = new Rect(-radiusO, -radiusO, radiusO * 2, radiusO * 2);

        radius = radiusO;
        sensitivity = halfWidth / 3;
    }

    void Update()
    {
        if (!joystickEnabled)
        {
            showJoystick = false;
            GetComponent<GUITexture>().enabled = false;
            joyBg.enabled = false;
            lastFingerId = -1;
            position = Vector3.zero;
            return;
        }

        if (Input.GetMouseButtonDown(0) && shootingEnabled && Input.touchCount == 0)
        {
            fireController.Shot(Input.mousePosition);
        }

        int numOfTouches = Input.touchCount;
        int index = -1;

        if (numOfTouches != 0 && lastFingerId == -1)
        {
            firstTouchPosition = Input.touches[0].position;
            lastFingerId = Input.touches[0].fingerId;
        }

        for (int a = 0; a < numOfTouches; a++)
        {
            if (Input.touches[a].fingerId == lastFingerId)
            {
                index = a;
            }

            if (Input.touches[a].phase == TouchPhase.Ended)
            {
                if (Input.touches[a].fingerId != lastFingerId || !showJoystick)
                {
                    if(shootingEnabled) fireController.Shot(Input.touches[a].position);
                }
            }
        }

        if (index != -1)
        {
            touchPosition = Input.touches[index].position;

            Vector3 distV = (touchPosition - firstTouchPosition);
            if (distV.magnitude > sensitivity && !showJoystick)
            {
                showJoystick = true;

                transform.position = Camera.main.ScreenToViewportPoint(firstTouchPosition);
                GetComponent<GUITexture>().enabled = true;
                joyBg.enabled = true;
            }

            if (showJoystick)
            {
                // Clamping the offset to radius keeps position within unit length. For example, a
                // 128 px drag with radius 64 yields magnitude 1.
                if (distV.magnitude > radius)
                {
                    distV = distV.normalized * radius;
                }

                position = distV / radius;

                // The knob's inset moves with the clamped offset, re-centred by halfWidth.
                GetComponent<GUITexture>().pixelInset = new Rect(distV.x - halfWidth, distV.y - halfWidth, GetComponent<GUITexture>().pixelInset.width, GetComponent<GUITexture>().pixelInset.height);
            }
        }
        else
        {
            // Once the tracked finger is gone, state is reset so the next touch becomes the stick
            // finger.
            showJoystick = false;
            GetComponent<GUITexture>().enabled = false;
            joyBg.enabled = false;
            lastFingerId = -1;
            position = Vector3.zero;
        }
    }
    public static bool joystickEnabled;
    public static bool shootingEnabled = true;
}
