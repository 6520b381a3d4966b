// The host's part of the engine: small helpers that build objects as a scene or prefab holds them.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds objects and components as a scene holds them: Obj makes a named object under an optional
/// parent at that parent's origin, and the other helpers add components to such an object or to a
/// given one and set their first values.
/// </summary>
static class Make
{
    public static GameObject Obj(string name, Transform parent = null, bool active = true, bool rect = false)
    {
        // With rect set, the object carries a RectTransform from the start, as UI objects need;
        // otherwise it gets a plain Transform.
        GameObject go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        // Set after parenting, so the object sits at the parent's origin rather than keeping its
        // world position.
        go.transform.localPosition = Vector3.zero;
        // Deactivated only when asked, since a new object starts active.
        if (!active) go.SetActive(false);
        return go;
    }

    public static T Comp<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    public static Text Text(string name, Transform parent, string text = "")
    {
        Text t = Comp<Text>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>A panel or popup with its animation, hidden until a script shows it.</summary>
    public static GameObject Popup(string name, Transform parent = null, bool active = false)
    {
        GameObject go = Obj(name, parent, active);
        go.AddComponent<Animation>();
        return go;
    }

    public static T[] Array<T>(int count, Func<int, T> make)
    {
        T[] items = new T[count];
        // make gets each index in turn, so Array(3, i => i * 2) gives 0, 2, 4.
        for (int i = 0; i < count; i++) items[i] = make(i);
        return items;
    }

    public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    public static Renderer Renderer(string name, Transform parent, Color color, bool active = true)
    {
        Renderer r = Comp<MeshRenderer>(name, parent, active);
        r.material = new Material { color = color };
        return r;
    }

    /// <summary>A sound that follows the sound-effects setting.</summary>
    public static void Sound(GameObject go)
    {
        go.AddComponent<AudioSource>();
        go.AddComponent<SoundController>();
    }
}
