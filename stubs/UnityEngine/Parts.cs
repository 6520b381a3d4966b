// Stand-in for the game engine: plain parts that keep their values (animation states, sound, colours,
// GUI textures), the device's Java bridge that logs its calls, and the ads service.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationState
    {
        public float speed = 1;
        public float time;
        public float length = 0.3f;
    }

    /// <summary>Holds a state per clip name, made on first use.</summary>
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string clip]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(clip, out state)) states[clip] = state = new AnimationState();
                return state;
            }
        }

        /// <summary>
        /// Play and Stop do nothing here, so a state's time never advances, unlike Unity, which
        /// runs the clip and moves its time on.
        /// </summary>
        public bool Play() { return true; }
        public void Stop() { }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public float pitch = 1;
        public bool isPlaying { get; private set; }
        /// <summary>Sounds played at once, counted.</summary>
        public int oneShots { get; private set; }

        /// <summary>
        /// isPlaying never goes back to false here, unlike Unity, where it turns false once the
        /// clip ends or is stopped.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void PlayOneShot(AudioClip clip) { oneShots++; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        internal Renderer owner;

        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; colors = new Dictionary<string, Color>(source.colors); }

        /// <summary>
        /// Named colours are kept apart from color, so SetColor("_Color", c) leaves color as it
        /// was, unlike Unity, where color reads and writes the "_Color" property.
        /// </summary>
        public void SetColor(string property, Color value) { colors[property] = value; }
    }

    /// <summary>A renderer's materials; reading them gives this renderer its own copies, as the engine does.</summary>
    public class Renderer : Component
    {
        Material[] list = { new Material() };

        public Material material
        {
            get { return materials[0]; }
            set { list = new[] { value }; }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < list.Length; i++)
                    if (list[i].owner != this) list[i] = new Material(list[i]) { owner = this };
                return list;
            }
            set { list = value; }
        }
    }

    public class MeshRenderer : Renderer { }
    public class LineRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
    }

    public class CanvasGroup : Component
    {
        public bool interactable = true;
    }

    public class Sprite : Object { }

    /// <summary>The device's Java bridge: logs the calls it gets.</summary>
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className) { this.className = className; }

        public T GetStatic<T>(string fieldName)
        {
            Debug.Log("Android " + className + "." + fieldName);
            return Make<T>(className + "." + fieldName);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Debug.Log("Android " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
            return Make<T>(className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }

        static T Make<T>(string name)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name) : default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.Advertisements
{
    /// <summary>The ads service: always ready, showing only logs.</summary>
    public static class Advertisement
    {
        public static bool IsReady() { return true; }
        public static void Show() { Debug.Log("Advertisement shown"); }
    }
}
