// Stand-in for the game engine: the one world, its frame loop, messages by name, Invoke, Destroy,
// copies of objects and levels. The host program and the tests drive it through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due, rate;
            public long order;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Component> pendingAwake = new List<Component>();
        static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int building;
        static long invokeOrder;
        static int levelToLoad = -1;
        internal static int loadedLevel;
        internal static float time;

        /// <summary>Set by Application.Quit: the host ends its loop.</summary>
        public static bool quitRequested;
        /// <summary>Messages that threw, each logged when it happened.</summary>
        public static readonly List<string> errors = new List<string>();

        public static IEnumerable<GameObject> Roots { get { return roots.ToArray(); } }

        /// <summary>Registers the code that builds a level's objects, as a loaded scene would hold them.</summary>
        public static void RegisterLevel(int level, Action builder) { levels[level] = builder; }

        /// <summary>Runs a builder; its objects get Awake and OnEnable once it has finished, in creation order.</summary>
        public static void Build(Action builder)
        {
            building++;
            try { builder(); }
            finally { building--; }
            if (building > 0) return;
            Component[] pending = pendingAwake.ToArray();
            pendingAwake.Clear();
            foreach (Component c in pending)
                if (!c.destroyed && !c.gameObject.isAsset && c.gameObject.activeInHierarchy) Wake(c);
        }

        /// <summary>Marks an object as a prefab: it is never updated or found, only copied.</summary>
        public static void MarkAsset(GameObject go)
        {
            roots.Remove(go);
            go.isAsset = true;
            foreach (Transform child in go.transform) MarkAsset(child.gameObject);
        }

        /// <summary>Runs frames for the given time.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Mathf.Max(1, (int)Math.Round(seconds / FrameTime)); i++) Step();
        }

        /// <summary>One frame: Start, FixedUpdate, physics, Update, due invokes, destroys, a level load.</summary>
        public static void Step()
        {
            time += FrameTime;
            List<MonoBehaviour> live = LiveBehaviours();
            foreach (MonoBehaviour b in live)
                if (!b.started && Live(b)) { b.started = true; Call(b, "Start", new object[0]); }
            // FixedUpdate and Physics.Step run exactly once per frame here, once every FrameTime
            // of 0.02 s; Unity runs them zero or more times per rendered frame, on their own fixed
            // timestep.
            foreach (MonoBehaviour b in live)
                if (Live(b)) Call(b, "FixedUpdate", new object[0]);
            Physics.Step();
            foreach (MonoBehaviour b in live)
                if (Live(b)) Call(b, "Update", new object[0]);
            RunInvokes();
            Input.EndFrame();
            FlushDestroys();
            if (levelToLoad >= 0) LoadLevel();
        }

        /// <summary>Sends a message by name to every live behaviour.</summary>
        public static void Broadcast(string method, params object[] args)
        {
            foreach (MonoBehaviour b in LiveBehaviours())
                if (Live(b)) Call(b, method, args);
        }

        /// <summary>Empties the world and the engine's state, for a new run.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray()) Remove(go);
            roots.Clear(); destroyQueue.Clear(); invokes.Clear(); pendingAwake.Clear(); levels.Clear(); errors.Clear();
            building = 0; levelToLoad = -1; loadedLevel = 0; time = 0; quitRequested = false;
            Input.Clear();
            Physics.Clear();
            PlayerPrefs.Clear();
        }

        public static void SetAxis(string name, float value) { Input.axes[name] = value; }

        /// <summary>A mouse press at a screen position, for the next frame.</summary>
        public static void Press(Vector3 position) { Input.mouseDown = true; Input.mousePosition = position; }

        /// <summary>The touches of the next frame.</summary>
        public static void SetTouches(params Touch[] touches) { Input.touches = touches; }

        /// <summary>A key released in the next frame.</summary>
        public static void ReleaseKey(KeyCode key) { Input.keysUp.Add(key); }

        internal static void RequestLevel(int level) { levelToLoad = level; }

        static void LoadLevel()
        {
            int level = levelToLoad;
            levelToLoad = -1;
            foreach (GameObject go in roots.ToArray())
                if (!go.keepOnLoad) Remove(go);
            Physics.Clear();
            Action builder;
            if (levels.TryGetValue(level, out builder)) Build(builder);
            else Debug.LogError("No builder for level " + level);
            loadedLevel = level;
            Broadcast("OnLevelWasLoaded", level);
        }

        internal static void Added(Component c)
        {
            if (c.gameObject.isAsset) return;
            if (building > 0) pendingAwake.Add(c);
            else if (c.gameObject.activeInHierarchy) Wake(c);
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (!c.awoken) Added(c);
                else if (c is Behaviour b && b.enabledField) Call(c, "OnEnable", new object[0]);
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        static void Wake(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            Call(c, "Awake", new object[0]);
            if (c is Behaviour b && b.enabledField) Call(c, "OnEnable", new object[0]);
        }

        static bool Live(MonoBehaviour b)
        {
            return !b.destroyed && !b.pendingDestroy && b.enabledField && b.awoken && b.gameObject.activeInHierarchy;
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in ActiveObjects())
                foreach (Component c in go.components)
                    if (c is MonoBehaviour b) list.Add(b);
            return list;
        }

        /// <summary>Active scene objects, depth first in creation order.</summary>
        internal static IEnumerable<GameObject> ActiveObjects()
        {
            Stack<Transform> stack = new Stack<Transform>();
            for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i].transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (t.destroyed || !t.gameObject.activeSelf) continue;
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        /// <summary>Calls a method by name, public or not, with the arguments or with none, as the engine's
        /// messages do; an exception is logged and the frame goes on.</summary>
        internal static bool Call(Component c, string name, object[] args)
        {
            if (c.destroyed || c.pendingDestroy) return false;
            MethodInfo m = FindMethod(c.GetType(), name, args.Length);
            if (m == null && args.Length > 0 && (m = FindMethod(c.GetType(), name, 0)) != null) args = new object[0];
            if (m == null) return false;
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e)
            {
                string error = c.GetType().Name + "." + name + ": " + e.InnerException;
                errors.Add(error);
                Debug.LogError(error);
            }
            return true;
        }

        static MethodInfo FindMethod(Type type, string name, int count)
        {
            var key = (type, name, count);
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(Component); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == count) { found = m; break; }
            methods[key] = found;
            return found;
        }

        internal static void Schedule(MonoBehaviour target, string method, float delay, float rate)
        {
            invokes.Add(new Invocation { target = target, method = method, due = time + delay, rate = rate, order = invokeOrder++ });
        }

        static void RunInvokes()
        {
            while (true)
            {
                Invocation next = null;
                foreach (Invocation i in invokes)
                    if (i.due <= time + 1e-4f && (next == null || i.due < next.due || (i.due == next.due && i.order < next.order))) next = i;
                if (next == null) return;
                invokes.Remove(next);
                if (next.target.destroyed || next.target.pendingDestroy) continue;
                if (next.rate > 0) { next.due += next.rate; invokes.Add(next); }
                Call(next.target, next.method, new object[0]);
            }
        }

        static void FlushDestroys()
        {
            Object[] queue = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (Object o in queue)
            {
                if (o.destroyed) continue;
                if (o is GameObject go) Remove(go);
                else if (o is Component c)
                {
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                    invokes.RemoveAll(i => ReferenceEquals(i.target, c));
                }
            }
        }

        static void Remove(GameObject go)
        {
            Transform parent = go.transform.parent;
            if (parent != null) parent.children.Remove(go.transform);
            else roots.Remove(go);
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            invokes.RemoveAll(i => ReferenceEquals(i.target.gameObject, go));
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        /// <summary>Copies an object with its children and components; references inside the copy point at the copies.</summary>
        internal static T Copy<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = null;
            Build(() =>
            {
                copy = CopyTree(source, null, map);
                foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
                copy.name = source.name + "(Clone)";
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            });
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            Transform t = (Transform)Activator.CreateInstance(source.transform.GetType());
            GameObject go = new GameObject(source.name, t) { tag = source.tag, layer = source.layer, activeSelfField = source.activeSelfField };
            map[source] = go;
            map[source.transform] = t;
            if (parent == null) roots.Add(go);
            else { t.parentField = parent; parent.children.Add(t); }
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                go.components.Add(n);
                map[c] = n;
                Added(n);
            }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, t, map);
            return go;
        }

        static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field is copied, private ones included, except readonly
                    // fields, dictionaries and parentField, with references into the copied tree
                    // remapped; Unity's Instantiate copies only serialized fields, so in a Unity
                    // clone, private unserialized fields start from their initial values.
                    if (f.IsInitOnly || f.Name == "parentField") continue;
                    object value = f.GetValue(source);
                    if (value is IDictionary) continue;
                    f.SetValue(target, CopyValue(value, map));
                }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object mapped;
            if (!ReferenceEquals(o, null) && map.TryGetValue(o, out mapped)) return mapped;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            return value;
        }
    }
}
