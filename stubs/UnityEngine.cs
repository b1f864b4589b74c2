// Stand-in for the Unity engine's object model and frame loop (UnityEngine), not the engine itself:
// just the members that the game's scripts call, run as the engine runs them. The host (example/,
// tests/) registers the scenes, loads the first one and steps the frames through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        [NonSerialized] internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        internal virtual bool IsDestroyed => destroyed;

        static Object Alive(Object o) => o is null || o.IsDestroyed ? null : o;

        // A destroyed object equals null and tests false, as on the engine.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(Alive(a), Alive(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o) is not null;
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        /// <summary>
        /// Only a GameObject is ever destroyed when its time comes; a Component passed here is
        /// dropped without effect, unlike Unity, which removes just that component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.doomed.Add((obj, Time.time + t));

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            go.kept = true;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Engine.CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent);
            Engine.Wake(copy);
            return (T)map[original];
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept, asset;

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy =>
            active && !destroyed && (transform.parent is null ? !asset : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only Awake is sent here, and only to scripts not woken before; OnEnable and
            // OnDisable never run, unlike Unity, which sends them when an object turns on or off.
            active = value;
            if (value)
                Engine.Wake(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            Engine.Wake(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() =>
            transform.Tree().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

        public static GameObject Find(string name) =>
            Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public void SendMessage(string methodName, object value = null)
        {
            // A method name that no script has is passed over silently, unlike Unity's default,
            // which logs an error when a message finds no receiver.
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(mb, methodName, value);
        }
    }

    public class Component : Object
    {
        [NonSerialized] GameObject owner;

        public GameObject gameObject { get => owner; internal set => owner = value; }
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        internal override bool IsDestroyed => destroyed || owner is null || owner.destroyed;

        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
        public void SendMessage(string methodName, object value = null) => owner.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Transform : Component
    {
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            // World position is the plain sum of local positions up the chain, unlike Unity, which
            // also applies each parent's rotation and scale.
            get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform is null ? value : value - parentTransform.position;
        }

        /// <summary>
        /// The local position is kept, so the world position moves with the new parent, unlike
        /// Unity's SetParent, which by default keeps the world position and changes the local one.
        /// </summary>
        public void SetParent(Transform p)
        {
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
        }

        /// <summary>
        /// Adds straight to the local position, unlike Unity, which by default moves along the
        /// object's own rotated axes.
        /// </summary>
        public void Translate(Vector3 translation) => localPosition += translation;

        internal IEnumerable<Transform> Tree() => new[] { this }.Concat(children.ToList().SelectMany(c => c.Tree()));
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(IEnumerator routine) => Engine.coroutines.RemoveAll(c => c.owner == (object)this && c.routine == routine);

        public void StopCoroutine(Coroutine routine) => Engine.coroutines.Remove(routine);

        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => c.owner == (object)this);

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        float resumeAt;
        int resumeFrame;

        internal bool Due => Engine.frameCount >= resumeFrame && Time.time >= resumeAt;

        internal void Advance()
        {
            if (!routine.MoveNext())
            {
                Engine.coroutines.Remove(this);
                return;
            }
            resumeFrame = Engine.frameCount + 1;
            // Only WaitForSeconds is understood; any other yielded value, a Coroutine included,
            // resumes on the next frame, unlike Unity, which waits for a yielded coroutine to
            // finish.
            resumeAt = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }
    }

    public static class Time
    {
        /// <summary>
        /// The clock is tied to frames at a fixed sixty a second, so after 90 Step calls time is
        /// 1.5 whatever real time has passed, unlike Unity.
        /// </summary>
        public static float deltaTime => 1f / 60f;
        public static float time => Engine.frameCount / 60f;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    /// <summary>
    /// The host's side of the stand-in: scenes, the frame loop, input and overlaps.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        static readonly List<Overlap> overlaps = new List<Overlap>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<GameObject> sleeping = new List<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;
        internal static string sceneToLoad;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool mouseDown;
        internal static Vector3 mousePosition;

        public static int frameCount { get; private set; }
        public static bool running { get; internal set; } = true;
        public static string scene { get; private set; }

        /// <summary>Every live object that a scene holds, roots and children.</summary>
        public static IEnumerable<GameObject> SceneObjects => objects.Where(o => !Root(o).asset).ToList();

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>A prefab: an object outside every scene, whose scripts run only in its copies.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { asset = true };

        public static void KeyDown(KeyCode key) => keysDown.Add(key);
        public static void MouseDown() => mouseDown = true;
        public static void MoveMouse(Vector3 screenPoint) => mousePosition = screenPoint;

        /// <summary>Loads a scene now: every object not kept by DontDestroyOnLoad goes, then the scene's builder runs.</summary>
        public static void Load(string name)
        {
            foreach (GameObject go in objects.ToList())
                if (!Root(go).kept && !Root(go).asset)
                    DestroyNow(go);
            scene = name;
            loading = true;
            scenes[name]();
            loading = false;
            foreach (GameObject go in sleeping.ToList())
                Wake(go);
            sleeping.Clear();
        }

        /// <summary>Destroys everything, kept objects too, and rewinds the clock and input.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
                DestroyNow(go);
            coroutines.Clear();
            invokes.Clear();
            doomed.Clear();
            overlaps.Clear();
            sceneToLoad = null;
            frameCount = 0;
            running = true;
            ClearInput();
            PlayerPrefs.DeleteAll();
        }

        /// <summary>The two objects begin to overlap; in the frame's physics each gets OnTriggerEnter2D with the other's collider.</summary>
        public static void Touch(GameObject a, GameObject b)
        {
            if (a && b && !overlaps.Any(o => o.Is(a, b)))
                overlaps.Add(new Overlap { a = a, b = b });
        }

        /// <summary>The two objects stop overlapping: OnTriggerExit2D in the frame's physics.</summary>
        public static void Leave(GameObject a, GameObject b)
        {
            foreach (Overlap o in overlaps.Where(o => o.Is(a, b)))
                o.leaving = true;
        }

        sealed class Overlap
        {
            public GameObject a, b;
            public bool entered, leaving;

            public bool Is(GameObject x, GameObject y) => a == x && b == y || a == y && b == x;
        }

        /// <summary>One frame: Start, overlaps (trigger messages), Update, Invoke, coroutines, animation, then destroys and scene loads.</summary>
        public static void Step()
        {
            List<MonoBehaviour> live = Behaviours();
            foreach (MonoBehaviour mb in live.Where(m => !m.started))
            {
                if (!Runs(mb)) continue;
                mb.started = true;
                if (Call(mb, "Start", null) is IEnumerator routine)
                    mb.StartCoroutine(routine);
            }
            foreach (Overlap o in overlaps.ToList())
            {
                if (!o.leaving && Collides(o.a) && Collides(o.b))
                {
                    Trigger(o.entered ? "OnTriggerStay2D" : "OnTriggerEnter2D", o.a, o.b);
                    o.entered = true;
                }
                else
                {
                    overlaps.Remove(o);
                    if (o.entered)
                        Trigger("OnTriggerExit2D", o.a, o.b);
                }
            }
            foreach (MonoBehaviour mb in live.Where(m => m.started))
                if (Runs(mb))
                    Call(mb, "Update", null);
            foreach (var inv in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(inv);
                if (inv.owner)
                    Call(inv.owner, inv.method, null);
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!coroutines.Contains(c)) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy)
                    coroutines.Remove(c);
                else if (c.Due)
                    c.Advance();
            }
            foreach (Animator anim in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Animator>()).ToList())
                anim.Play(Time.deltaTime);
            foreach (var d in doomed.Where(d => d.at <= Time.time).ToList())
            {
                doomed.Remove(d);
                if (d.obj is GameObject go) DestroyNow(go);
            }
            if (sceneToLoad != null)
            {
                string next = sceneToLoad;
                sceneToLoad = null;
                Load(next);
            }
            ClearInput();
            frameCount++;
        }

        static void ClearInput()
        {
            keysDown.Clear();
            mouseDown = false;
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static bool Runs(MonoBehaviour mb) => mb && mb.enabled && mb.gameObject.activeInHierarchy;

        static GameObject Root(GameObject go) => go.transform.parent is null ? go : Root(go.transform.parent.gameObject);

        static bool Collides(GameObject go) => go && go.activeInHierarchy && go.components.OfType<Collider2D>().Any(c => c.enabled);

        static void Trigger(string message, GameObject a, GameObject b)
        {
            if (a) a.SendMessage(message, b.GetComponent<Collider2D>());
            if (b) b.SendMessage(message, a.GetComponent<Collider2D>());
        }

        static void DestroyNow(GameObject go)
        {
            foreach (Transform t in go.transform.Tree().ToList())
            {
                t.gameObject.destroyed = true;
                // OnDestroy is never sent to the scripts that go, unlike Unity.
                objects.Remove(t.gameObject);
            }
            go.transform.SetParent(null);
        }

        /// <summary>Calls a script's method by name, private ones too, as the engine's messages do.</summary>
        internal static object Call(MonoBehaviour mb, string name, object argument)
        {
            Type type = mb.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[(type, name)] = m;
            }
            if (m == null) return null;
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                // A script's exception leaves Step at once, so the rest of that frame does not
                // run, unlike Unity, which logs it and goes on with the other scripts.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>Awake for every script under go that has not woken, once go is active in a scene.</summary>
        internal static void Wake(GameObject go)
        {
            if (loading)
            {
                sleeping.Add(go);
                return;
            }
            if (!go.activeInHierarchy) return;
            foreach (Transform t in go.transform.Tree())
                foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (!mb.awoken && t.gameObject.activeInHierarchy)
                    {
                        mb.awoken = true;
                        Call(mb, "Awake", null);
                    }
        }

        /// <summary>
        /// Copies a tree with its components: the engine's own fields and the scripts' public ones,
        /// references into the tree pointing at the copies, and each event of its own.
        /// </summary>
        internal static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var pairs = new List<(Component from, Component to)>();
            GameObject Copy(GameObject src)
            {
                var dst = new GameObject(src.name) { active = src.active };
                map[src] = dst;
                map[src.transform] = dst.transform;
                pairs.Add((src.transform, dst.transform));
                foreach (Component c in src.components.Skip(1))
                {
                    var clone = (Component)Activator.CreateInstance(c.GetType());
                    dst.Attach(clone);
                    map[c] = clone;
                    pairs.Add((c, clone));
                }
                foreach (Transform child in src.transform.children)
                    Copy(child.gameObject).transform.SetParent(dst.transform);
                return dst;
            }
            GameObject root = Copy(source);
            foreach ((Component from, Component to) in pairs)
                for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsNotSerialized && (f.IsPublic || t.Assembly == typeof(Engine).Assembly))
                            f.SetValue(to, Remap(f.GetValue(from), map));
            return root;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o when map.TryGetValue(o, out Object copy):
                    return copy;
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++)
                        arr.SetValue(Remap(arr.GetValue(i), map), i);
                    return arr;
                case Events.UnityEventBase e:
                    return Activator.CreateInstance(e.GetType());
                default:
                    return value;
            }
        }
    }
}
