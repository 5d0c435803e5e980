// Stand-in for Unity's object model and player loop: objects, components, transforms, behaviours
// called by name (Awake, Start, FixedUpdate, Update, LateUpdate), coroutines and frames. The host
// (the example or a test) builds scenes and steps frames through Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool isDestroyed;
        internal virtual bool destroyed => isDestroyed;

        /// <summary>Marks the object (and a GameObject's children) gone: no further calls reach it.</summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList())
                    Destroy(child.gameObject);
            }
            obj.isDestroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.keptOnLoad = true;
        }

        /// <summary>The first component of this type on an active object, or null.</summary>
        public static Object FindObjectOfType(Type type) =>
            Host.Live().SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        bool active = true;
        public Transform transform { get; }
        public int layer;
        public string tag = "Untagged";

        /// <summary>Joins the open scene; a RectTransform among the types becomes its transform.</summary>
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Host.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            if (value) Host.Awaken(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            Attach(component);
            if (component is MonoBehaviour behaviour) Host.Awaken(behaviour);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>The first active object of that name, or null.</summary>
        public static GameObject Find(string name) => Host.Live().FirstOrDefault(g => g.name == name);

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool destroyed => isDestroyed || gameObject.destroyed;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine, null);

        /// <summary>Starts the coroutine method of that name, whatever its access.</summary>
        public void StartCoroutine(string methodName) =>
            Host.StartCoroutine(this, (IEnumerator)Host.Method(GetType(), methodName, 0).Invoke(this, null), methodName);

        /// <summary>Stops every coroutine of this behaviour started by that name.</summary>
        public void StopCoroutine(string methodName)
        {
            foreach (var c in Host.coroutines.Where(c => c.owner == this && c.name == methodName))
                c.stopped = true;
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;
        Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
        }
    }

    /// <summary>The transform of UI objects.</summary>
    public class RectTransform : Transform { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// The engine's side that the game never sees: the open scene's objects, the frame loop and
    /// the coroutines. Not part of Unity; the host calls it to play the engine's part.
    /// </summary>
    public static class Host
    {
        internal class Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public string name;
            public bool stopped;
            public int frame;
            public double until;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static bool building;
        static int frameCount;
        internal static double time;

        /// <summary>Runs a scene's builder; Awake follows once every field is set, as after a scene file is read.</summary>
        public static void Build(Action builder)
        {
            int first = objects.Count;
            building = true;
            try { builder(); }
            finally { building = false; }
            foreach (var go in objects.Skip(first).ToList())
                Awaken(go);
        }

        /// <summary>One frame: Start where due, FixedUpdate, Update, coroutines, LateUpdate, then a pending scene load.</summary>
        public static void Frame()
        {
            frameCount++;
            time += Time.deltaTime;
            foreach (var b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (var b in Behaviours()) Send(b, "FixedUpdate");
            foreach (var b in Behaviours()) Send(b, "Update");
            foreach (var c in coroutines.ToList()) Resume(c);
            foreach (var b in Behaviours()) Send(b, "LateUpdate");
            coroutines.RemoveAll(c => c.stopped);
            objects.RemoveAll(g => g.destroyed);
            Input.EndFrame();
            SceneManagement.SceneManager.ApplyPending();
        }

        /// <summary>Runs frames for that many seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.fixedFrame); i > 0; i--)
                Frame();
        }

        /// <summary>Empties the engine: no objects, scenes, saved values, time or input.</summary>
        public static void Reset()
        {
            foreach (var go in objects) go.isDestroyed = true;
            objects.Clear();
            coroutines.Clear();
            SceneManagement.SceneManager.Clear();
            PlayerPrefs.values.Clear();
            Physics.ignored.Clear();
            Input.SetMouse(false, Vector3.zero);
            Input.EndFrame();
            Time.timeScale = 1;
            time = 0;
        }

        internal static void DestroyScene()
        {
            foreach (var go in objects.Where(g => !g.transform.root.gameObject.keptOnLoad))
                go.isDestroyed = true;
            objects.RemoveAll(g => g.destroyed);
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed && g.activeInHierarchy).ToList();

        /// <summary>The awoken, enabled behaviours of active objects.</summary>
        static IEnumerable<MonoBehaviour> Behaviours() =>
            Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.awoken && b.enabled).ToList();

        /// <summary>Awake, once, for the behaviours of an object (and its children) once it is active; disabled ones too.</summary>
        internal static void Awaken(GameObject go)
        {
            if (building || go.destroyed || !go.activeInHierarchy) return;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                Awaken(b);
            foreach (var child in go.transform.children.ToList())
                Awaken(child.gameObject);
        }

        internal static void Awaken(MonoBehaviour b)
        {
            if (building || b.awoken || !b.gameObject.activeInHierarchy) return;
            b.awoken = true;
            Send(b, "Awake");
        }

        /// <summary>Calls the method of that name if the behaviour has one, logging what it throws as Unity does.</summary>
        internal static void Send(MonoBehaviour b, string methodName, params object[] args)
        {
            MethodInfo m = Method(b.GetType(), methodName, args.Length);
            if (m == null || b.destroyed) return;
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        /// <summary>Delivers a contact message to every behaviour of the object, enabled or not.</summary>
        internal static void SendToObject(GameObject go, string methodName, object arg)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                Send(b, methodName, arg);
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Method(Type type, string name, int parameterCount)
        {
            if (methods.TryGetValue((type, name, parameterCount), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
            return methods[(type, name, parameterCount)] = found;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var c = new Coroutine { owner = owner, routine = routine, name = name };
            coroutines.Add(c);
            Step(c);
        }

        static void Resume(Coroutine c)
        {
            if (c.stopped) return;
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
            {
                c.stopped = true;
                return;
            }
            if (c.frame < frameCount && time + 1e-6 >= c.until) Step(c);
        }

        /// <summary>Runs the coroutine to its next yield and notes when it may go on.</summary>
        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.stopped = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.stopped = true;
                Debug.LogError(e);
                return;
            }
            c.frame = frameCount;
            c.until = c.routine.Current is WaitForSeconds w ? time + w.seconds : 0;
        }
    }
}
