// Stand-in for the Unity engine (UnityEngine): scene objects, components and the player loop, played
// in simulated time. Only the members that the game's scripts call, plus the host-facing calls of
// Loop and Resources.Register that the host and the tests use to build and run a scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // Unity's rule: a destroyed object, or a component of one, compares equal to null.
        static bool Dead(Object o) => o is null || o.destroyed || o is Component c && c.gameObject.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && Dead(this);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Instantiate((Object)original, position, rotation);

        /// <summary>Builds a fresh copy from the registered prefab and wakes it like Unity does.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject handed out by Resources.Load, which carries build, can be copied,
            // and rotation is ignored; Unity clones any object, including its present state.
            GameObject copy = ((GameObject)original).build();
            copy.transform.position = position;
            copy.Wake();
            return copy;
        }

        /// <summary>Destroys at the end of the frame, as Unity does.</summary>
        public static void Destroy(Object obj)
        {
            // Only whole GameObjects are destroyed; a component passed here is ignored, while
            // Unity removes that component from its object.
            if (obj is GameObject gameObject) Loop.toDestroy.Add(gameObject);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Func<GameObject> build;
        internal bool live;

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy =>
            live && !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            var before = Subtree().Select(g => (g, g.activeInHierarchy)).ToList();
            activeSelf = value;
            Loop.Refresh(before);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake and OnEnable are not run for the new component, even on an active object;
            // Unity runs them at once there.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() =>
            Subtree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        internal IEnumerable<GameObject> Subtree() =>
            new[] { this }.Concat(transform.children.ToList().SelectMany(c => c.gameObject.Subtree()));

        /// <summary>Puts a built hierarchy into the scene: Awake and OnEnable where it is active.</summary>
        public void Wake()
        {
            var before = Subtree().Select(g => (g, false)).ToList();
            foreach (var (g, _) in before) { g.live = true; Loop.all.Add(g); }
            Loop.Refresh(before);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            // World position is the sum of the parents' local positions; their scale and rotation
            // are not applied, unlike Unity.
            set => localPosition = parent == null ? value : value - parent.position;
        }

        /// <summary>Keeps the world position, as Unity's SetParent does by default.</summary>
        public void SetParent(Transform newParent)
        {
            var before = gameObject.Subtree().Select(g => (g, g.activeInHierarchy)).ToList();
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = world;
            Loop.Refresh(before);
        }

        public void SetAsFirstSibling() { parent.children.Remove(this); parent.children.Insert(0, this); }
        public void SetAsLastSibling() { parent.children.Remove(this); parent.children.Add(this); }

        /// <summary>A direct child by name, inactive ones included.</summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.name == childName);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMax, offsetMin;
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it calls neither OnEnable nor OnDisable, which Unity calls when
        /// enabled changes on an active object.
        /// </summary>
        public bool enabled = true;
        internal bool awoken, started;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs to the first yield now, then on the loop; stops with its object.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            float wakeAt = 0;
            bool Step()
            {
                if (!gameObject.activeInHierarchy) return false;
                if (Loop.time < wakeAt) return true;
                if (!routine.MoveNext()) return false;
                // Only WaitForSeconds delays by time; any other yielded value, a nested
                // IEnumerator or Coroutine included, waits one frame, while Unity runs a nested
                // routine to its end first.
                wakeAt = routine.Current is WaitForSeconds wait ? Loop.time + wait.seconds : 0;
                return true;
            }
            if (Step()) Loop.steps.Add(Step);
            return new Coroutine();
        }

        public void Invoke(string methodName, float time) =>
            Loop.After(time, () => { if (this != null) Loop.Call(this, methodName); });
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Host-facing: the player loop in simulated time; nothing sleeps.</summary>
    public static class Loop
    {
        public const float FrameTime = 1f / 30;
        internal static float time;
        internal static readonly List<Func<bool>> steps = new List<Func<bool>>();
        internal static readonly List<Behaviour> toStart = new List<Behaviour>();
        internal static readonly List<GameObject> toDestroy = new List<GameObject>();
        internal static readonly List<GameObject> all = new List<GameObject>();

        /// <summary>The scene's top objects.</summary>
        public static IEnumerable<GameObject> Roots => all.Where(g => g.transform.parent == null).ToList();

        /// <summary>Plays the given seconds of frames.</summary>
        public static void Run(float seconds)
        {
            for (float played = 0; played < seconds - 0.001f; played += FrameTime) Frame();
        }

        /// <summary>Drops the whole scene and everything that runs on the loop.</summary>
        public static void Reset()
        {
            foreach (GameObject g in all) g.destroyed = true;
            all.Clear(); steps.Clear(); toStart.Clear(); toDestroy.Clear();
        }

        /// <summary>
        /// Each frame runs pending Start calls, then every step, then the end-of-frame destroys; no
        /// Update, LateUpdate or FixedUpdate is ever called, unlike Unity's player loop.
        /// </summary>
        static void Frame()
        {
            time += FrameTime;
            foreach (Behaviour b in toStart.ToList())
            {
                if (b.gameObject.destroyed) toStart.Remove(b);
                else if (b.gameObject.activeInHierarchy && b.enabled) { toStart.Remove(b); b.started = true; Call(b, "Start"); }
            }
            foreach (Func<bool> step in steps.ToList())
                if (!step()) steps.Remove(step);
            foreach (GameObject g in toDestroy.ToList())
            {
                if (g.destroyed) continue;
                var before = g.Subtree().Select(o => (o, o.activeInHierarchy)).ToList();
                foreach (var (o, _) in before) { o.destroyed = true; all.Remove(o); }
                Refresh(before);
                g.transform.parent?.children.Remove(g.transform);
            }
            toDestroy.Clear();
        }

        internal static void After(float delay, Action action)
        {
            float at = time + delay;
            steps.Add(() => { if (time < at - 0.001f) return true; action(); return false; });
        }

        /// <summary>Awake and OnEnable for what became active, OnDisable for what stopped being.</summary>
        internal static void Refresh(List<(GameObject, bool)> before)
        {
            foreach (var (g, was) in before)
            {
                bool now = g.activeInHierarchy && !g.destroyed;
                if (now == was) continue;
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                {
                    if (now && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
                    if (!b.enabled) continue;
                    Call(b, now ? "OnEnable" : "OnDisable");
                    if (now && !b.started && !toStart.Contains(b)) toStart.Add(b);
                }
            }
        }

        internal static void Call(Component c, string method) =>
            c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    public static class Resources
    {
        static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();

        /// <summary>Host-facing: what builds a fresh copy of the prefab at this Resources path.</summary>
        public static void Register(string path, Func<GameObject> build) => prefabs[path] = build;

        public static Object Load(string path) => Load<GameObject>(path);
        /// <summary>
        /// Each call returns a new, unplaced holder of the registered builder, and a path never
        /// registered, or any T other than GameObject, gives null; Unity returns the loaded asset
        /// itself.
        /// </summary>
        public static T Load<T>(string path) where T : Object =>
            prefabs.TryGetValue(path, out var build) ? new GameObject(path) { build = build } as T : null;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:0.#}, {y:0.#}, {z:0.#})";
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 one => new Vector2(1, 1);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }
}
