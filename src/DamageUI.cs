/*
 * Flashes the image to DamageColor whenever the static damaged flag is set, then fades it toward
 * clear at a rate set by speed.
 */
using UnityEngine;
using UnityEngine.UI;


public class DamageUI : MonoBehaviour
{
    public Color DamageColor;
    public float speed;
    Image img;
    public static bool damaged;

    void Start()
    {
        img = GetComponent<Image>();
    }
    void Update()
    {
        if (damaged)
        {
            img.color = DamageColor;
            // Clearing the flag gives one flash for each time it is set.
            damaged = false;
        }
        else
        {
            img.color = Color.Lerp(img.color, Color.clear, speed * Time.deltaTime);
        }
    }
}
