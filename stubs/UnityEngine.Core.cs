// Stand-in for the Unity engine core (UnityEngine.Object, GameObject, Component, MonoBehaviour, Transform,
// coroutines) and the frame loop that the host steps (UnityEngine.Engine, not a Unity type).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int ids;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] int id = ++ids;
        [NonSerialized] string objectName;

        public string name
        {
            get { return this is Component c ? c.gameObject?.name : objectName; }
            set { if (this is Component c) c.gameObject.name = value; else objectName = value; }
        }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return id; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        // Shallow copy of a plain asset (Material, Mesh...); overridden where a deeper copy is needed.
        internal virtual Object CloneAsset()
        {
            Object o = (Object)MemberwiseClone();
            o.id = ++ids;
            return o;
        }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null, false); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            if (original is GameObject go) return Cloner.Clone(go, parent, instantiateInWorldSpace) as T;
            if (original is Component c)
            {
                GameObject copy = Cloner.Clone(c.gameObject, parent, instantiateInWorldSpace);
                return copy.components[c.gameObject.components.IndexOf(c)] as T;
            }
            Object asset = original.CloneAsset();
            asset.name = original.name + "(Clone)";
            return (T)asset;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj) Engine.pendingDestroy.Add((obj, Time.time + t)); }

        public static Object FindObjectOfType(Type type) { return Engine.Find(type, false).FirstOrDefault(); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object[] FindObjectsOfType(Type type) { return Engine.Find(type, false).ToArray(); }
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object { return Engine.Find(typeof(T), includeInactive).Cast<T>().ToArray(); }
    }

    public class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true;
        public Transform transform { get; internal set; }
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
            foreach (Type t in types) AddComponent(t);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Sync(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Engine.components.Add(c);
        }
        // Creates the component without sending any message (Instantiate sends them once the copy is whole).
        internal Component AddRaw(Type type, bool require = true)
        {
            if (type == typeof(Transform)) return transform;
            if (type == typeof(RectTransform))
            {
                if (transform is RectTransform r) return r;
                RectTransform rt = new RectTransform();
                transform.MoveTo(rt);
                rt.gameObject = this;
                components[components.IndexOf(transform)] = rt;
                Engine.components[Engine.components.IndexOf(transform)] = rt;
                transform = rt;
                return rt;
            }
            if (require)
                foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                    foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                        if (t != null && GetComponent(t) == null) AddComponent(t);
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            return c;
        }
        public Component AddComponent(Type type)
        {
            Component c = AddRaw(type);
            if (c is MonoBehaviour b) Engine.SyncOne(b);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
        // As in Unity, asking for a type that is neither a component nor an interface is an error.
        public T GetComponent<T>()
        {
            if (!typeof(T).IsInterface && !typeof(Component).IsAssignableFrom(typeof(T))) throw new ArgumentException("GetComponent needs a Component or an interface, not " + typeof(T).Name);
            foreach (Component c in components) if (c is T t) return t;
            return default(T);
        }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }
        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            list.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children) child.gameObject.Collect(list, includeInactive);
        }
        public T GetComponentInParent<T>()
        {
            // Inactive objects on the way up are searched too in this stub, while Unity's
            // GetComponentInParent without arguments returns only components on active objects.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        // Finds an active object by name, or by a path of names from a root ("Canvas/Menu/Play").
        public static GameObject Find(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.destroyed || go.name != parts[0] || (parts.Length > 1 && go.transform.parent != null)) continue;
                Transform t = parts.Length > 1 ? go.transform.Find(string.Join("/", parts.Skip(1))) : go.transform;
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set { if (isEnabled == value) return; isEnabled = value; if (this is MonoBehaviour b && gameObject != null) Engine.SyncOne(b); }
        }
        public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, onEnabled, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            c.Advance(false);
            return c;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        /// <summary>
        /// This overload stops a matching routine whichever behaviour started it, while in Unity
        /// StopCoroutine reaches only the coroutines of the behaviour it is called on.
        /// </summary>
        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in Engine.coroutines) if (c.root == routine) c.done = true; }
        public void StopAllCoroutines() { foreach (Coroutine c in Engine.coroutines) if (c.owner == this) c.done = true; }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        Vector3 localEuler;
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        /// <summary>
        /// World position is the parent's position plus the local position scaled by the parent's
        /// lossy scale, with no parent rotation applied, unlike Unity, which rotates the offset by
        /// the parent's rotation.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
            set { localPosition = parentTransform == null ? value : Vector3.Divide(value - parentTransform.position, parentTransform.lossyScale); }
        }
        public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }
        public Vector3 localEulerAngles { get { return Wrap(localEuler); } set { localEuler = value; } }
        /// <summary>
        /// Parent and local Euler angles are added component by component here, whereas Unity
        /// composes rotations as quaternions, so the results differ once more than one axis is
        /// turned.
        /// </summary>
        public Vector3 eulerAngles
        {
            get { return Wrap(parentTransform == null ? localEuler : parentTransform.eulerAngles + localEuler); }
            set { localEuler = parentTransform == null ? value : value - parentTransform.eulerAngles; }
        }
        static Vector3 Wrap(Vector3 v) { return new Vector3(Mathf.Repeat(v.x, 360f), Mathf.Repeat(v.y, 360f), Mathf.Repeat(v.z, 360f)); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale, euler = eulerAngles;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                eulerAngles = euler;
                localScale = p == null ? scale : Vector3.Divide(scale, p.lossyScale);
            }
            Engine.Sync(gameObject);
        }
        internal void MoveTo(Transform other)
        {
            other.localPosition = localPosition;
            other.localScale = localScale;
            other.localEuler = localEuler;
            other.parentTransform = parentTransform;
            other.children = children;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(this)] = other;
            foreach (Transform c in children) c.parentTransform = other;
        }


        // Finds a child by name, or by a path of names ("a/b"), inactive children included.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }

        /// <summary>
        /// Both Rotate overloads add the angles straight onto the local Euler angles, while Unity
        /// applies the turn as a quaternion about the object's own axes.
        /// </summary>
        public void Rotate(Vector3 eulers) { localEuler += eulers; }
        public void Rotate(float x, float y, float z) { localEuler += new Vector3(x, y, z); }
        // The caller turns about its own position, so only the angles change.
        public void RotateAround(Vector3 point, Vector3 axis, float angle) { localEuler += axis * angle; }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
        /// <summary>
        /// The rect comes from sizeDelta and pivot alone, which matches Unity only when the anchors
        /// coincide, since Unity also stretches the rect with the parent's size between anchorMin
        /// and anchorMax.
        /// </summary>
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>
    /// A coroutine yielding this falls through to the plain next-frame case in Ready and resumes
    /// after Update, not right after the next FixedUpdate as in Unity.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object wait;
        int frame;
        bool atEnd;
        float until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (wait is WaitForEndOfFrame) return endOfFrame && (frame < Time.frameCount || !atEnd);
            if (endOfFrame || frame >= Time.frameCount) return false;
            if (wait is WaitForSeconds) return Time.time >= until;
            if (wait is WaitForSecondsRealtime) return Time.unscaledTime >= until;
            if (wait is WWW w) return w.isDone;
            if (wait is Coroutine c) return c.done;
            return true;
        }

        // Runs the routine up to its next yield; nested enumerators run inside it.
        internal void Advance(bool endOfFrame)
        {
            try
            {
                while (!done)
                {
                    IEnumerator top = stack.Peek();
                    if (!top.MoveNext())
                    {
                        stack.Pop();
                        done = stack.Count == 0;
                        continue;
                    }
                    if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
                    wait = top.Current;
                    frame = Time.frameCount;
                    atEnd = endOfFrame;
                    if (wait is WaitForSeconds s) until = Time.time + s.seconds;
                    if (wait is WaitForSecondsRealtime r) until = Time.unscaledTime + r.seconds;
                    return;
                }
            }
            catch (Exception e)
            {
                done = true;
                Debug.LogException(e, owner);
            }
        }
    }

    // Copies a hierarchy for Object.Instantiate: serialized fields by value, references into the copy remapped.
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static bool Native(Type t) { return t.Namespace != null && t.Namespace.StartsWith("UnityEngine"); }
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        internal static GameObject Clone(GameObject original, Transform parent, bool worldSpace)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Copy(original, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.ToList())
                if (pair.Key is Component c) CopyFields(c, pair.Value, c.GetType(), map, 0);
            if (parent != null) copy.transform.SetParent(parent, false);
            if (parent == null || worldSpace) copy.transform.position = original.transform.position;
            Engine.Sync(copy);
            return copy;
        }

        static GameObject Copy(GameObject src, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
            map[src] = go;
            foreach (Component c in src.components) map[c] = go.AddRaw(c.GetType(), false);
            foreach (Transform child in src.transform.children)
            {
                Transform t = Copy(child.gameObject, map).transform;
                t.parentTransform = go.transform;
                go.transform.children.Add(t);
            }
            return go;
        }

        static FieldInfo[] Serialized(Type type)
        {
            if (cache.TryGetValue(type, out FieldInfo[] list)) return list;
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || Native(t) || f.IsDefined(typeof(SerializeField), false)))
                        fields.Add(f);
            return cache[type] = fields.ToArray();
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in Serialized(type))
                if (Copyable(f.FieldType)) f.SetValue(dst, Value(f.GetValue(src), map, depth));
        }

        // Unity leaves fields of types it does not serialize (delegates, dictionaries, plain classes) as their constructor made them.
        static bool Copyable(Type t)
        {
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsArray || t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace?.StartsWith("System") != true;
        }

        static object Value(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out object copy) ? copy : o;
            Type t = v.GetType();
            if (depth > 10 || (t.IsValueType && Native(t)) || !Copyable(t)) return v;
            if (v is Array a)
            {
                Array arr = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) arr.SetValue(Value(a.GetValue(i), map, depth + 1), i);
                return arr;
            }
            if (v is IList list && t.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(Value(item, map, depth + 1));
                return copy;
            }
            object result = t.IsValueType ? v : t.GetConstructor(Fields & ~BindingFlags.DeclaredOnly, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, result, t, map, depth + 1);
            return result;
        }
    }

    // The frame loop. The host calls Frame/Run to step the game and Clear to start a new scene.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, float time)> pendingDestroy = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> messages = new Dictionary<(Type, string, Type), MethodInfo>();
        static float fixedAccumulator;

        public static void Frame(float deltaTime = 1f / 60f)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += deltaTime;
            Time.realtimeSinceStartup = Time.unscaledTime;

            for (int i = 0; i < 10 && RunStarts(); i++) { }

            fixedAccumulator += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            // The catch-up loop has no cap, so a long frame runs every fixed step it owes, whereas
            // Unity limits the time a frame can add by Time.maximumDeltaTime.
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                SendAll("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = frameDelta;

            SendAll("Update");
            StepCoroutines(false);
            DG.Tweening.DOTween.ManualUpdate(Time.deltaTime, deltaTime);
            SendAll("LateUpdate");
            foreach (Component c in components.ToArray())
                if (!c.destroyed && c.gameObject.activeInHierarchy)
                {
                    (c as AudioSource)?.Advance(deltaTime);
                    (c as ParticleSystem)?.Advance(Time.deltaTime);
                }
            StepCoroutines(true);

            foreach (var p in pendingDestroy.ToArray())
                if (p.time <= Time.time)
                {
                    pendingDestroy.Remove(p);
                    DestroyNow(p.obj);
                }
        }

        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            for (float t = 0f; t < seconds - 1e-5f; t += deltaTime) Frame(deltaTime);
        }

        // Drops every object (without messages) and resets the engine's statics, so a new scene can be built.
        public static void Clear()
        {
            foreach (GameObject go in objects) go.destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            fixedAccumulator = 0f;
            Time.Reset();
            Input.Reset();
            Screen.width = 1080;
            Screen.height = 1920;
            Physics.Reset();
            Resources.Reset();
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            EventSystems.EventSystem.current = null;
            DG.Tweening.DOTween.KillAll(false);
            global::IronSourceEvents.Clear();
            global::IronSource.Agent.bannerShown = false;
        }

        static bool RunStarts()
        {
            bool any = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b && b.onEnabled && !b.started && !b.destroyed)
                {
                    b.started = any = true;
                    Send(b, "Start");
                }
            return any;
        }

        static void SendAll(string message)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b && b.started && b.onEnabled && !b.destroyed) Send(b, message);
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner.destroyed) c.done = true;
                if (!c.done && c.Ready(endOfFrame)) c.Advance(endOfFrame);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static MethodInfo Method(Type type, string name, Type arg)
        {
            if (messages.TryGetValue((type, name, arg), out MethodInfo m)) return m;
            Type[] args = arg == null ? Type.EmptyTypes : new[] { arg };
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
            return messages[(type, name, arg)] = m;
        }

        // Sends a Unity message to one behaviour; an exception is logged and the loop goes on.
        internal static void Send(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = arg == null ? Method(b.GetType(), name, null) : Method(b.GetType(), name, arg.GetType()) ?? Method(b.GetType(), name, null);
            if (m == null) return;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException, b); }
        }

        internal static void SendToObject(GameObject go, string name, object arg = null)
        {
            if (go.activeInHierarchy)
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour b && b.awoken && !b.destroyed) Send(b, name, arg);
        }

        // Brings one behaviour's Awake/OnEnable/OnDisable in line with its object's active state.
        internal static void SyncOne(MonoBehaviour b)
        {
            if (b.destroyed) return;
            bool active = b.gameObject.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (active && b.enabled && !b.onEnabled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.onEnabled = true;
                Send(b, "OnEnable");
            }
            else if ((!b.gameObject.activeInHierarchy || !b.enabled) && b.onEnabled)
            {
                b.onEnabled = false;
                Send(b, "OnDisable");
            }
            if (!b.gameObject.activeInHierarchy) b.StopAllCoroutines();
        }

        internal static void Sync(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b) SyncOne(b);
            foreach (Transform child in go.transform.children.ToArray()) Sync(child.gameObject);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) Remove(c);
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component c) Remove(c);
            else obj.destroyed = true;
        }

        static void Remove(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
                if (b.awoken) Send(b, "OnDestroy");
                b.StopAllCoroutines();
            }
            c.gameObject.components.Remove(c);
            components.Remove(c);
            c.destroyed = true;
        }

        internal static IEnumerable<Object> Find(Type type, bool includeInactive)
        {
            if (type == typeof(GameObject)) return objects.Where(o => includeInactive || o.activeInHierarchy).ToList();
            return components.Where(c => type.IsInstanceOfType(c) && !c.destroyed && (includeInactive || c.gameObject.activeInHierarchy)).ToList();
        }
    }
}
