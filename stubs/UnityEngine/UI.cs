// Stand-in for the game engine's UI parts: they keep their values; nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public struct ColorBlock
    {
        public Color normalColor;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public ColorBlock colors = new ColorBlock { normalColor = Color.white };
    }

    public class Button : Selectable { }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    /// <summary>A slider whose value stays within its range.</summary>
    public class Slider : Selectable
    {
        float valueField;
        public float minValue;
        public float maxValue = 1;

        public float value
        {
            get { return valueField; }
            set { valueField = Mathf.Max(minValue, Mathf.Min(maxValue, value)); }
        }
    }
}
