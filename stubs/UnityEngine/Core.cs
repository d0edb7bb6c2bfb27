// Stand-in for the Unity engine's object model (UnityEngine): objects, components, the scene,
// messages sent by name, coroutines, time, input and the frame loop that the host drives.
// Plain C#, with only the members that the game and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal int id = ++lastId;
        internal bool destroyed;
        public string name;

        internal static int newId() { return ++lastId; }

        // Puts an active copy of the whole tree into the scene; Awake runs once it is all copied.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = Engine.copy(original, null);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.awake(clone);
            return clone;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            // Casts to GameObject, so destroying a component throws InvalidCastException here,
            // while Unity removes just that component.
            Engine.destroyLater((GameObject)obj, t);
        }

        /// <summary>
        /// Does nothing in this stub; Unity keeps the object when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) { return ReferenceEquals(live(a), live(b)); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        static Object live(Object o) { return ReferenceEquals(o, null) || o.destroyed ? null : o; }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return id; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        readonly Transform ownTransform;

        // As in the engine, using a destroyed object throws.
        public Transform transform
        {
            get { if (destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed"); return ownTransform; }
        }

        // A new object joins the scene.
        public GameObject(string name)
        {
            this.name = name;
            ownTransform = new Transform { gameObject = this };
            components.Add(ownTransform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool inScene
        {
            get { return !destroyed && (transform.parent == null ? !isPrefab : transform.parent.gameObject.inScene); }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake is sent whenever the object is in the scene, even if it is inactive; Unity
            // waits until the object is activated and also sends OnEnable.
            T component = new T { gameObject = this };
            components.Add(component);
            if (inScene) Engine.send(component, "Awake");
            return component;
        }

        public void SetActive(bool value)
        {
            // Only the flag changes here; Unity also sends OnEnable or OnDisable, and Awake on
            // first activation.
            activeSelf = value;
        }

        public static GameObject Find(string name)
        {
            return Engine.scene().FirstOrDefault(g => g.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.scene().Where(g => g.tag == tag).ToArray();
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component copyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.id = newId();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.startCoroutine(this, routine);
        }
    }

    // Positions through the parent, rotation about z, local scale; children in the order added.
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        // Setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            // Ignores localScale: Unity scales a child's position by its parent's scale, while
            // here only the parent's rotation and position apply.
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : parentTransform.rotation.inverse * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : parentTransform.rotation.inverse * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time { get { return (float)Engine.now; } }
    }

    public enum KeyCode { Escape }

    // Set by the host: the left mouse button and keys for one frame.
    public static class Input
    {
        public static Vector3 mousePosition;
        static bool held, released;
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        /// <summary>
        /// Only button 0 is modelled; buttons 1 and 2 always give false, unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && released; }
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }

        public static void press(Vector3 at)
        {
            mousePosition = at;
            held = true;
        }

        public static void release()
        {
            released = held;
            held = false;
        }

        public static void keyDown(KeyCode key)
        {
            pressed.Add(key);
        }

        internal static void endFrame()
        {
            released = false;
            pressed.Clear();
        }

        internal static void reset()
        {
            held = false;
            endFrame();
        }
    }

    // The engine's own part, driven by the host: the scene's objects, prefabs and the frame loop.
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double resumeAt;
            public int resumeFrame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<KeyValuePair<GameObject, double>> doomed = new List<KeyValuePair<GameObject, double>>();
        internal static double now;
        static int frame;
        public static bool quit;

        // A new, empty scene at time 0.
        public static void reset()
        {
            foreach (GameObject g in objects.ToList()) kill(g);
            routines.Clear();
            doomed.Clear();
            Physics.reset();
            Input.reset();
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            now = 0;
            frame = 0;
            quit = false;
        }

        // A prefab stays out of the scene: not found, not updated, no collisions and no Awake.
        public static GameObject prefab(string name)
        {
            return new GameObject(name) { isPrefab = true };
        }

        // Start for new behaviours, physics, Update, coroutines, then the frame's destroys.
        public static void step(float deltaTime)
        {
            frame++;
            now += deltaTime;
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> behaviours = components<MonoBehaviour>().Where(b => b.enabled).ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                send(b, "Start");
            }
            Physics.step(deltaTime);
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.enabled && b.gameObject.activeInHierarchy) send(b, "Update");
            }
            foreach (Routine r in routines.ToList())
            {
                if (!routines.Contains(r)) continue;
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.resumeFrame <= frame && now + 1e-6 >= r.resumeAt) resume(r);
            }
            foreach (var d in doomed.ToList())
            {
                if (now + 1e-6 < d.Value) continue;
                doomed.Remove(d);
                // No OnDestroy message is sent here, while Unity sends one to each behaviour being
                // destroyed.
                kill(d.Key);
            }
            Input.endFrame();
        }

        internal static IEnumerable<GameObject> scene()
        {
            return objects.Where(g => g.inScene && g.activeInHierarchy);
        }

        internal static List<T> components<T>()
        {
            return scene().SelectMany(g => g.components).OfType<T>().ToList();
        }

        // Calls a message by name, private methods included; an error is logged and play goes on.
        internal static void send(Component target, string message, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(target.GetType().Name + "." + message + ": " + e.InnerException);
            }
        }

        internal static void startCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            resume(r);
        }

        static void resume(Routine r)
        {
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(r.owner.GetType().Name + " coroutine: " + e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.resumeAt = now + (wait == null ? 0 : wait.seconds);
            r.resumeFrame = frame + 1;
        }

        internal static void destroyLater(GameObject g, float t)
        {
            doomed.Add(new KeyValuePair<GameObject, double>(g, now + t));
        }

        static void kill(GameObject g)
        {
            if (g.destroyed) return;
            Transform t = g.transform;
            g.destroyed = true;
            foreach (Component c in g.components) c.destroyed = true;
            foreach (Transform child in t.children.ToList()) kill(child.gameObject);
            if (t.parent != null) t.parent.children.Remove(t);
            objects.Remove(g);
        }

        internal static GameObject copy(GameObject source, Transform parent)
        {
            GameObject g = new GameObject(source.name) { tag = source.tag };
            g.SetActive(source.activeSelf);
            Transform t = g.transform, s = source.transform;
            t.parent = parent;
            t.localPosition = s.localPosition;
            t.localRotation = s.localRotation;
            t.localScale = s.localScale;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                g.components.Add(c.copyTo(g));
            }
            foreach (Transform child in s.children) copy(child.gameObject, t);
            return g;
        }

        internal static void awake(GameObject g)
        {
            foreach (Component c in g.components.ToList()) send(c, "Awake");
            foreach (Transform child in g.transform.children.ToList()) awake(child.gameObject);
        }
    }
}
