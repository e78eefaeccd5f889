// Stand-in for the Unity engine: only the members that the game's scripts and the host call.
// Scenes, frames, messages, invokes, box colliders and saved ints are kept in memory; there is no
// renderer, speaker or physics solver (nothing moves by itself), and Engine is this stand-in's own
// entry point for the host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only GameObjects are removed, together with their children, and at once. Unity also
        /// destroys components passed in, and it delays destruction until after the current frame's
        /// updates.
        /// </summary>
        public static void Destroy(Object obj)
        {
            (obj as GameObject)?.Remove();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// This only stores the flag. Unity would also send OnEnable or OnDisable to the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// A tag that no object has, or that is not defined at all, gives null here, unlike Unity,
        /// which throws for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        internal void Remove()
        {
            if (destroyed) return;
            destroyed = true;
            Engine.objects.Remove(this);
            foreach (var child in transform.children) child.gameObject.Remove();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) { Engine.invokes.Add((this, methodName, Engine.time + time)); }
        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName); }
    }

    public class Transform : Component
    {
        Vector3 offset;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            // Only the parent's position is added here. In Unity, a parent's rotation and scale
            // also move the child, and rotation is inherited; here rotation is never taken from
            // the parent.
            get => parent == null ? offset : parent.position + offset;
            set => offset = parent == null ? value : value - parent.position;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            double flat = Math.Sqrt(d.x * d.x + d.z * d.z);
            rotation = Quaternion.Euler((float)(Math.Atan2(-d.y, flat) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
        }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = world;
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 up => new Vector3(0, 1, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }

    /// <summary>Kept as Euler angles in degrees, applied as Unity does: z, then x, then y.</summary>
    public struct Quaternion
    {
        float x, y, z;

        public static Quaternion identity => new Quaternion();
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { x = x, y = y, z = z };

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            double c = q.z * Math.PI / 180, a = q.x * Math.PI / 180, b = q.y * Math.PI / 180;
            double x = v.x * Math.Cos(c) - v.y * Math.Sin(c), y = v.x * Math.Sin(c) + v.y * Math.Cos(c), z = v.z;
            (y, z) = (y * Math.Cos(a) - z * Math.Sin(a), y * Math.Sin(a) + z * Math.Cos(a));
            (x, z) = (x * Math.Cos(b) + z * Math.Sin(b), -x * Math.Sin(b) + z * Math.Cos(b));
            return new Vector3((float)x, (float)y, (float)z);
        }
    }

    public struct Color
    {
        /// <summary>
        /// This returns the all-zero default colour, not Unity's green of (0, 1, 0, 1).
        /// </summary>
        public static Color green => new Color();
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = new Vector3(1, 1, 1);

        internal float[] Min => Corner(-0.5f);
        internal float[] Max => Corner(0.5f);
        float[] Corner(float side)
        {
            Vector3 c = transform.position + center + size * side;
            return new[] { c.x, c.y, c.z };
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Collider collider;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float length = (float)Math.Sqrt(Vector3.Dot(direction, direction));
            float[] o = { origin.x, origin.y, origin.z }, d = { direction.x / length, direction.y / length, direction.z / length };
            float nearest = maxDistance;
            foreach (var box in Engine.Boxes())
            {
                float[] min = box.Min, max = box.Max;
                if (Enumerable.Range(0, 3).All(i => min[i] < o[i] && o[i] < max[i])) continue;
                float enter = 0, leave = nearest;
                for (int i = 0; i < 3; i++)
                {
                    if (d[i] == 0)
                    {
                        if (o[i] < min[i] || o[i] > max[i]) leave = -1;
                        continue;
                    }
                    float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    leave = Math.Min(leave, Math.Max(t1, t2));
                }
                if (enter > leave) continue;
                nearest = enter;
                hitInfo.collider = box;
            }
            return hitInfo.collider != null;
        }
    }

    public class Canvas : Behaviour { }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() { PlayOneShot(clip); }
        public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound: " + clip?.name); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> saved = new Dictionary<string, int>();
        public static int GetInt(string key) => saved.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) { saved[key] = value; }
        public static void DeleteAll() { saved.Clear(); }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static void LoadLevel(int index) { Engine.pending = index; }
        public static void OpenURL(string url) { Console.WriteLine("open " + url); }
        public static void Quit() { Console.WriteLine("quit"); Engine.quit = true; }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.pressed.Contains(key);
    }

    public static class Mathf
    {
        public static float Floor(float f) => (float)Math.Floor(f);
    }

    /// <summary>The host's side of the stand-in: scene builders, the scene's objects, keys and frames.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static bool quit;
        internal static int pending = -1;
        internal static double time;
        internal static readonly List<(MonoBehaviour target, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        public static void Register(int index, Action build) { builders[index] = build; }
        public static void Press(KeyCode key) { pressed.Add(key); }

        public static void Frame(float seconds = 0.02f)
        {
            if (pending >= 0)
            {
                // The old scene's objects are dropped without any OnDestroy, which Unity sends to
                // them when a scene unloads.
                foreach (var o in objects) o.destroyed = true;
                objects.Clear();
                invokes.Clear();
                touching.Clear();
                Application.loadedLevel = pending;
                pending = -1;
                builders[Application.loadedLevel]();
            }
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            foreach (var script in Scripts().Where(s => !s.awoken)) { script.awoken = true; Send(script, "Awake"); }
            foreach (var script in Scripts().Where(s => s.awoken && s.enabled && !s.started)) { script.started = true; Send(script, "Start"); }
            foreach (var script in Scripts().Where(s => s.started)) if (script.enabled && !script.gameObject.destroyed && script.gameObject.activeInHierarchy) Send(script, "Update");
            foreach (var due in invokes.Where(i => i.due <= time + 1e-4).ToList())
            {
                invokes.Remove(due);
                if (!due.target.gameObject.destroyed) Send(due.target, due.method);
            }
            // Contact messages come after Update and the due invokes here, whereas Unity's physics
            // step runs before Update. Only enter messages and collision-stay are produced; no
            // exit or trigger-stay messages are sent.
            Contacts();
            pressed.Clear();
        }

        internal static IEnumerable<BoxCollider> Boxes() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider>()).Where(b => b.enabled);

        static List<MonoBehaviour> Scripts() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void Contacts()
        {
            var boxes = Boxes().ToList();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    float[] aMin = a.Min, aMax = a.Max, bMin = b.Min, bMax = b.Max;
                    if (Enumerable.Range(0, 3).All(k => aMin[k] < bMax[k] && bMin[k] < aMax[k])) now.Add((a, b));
                }
            foreach (var (a, b) in now)
            {
                bool trigger = a.isTrigger || b.isTrigger, first = !touching.Contains((a, b));
                if (!first && trigger) continue;
                // Any two overlapping enabled boxes get these messages. Unity sends them only when
                // at least one of the pair has a Rigidbody.
                string message = trigger ? "OnTriggerEnter" : first ? "OnCollisionEnter" : "OnCollisionStay";
                Tell(a, b, message);
                Tell(b, a, message);
            }
            touching = now;
        }

        static void Tell(Collider to, Collider other, string message)
        {
            if (to.gameObject.destroyed) return;
            object argument = message == "OnTriggerEnter" ? other : new Collision { gameObject = other.gameObject, collider = other };
            foreach (var script in to.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(script, message, argument);
        }

        static void Send(MonoBehaviour script, string message, params object[] arguments)
        {
            var method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try { method.Invoke(script, arguments); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        float current;
        public float minValue = 0;
        public float maxValue = 1;
        public float value { get => current; set => current = Math.Clamp(value, minValue, maxValue); }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}
