// Stand-in for the game engine's core (UnityEngine): objects, hierarchy, components and the
// MonoBehaviour life cycle with coroutines. Called members only; EngineHost is the host entry
// (not engine API) that builds scenes and runs frames for the example and the tests.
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
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object o) => !IsNull(o);
        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Destruction happens at once here, while the engine's Destroy waits until the end of the
        /// current frame.
        /// </summary>
        public static void Destroy(Object obj) => DestroyImmediate(obj);
        public static void DestroyImmediate(Object obj) => EngineHost.Destroy(obj);
        /// <summary>
        /// Called on a child object, this keeps its whole root here, whereas the engine works only
        /// for root objects and warns otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) =>
            ((target as Component)?.gameObject ?? target as GameObject).transform.root.gameObject.keep = true;

        /// <summary>
        /// Only components on active objects are searched, so asking for GameObject or an asset
        /// type gives an empty array, unlike the engine.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type) =>
            EngineHost.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep;
        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            // Every object gets a RectTransform here, where the engine gives a plain Transform to
            // non-UI objects.
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            EngineHost.Register(this);
            foreach (Type t in types) AddComponent(t);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            EngineHost.ActiveChanged(this, was);
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            EngineHost.Added(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            transform.Subtree().Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.components).Where(c => !c.destroyed).OfType<T>().ToArray();

        public void SendMessage(string methodName, object value = null)
        {
            // A method name that no script defines is silently skipped, where the engine by
            // default logs an error for a message with no receiver.
            foreach (var mb in components.OfType<MonoBehaviour>().ToList())
                mb.Message(methodName, value == null ? Array.Empty<object>() : new[] { value });
        }

        /// <summary>Finds an active object by name, or by path "A/B/C" below an active object named A.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in EngineHost.Live().Where(g => g.activeInHierarchy && g.name == parts[0]))
            {
                Transform t = parts.Length == 1 ? go.transform : go.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null) return t.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy) mb.Message(value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        internal IEnumerable<Transform> Subtree() => new[] { this }.Concat(children.ToList().SelectMany(c => c.Subtree()));

        public Vector3 position
        {
            // Only positions are summed along the parents; parent rotation and scale, which the
            // engine applies, have no effect.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public void SetParent(Transform newParent) => SetParent(newParent, true);
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
            EngineHost.ActiveChanged(gameObject, was);
        }
        public void SetAsLastSibling()
        {
            if (parentTransform == null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Add(this);
        }

        /// <summary>Finds a child by relative path "A/B", inactive ones included.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        /// <summary>
        /// Adds the angles to the stored Euler angles, which agrees with the engine's composed
        /// rotation only when every turn is about the same single axis.
        /// </summary>
        public void Rotate(Vector3 eulers) => localRotation = Quaternion.Euler(localRotation.eulerAngles + eulers);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get => new Vector2(localPosition.x, localPosition.y); set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector2 sizeDelta = new Vector2(400, 100);
        /// <summary>
        /// The rect always starts at 0,0 with the size of sizeDelta, where the engine offsets it by
        /// the pivot and sizes it by the anchors too.
        /// </summary>
        public Rect rect => new Rect(0, 0, sizeDelta.x, sizeDelta.y);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float resumeAt;
        internal int resumeFrame;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName, object value = null) =>
            EngineHost.StartCoroutine(this, (IEnumerator)Message(methodName, value == null ? Array.Empty<object>() : new[] { value }), methodName);
        public void StopCoroutine(string methodName) => EngineHost.StopCoroutines(c => c.owner == this && c.methodName == methodName);
        public void StopCoroutine(Coroutine routine) => EngineHost.StopCoroutines(c => c == routine);
        public void Invoke(string methodName, float time) => EngineHost.Invoke(this, methodName, time);

        /// <summary>Calls a message method of this script (private ones included, as the engine does).</summary>
        internal object Message(string method, params object[] args)
        {
            for (Type t = GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                if (m == null) continue;
                try { return m.Invoke(this, args); }
                catch (TargetInvocationException e) { EngineHost.Report(e.InnerException); return null; }
            }
            return null;
        }
    }

    public static class Time
    {
        public const float frameStep = 0.02f;
        /// <summary>
        /// Every frame lasts a fixed 0.02 seconds of game time, whatever the real time, where the
        /// engine's step follows the real frame time.
        /// </summary>
        public static float deltaTime => frameStep;
        public static float time { get; internal set; }
    }

    /// <summary>
    /// The host's side (not engine API): builds a scene's objects through BuildScene, wakes them as the
    /// engine does once a scene is built, and runs frames.
    /// </summary>
    public static class EngineHost
    {
        /// <summary>Builds the objects of the named scene; set by the example or a test.</summary>
        public static Action<string> BuildScene;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static List<GameObject> built;
        static bool appStarted;
        static int frame;
        internal static string pendingScene;
        internal static AsyncOperation pendingAsync;

        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed).ToList();
        internal static void Register(GameObject go) { objects.Add(go); built?.Add(go); }

        /// <summary>Runs build with the engine's waking held back until every object in it is wired.</summary>
        public static void Build(Action build)
        {
            var outer = built;
            built = new List<GameObject>();
            var mine = built;
            try { build(); }
            finally { built = outer; }
            if (outer != null) { outer.AddRange(mine); return; }
            foreach (GameObject go in mine.Where(g => !g.destroyed && g.activeInHierarchy))
                Wake(go);
        }

        internal static void Added(Component c)
        {
            if (built == null && c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Enable(mb);
        }

        static void Wake(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().Where(m => !m.awoken).ToList())
                if (!go.destroyed && go.activeInHierarchy) Enable(mb);
        }

        static void Enable(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; mb.Message("Awake"); }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) mb.Message("OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now || built != null) return;
            foreach (Transform t in go.transform.Subtree().Where(t => t.gameObject.active).ToList())
            {
                if (now) { foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().ToList()) Enable(mb); continue; }
                StopCoroutines(c => c.owner.gameObject == t.gameObject);
                foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().Where(m => m.awoken && m.enabled).ToList())
                    mb.Message("OnDisable");
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj == null) return;
            // Destroying a Transform falls through to the object branch below and removes the
            // whole object, where the engine refuses to destroy a Transform and logs an error.
            if (obj is Component c && !(obj is Transform))
            {
                if (c is MonoBehaviour mb && mb.awoken && mb.enabled && c.gameObject.activeInHierarchy) mb.Message("OnDisable");
                c.destroyed = true;
                StopCoroutines(x => x.owner == c);
                return;
            }
            GameObject go = (obj as GameObject) ?? ((Component)obj).gameObject;
            if (go.activeInHierarchy) go.SetActive(false);
            foreach (Transform t in go.transform.Subtree().ToList())
            {
                // Components are only marked destroyed; OnDestroy is never sent, although the
                // engine calls it on each script that has run Awake.
                foreach (Component comp in t.gameObject.components) comp.destroyed = true;
                t.gameObject.destroyed = true;
                objects.Remove(t.gameObject);
            }
            go.transform.parent?.children.Remove(go.transform);
            StopCoroutines(x => x.owner.destroyed);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, methodName = name };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(which).ToList()) { c.done = true; coroutines.Remove(c); }
        }

        static void Step(Coroutine co)
        {
            try
            {
                while (!co.done)
                {
                    IEnumerator top = co.stack.Peek();
                    if (!top.MoveNext())
                    {
                        co.stack.Pop();
                        if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); }
                        continue;
                    }
                    co.resumeFrame = frame + 1;
                    co.resumeAt = top.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
                    if (top.Current is IEnumerator nested) { co.stack.Push(nested); continue; }
                    return;
                }
            }
            catch (Exception e) { co.done = true; coroutines.Remove(co); Report(e); }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time) => invokes.Add((owner, method, Time.time + time));

        internal static void Report(Exception e) => Debug.LogException(e);

        /// <summary>Runs one frame: a pending scene load, Start, Update, invokes, coroutines, LateUpdate.</summary>
        public static void Frame()
        {
            if (pendingAsync != null && pendingAsync.allowSceneActivation) { pendingScene = pendingAsync.sceneName; pendingAsync.isDone = true; pendingAsync = null; }
            if (pendingScene != null) { string scene = pendingScene; pendingScene = null; LoadNow(scene); }
            Time.time += Time.deltaTime;
            frame++;
            foreach (MonoBehaviour mb in Running().Where(m => !m.started).ToList())
                if (Runs(mb)) { mb.started = true; mb.Message("Start"); }
            if (!appStarted) { appStarted = true; Pause(false); }
            foreach (MonoBehaviour mb in Running().Where(m => m.started).ToList())
                if (Runs(mb)) mb.Message("Update");
            foreach (var inv in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(inv);
                if (!inv.owner.destroyed) inv.owner.Message(inv.method);
            }
            foreach (Coroutine co in coroutines.Where(c => c.resumeFrame <= frame && c.resumeAt <= Time.time + 0.0001f).ToList())
                if (!co.done && Runs(co.owner)) Step(co);
            foreach (MonoBehaviour mb in Running().Where(m => m.started).ToList())
                if (Runs(mb)) mb.Message("LateUpdate");
        }

        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += Time.deltaTime) Frame();
        }

        static IEnumerable<MonoBehaviour> Running() => Live().SelectMany(g => g.components.OfType<MonoBehaviour>());
        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;

        internal static void LoadNow(string scene)
        {
            foreach (GameObject go in Live().Where(g => g.transform.parent == null && !g.keep)) Destroy(go);
            invokes.RemoveAll(i => i.owner.destroyed);
            SceneManagement.SceneManager.activeScene = scene;
            Build(() => BuildScene?.Invoke(scene));
            SceneManagement.SceneManager.Loaded(scene);
        }

        /// <summary>Tells every script that the app is paused or resumed, as a phone does.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in Running().ToList()) if (Runs(mb)) mb.Message("OnApplicationPause", paused);
        }

        /// <summary>Ends the running game: destroys every object and clears the scene, timers and preferences cache.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Live().Where(g => g.transform.parent == null)) Destroy(go);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingScene = null;
            pendingAsync = null;
            appStarted = false;
            Application.quitRequested = false;
            SceneManagement.SceneManager.activeScene = "";
            PlayerPrefs.Reload();
        }
    }
}
