// Stand-in for the Unity engine's object model: objects, components, their life cycle, and the
// frame loop (Engine) that the start and the tests drive. Plain stand-in: no rendering, no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject prefab = original as GameObject;
            // Only a prefab made with a builder can be copied here, and it is rebuilt from scratch
            // rather than cloned; any other object throws NotSupportedException. Unity's
            // Instantiate clones any object, live scene objects included, with their current field
            // values.
            if (prefab == null || prefab.builder == null)
                throw new NotSupportedException("Instantiate takes a prefab");
            return Engine.Build(prefab.builder, prefab.name) as T;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            (copy as GameObject).transform.position = position;
            (copy as GameObject).transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            if (!(obj is null)) Engine.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component).gameObject;
            // This keeps the root of whatever hierarchy the object is in. In Unity,
            // DontDestroyOnLoad works only on root objects and warns when given a child.
            go.transform.root.gameObject.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.objects.ToList())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T found) return found;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Func<GameObject> builder;
        internal bool kept;
        bool active = true;

        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when assigned a tag the
        /// project does not define.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.Register(this);
        }

        /// <summary>A prefab: built afresh by builder on each Instantiate, never part of a scene.</summary>
        public GameObject(string name, Func<GameObject> builder)
        {
            // A prefab made this way is never registered and gets no Transform, so its transform
            // is null, unlike a Unity prefab, which always has one.
            this.name = name;
            this.builder = builder;
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            if (Engine.building == 0 && activeInHierarchy) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects)
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        /// <summary>Calls the named method, private ones too, on every component of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no component has is skipped silently here, whereas Unity's SendMessage
            // by default logs an error when nothing receives it.
            foreach (Component c in components.ToList())
                Engine.Call(c, methodName, value);
        }
    }

    public class Component : Object
    {
        internal bool awake, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
    }

    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (awake && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Time.time + time });
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The routine starts even on an inactive object and is dropped at the next Step. Unity
            // refuses to start it and logs an error.
            Engine.Routine r = new Engine.Routine { owner = this, body = routine };
            if (r.Advance()) Engine.routines.Add(r);
            // The returned Coroutine is an empty marker. A routine that yields it resumes on the
            // next frame instead of waiting, as in Unity, for this routine to finish.
            return new Coroutine();
        }
    }

    public sealed class Coroutine { }

    public class Transform : Component
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        Quaternion localRot = Quaternion.identity;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        internal IEnumerable<Transform> Children { get { return children; } }

        /// <summary>
        /// The local position is kept, so the world position moves with the new parent. In Unity,
        /// SetParent and the parent setter keep the world position by default.
        /// </summary>
        public void SetParent(Transform p)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null) p.children.Add(this);
        }

        public Quaternion localRotation { get { return localRot; } set { localRot = value.Normalized(); } }

        public Vector3 position
        {
            // Parent scale plays no part: localScale is stored but ignored, whereas Unity's world
            // position also applies each parent's scale.
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value.Normalized(); }
        }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

        public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }
    }

    /// <summary>
    /// The frame loop: Start before the first Update, then Update, Invoke and coroutines, then the
    /// destroys of the frame. Scenes and prefabs are built with nothing called until they are whole.
    /// </summary>
    public static class Engine
    {
        internal class Invocation { public MonoBehaviour target; public string method; public float due; }

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            object waitingOn;
            float resumeAt;

            public bool Ready
            {
                get
                {
                    if (waitingOn is WaitForSeconds) return Time.time >= resumeAt - 1e-4f;
                    if (waitingOn is AsyncOperation op) return op.isDone;
                    if (waitingOn is WWW www) return www.isDone;
                    return true;
                }
            }

            public bool Advance()
            {
                bool more;
                try { more = body.MoveNext(); }
                catch (Exception e) { Debug.Log(e.GetType().Name + ": " + e.Message); return false; }
                waitingOn = more ? body.Current : null;
                if (waitingOn is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                return more;
            }
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static int building;
        static readonly List<GameObject> built = new List<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public const float FrameTime = 1f / 60f;

        /// <summary>The live objects, in creation order.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.ToList(); } }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (building > 0) built.Add(go);
        }

        /// <summary>Runs build with nothing called, names the root, then wakes every new object.</summary>
        public static GameObject Build(Func<GameObject> build, string name = null)
        {
            building++;
            GameObject root;
            try { root = build(); }
            finally { building--; }
            if (name != null && root != null) root.name = name;
            if (building == 0)
            {
                List<GameObject> fresh = built.ToList();
                built.Clear();
                foreach (GameObject go in fresh)
                    if (go.activeInHierarchy)
                        foreach (Component c in go.components.ToList()) Wake(c);
            }
            return root;
        }

        internal static void Wake(Component c)
        {
            if (!c.awake)
            {
                c.awake = true;
                Call(c, "Awake");
            }
            if (IsOn(c)) Call(c, "OnEnable");
        }

        /// <summary>A component other than a Behaviour is always on; a Behaviour when enabled.</summary>
        static bool IsOn(Component c) { return !(c is Behaviour b) || b.enabled; }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (building > 0) return;
            foreach (Component c in go.components.ToList())
            {
                if (nowActive) Wake(c);
                else if (c.awake && IsOn(c)) Call(c, "OnDisable");
            }
            foreach (Transform child in go.transform.Children.ToList())
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, nowActive);
        }

        static MethodInfo Method(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name + args), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            methods[(type, name + args)] = found;
            return found;
        }

        /// <summary>Calls a script's message method as Unity does, logging what it throws.</summary>
        public static bool Call(object target, string name, object arg = null)
        {
            MethodInfo m = arg != null ? Method(target.GetType(), name, 1) : null;
            object[] args = m != null ? new[] { arg } : null;
            if (m == null) m = Method(target.GetType(), name, 0);
            if (m == null) return false;
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException;
                Debug.Log(inner.GetType().Name + ": " + inner.Message + " (" + target.GetType().Name + "." + name + ")");
            }
            return true;
        }

        /// <summary>Sends a message to every component of every active object.</summary>
        public static void Broadcast(string name, object arg = null)
        {
            foreach (GameObject go in objects.ToList())
                if (go.activeInHierarchy) go.SendMessage(name, arg);
        }

        static IEnumerable<Behaviour> Running()
        {
            foreach (GameObject go in objects.ToList())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToList())
                        if (c is Behaviour b && b.enabled && b.awake && !b.destroyed && go.activeInHierarchy) yield return b;
        }

        /// <summary>One frame of 1/60 s of game time.</summary>
        public static void Step()
        {
            Time.time += FrameTime;
            SceneManagement.SceneManager.LoadPending();
            bool any = true;
            while (any)
            {
                any = false;
                foreach (Behaviour b in Running())
                    if (!b.started)
                    {
                        b.started = any = true;
                        Call(b, "Start");
                    }
            }
            // Only Start and Update are sent here, so scripts never get the FixedUpdate and
            // LateUpdate that Unity calls each frame.
            foreach (Behaviour b in Running())
                if (b.started) Call(b, "Update");
            foreach (Invocation inv in invokes.ToList())
                if (Time.time >= inv.due - 1e-4f)
                {
                    invokes.Remove(inv);
                    if (inv.target) Call(inv.target, inv.method);
                }
            foreach (Routine r in routines.ToList())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.Ready && !r.Advance()) routines.Remove(r);
            }
            DestroyPending();
            Input.EndFrame();
        }

        /// <summary>Runs frames for that much game time; paced keeps step with the wall clock.</summary>
        public static void Run(float seconds, bool paced)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            var clock = System.Diagnostics.Stopwatch.StartNew();
            for (int i = 1; i <= frames; i++)
            {
                Step();
                if (paced)
                {
                    int ahead = (int)(i * FrameTime * 1000 - clock.ElapsedMilliseconds);
                    if (ahead > 0) System.Threading.Thread.Sleep(ahead);
                }
            }
        }

        static void DestroyPending()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                // A queued Transform is removed like any other component, whereas Unity refuses to
                // destroy a Transform and logs an error.
                if (o is GameObject go) DestroyNow(go);
                else if (o is Component c && !c.destroyed) RemoveComponent(c);
            }
        }

        static void RemoveComponent(Component c)
        {
            if (c.awake && c.gameObject.activeInHierarchy && IsOn(c)) Call(c, "OnDisable");
            if (c.awake) Call(c, "OnDestroy");
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.Children) Collect(child.gameObject, into);
        }

        /// <summary>OnDisable for the whole hierarchy, then OnDestroy, then it is gone.</summary>
        internal static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            List<GameObject> all = new List<GameObject>();
            Collect(go, all);
            List<Component> awake = all.SelectMany(o => o.components.Where(c => c.awake)).ToList();
            foreach (Component c in awake)
                if (c.gameObject.activeInHierarchy && IsOn(c)) Call(c, "OnDisable");
            foreach (Component c in awake) Call(c, "OnDestroy");
            foreach (GameObject o in all)
            {
                foreach (Component c in o.components) c.destroyed = true;
                o.destroyed = true;
                objects.Remove(o);
                invokes.RemoveAll(i => i.target.gameObject == o);
            }
            go.transform.SetParent(null);
        }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad, as a scene change does.</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject go in objects.ToList())
                if (go.transform.parent == null && !go.kept) DestroyNow(go);
        }

        /// <summary>Destroys every object, kept ones too, and clears the frame queues and input.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
                if (go.transform.parent == null) DestroyNow(go);
            objects.Clear();
            invokes.Clear();
            routines.Clear();
            destroyQueue.Clear();
            Input.EndFrame();
            Time.time = 0;
        }
    }
}
