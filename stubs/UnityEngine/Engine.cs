// Stand-in for Unity, not the engine: objects, components, the message loop, coroutines and scenes,
// with only the members that the scripts of src/ call and the few that the host needs to drive them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        static bool Dead(Object o) => o is null || o.destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            GameObject clone = Copy(original, parent);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.Wake(clone);
            return clone;
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject clone = Copy(original, parent);
            Engine.Wake(clone);
            return clone;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = CopyTree(original, map);
            clone.name = original.name + "(Clone)";
            clone.transform.SetParent(parent, false);
            foreach (var (from, to) in map)
            {
                if (from is Transform || from is GameObject) continue;
                for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                        // Every other value is assigned as it is, so a List or array field ends up
                        // shared by original and clone here, unlike Unity, which gives the clone
                        // its own copy of a serialized collection.
                        object value = f.GetValue(from);
                        // References to parts of the original point at the clone's own parts.
                        f.SetValue(to, value is Object o && map.TryGetValue(o, out Object own) ? own : value);
                    }
                }
            }
            return clone;
        }

        static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localRotation = original.transform.localRotation;
            map[original] = clone;
            map[original.transform] = clone.transform;
            foreach (Component c in original.components)
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in original.transform.children)
            {
                CopyTree(child.gameObject, map).transform.SetParent(clone.transform, false);
            }
            return clone;
        }

        /// <summary>
        /// Only a GameObject can be passed here; a component makes the cast throw, unlike Unity,
        /// where Destroy also removes a single component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.doomed.Add(((GameObject)obj, Time.time + t));
        }

        public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>
        /// Only components are searched, so asking for GameObject gives an empty array here, unlike
        /// Unity, which returns the active GameObjects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            if (value) Engine.Wake(this);
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// A component added here gets no Awake call until the object is woken, unlike Unity, where
        /// AddComponent runs Awake at once on an active object.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>())
            {
                if (GetComponent(r.type) == null) AddComponent(r.type);
            }
            return c;
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Returns nothing here, where Unity returns a Coroutine that can be yielded on or stopped.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Run(new Engine.Routine { owner = this, steps = routine });
        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Call(this, methodName));
        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
            }
        }

        // A child keeps its place relative to its parent, so it moves and turns with it.
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : parent.rotation.inverse * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : parent.rotation.inverse * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
        public void Rotate(Vector3 axis, float angle) => rotation = rotation * Quaternion.AngleAxis(angle, axis);
        public void Translate(Vector3 translation) => position += rotation * translation;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>Set by Quit: the host stops.</summary>
        public static bool isQuitting;
        /// <summary>
        /// Only sets the flag that the host's loop reads; Unity closes the built player.
        /// </summary>
        public static void Quit() => isQuitting = true;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to) => Console.WriteLine($"Gizmos.DrawLine {from} {to}");
    }

    /// <summary>The host's side: the objects of the loaded scene and the frame loop.</summary>
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float until;
            public int frame;
        }

        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(GameObject obj, float at)> doomed = new List<(GameObject, float)>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static double clock;
        static int frame;
        internal static bool building;

        /// <summary>Runs one frame: Start, triggers, Update, coroutines, then destructions and a pending scene load.</summary>
        public static void Frame(float deltaTime = 0.02f)
        {
            frame++;
            clock += deltaTime;
            Time.time = (float)clock;
            // Each frame advances a fixed 0.02 seconds unless the host passes another value,
            // unlike Unity, where deltaTime is the measured length of the last frame.
            Time.deltaTime = deltaTime;
            List<Component> live = Object.FindObjectsOfType<Component>().ToList();
            foreach (Component c in live.Where(c => !c.started && Alive(c)))
            {
                c.started = true;
                if (Call(c, "Start") is IEnumerator steps) ((MonoBehaviour)c).StartCoroutine(steps);
            }
            Triggers();
            foreach (Component c in live.Where(Alive)) Call(c, "Update");
            foreach (Routine r in routines.ToList())
            {
                if (!Alive(r.owner)) routines.Remove(r);
                else if (routines.Contains(r) && r.frame < frame && Time.time >= r.until) Run(r);
            }
            foreach (var d in doomed.ToList().Where(d => d.at <= Time.time))
            {
                doomed.Remove(d);
                Kill(d.obj);
            }
            Input.EndFrame();
            if (SceneManager.pending != null) SceneManager.Load(SceneManager.pending);
        }

        /// <summary>Calls a message such as OnDrawGizmos on every active component.</summary>
        public static void Send(string message)
        {
            foreach (Component c in Object.FindObjectsOfType<Component>()) Call(c, message);
        }

        static bool Alive(Component c) => !c.destroyed && c.gameObject.activeInHierarchy;

        internal static object Call(Component c, string method, params object[] args)
        {
            try
            {
                return c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                // As in Unity, a script's exception is logged and the game goes on.
                Console.WriteLine(e);
                return null;
            }
        }

        internal static void Run(Routine r)
        {
            r.frame = frame;
            if (!routines.Contains(r)) routines.Add(r);
            bool more;
            try { more = r.steps.MoveNext(); }
            catch (Exception e) { Console.WriteLine(e); more = false; }
            if (!more) routines.Remove(r);
            else r.until = r.steps.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        /// <summary>Awake, once, for the components of an object and its children that are active.</summary>
        internal static void Wake(GameObject o)
        {
            if (building || !o.activeInHierarchy) return;
            foreach (Component c in o.components.Where(c => !c.awoken).ToList())
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            foreach (Transform child in o.transform.children.ToList()) Wake(child.gameObject);
        }

        internal static void Build(Action scene)
        {
            foreach (GameObject o in objects.ToList()) Kill(o);
            doomed.Clear();
            routines.Clear();
            touching.Clear();
            building = true;
            scene();
            building = false;
            foreach (GameObject o in objects.ToList()) Wake(o);
        }

        static void Kill(GameObject o)
        {
            if (o.destroyed) return;
            foreach (Transform child in o.transform.children.ToList()) Kill(child.gameObject);
            o.destroyed = o.transform.destroyed = true;
            foreach (Component c in o.components)
            {
                c.destroyed = true;
                if (c.awoken) Call(c, "OnDestroy");
            }
            o.transform.SetParent(null, false);
            objects.Remove(o);
        }

        /// <summary>
        /// Any two overlapping box colliders get OnTriggerEnter once, when they start to overlap;
        /// Unity also needs a trigger collider and a Rigidbody, and sends OnTriggerStay and
        /// OnTriggerExit, which this stub never does.
        /// </summary>
        static void Triggers()
        {
            Collider[] colliders = Object.FindObjectsOfType<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    var pair = (colliders[i], colliders[j]);
                    if (!colliders[i].bounds.Intersects(colliders[j].bounds)) continue;
                    now.Add(pair);
                    if (touching.Contains(pair)) continue;
                    foreach (Component c in colliders[i].gameObject.components.ToList()) Call(c, "OnTriggerEnter", colliders[j]);
                    foreach (Component c in colliders[j].gameObject.components.ToList()) Call(c, "OnTriggerEnter", colliders[i]);
                }
            }
            touching = now;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The host registers here how each scene is built.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string activeScene { get; private set; }
        internal static string pending;

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => pending = sceneName;

        /// <summary>Destroys the scene's objects, then builds the named scene and wakes it.</summary>
        public static void Load(string sceneName)
        {
            pending = null;
            activeScene = sceneName;
            // An unregistered name throws KeyNotFoundException here, where Unity logs an error and
            // loads nothing.
            Engine.Build(scenes[sceneName]);
        }
    }
}
