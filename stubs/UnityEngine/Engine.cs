// Stand-in for the Unity engine's player loop, scenes and assets (UnityEngine): a plain single-threaded frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // Stand-in-only: the loop that the host and the tests drive.
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Pending> invokes = new List<Pending>(), destroys = new List<Pending>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static float scaledTime, unscaledTime;
        static int frame;
        static string pendingScene;
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<string, Func<GameObject>> makers = new Dictionary<string, Func<GameObject>>();
        static Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();
        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

        public static bool Building { get; private set; }
        public static string Scene { get; private set; }
        public static readonly List<Exception> Errors = new List<Exception>();
        public static event Action<float, float> Ticked;
        public static event Action Cleared;
        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed);

        internal class Pending { public MonoBehaviour owner; public string method; public Object target; public float due; }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static void RegisterPrefab(string path, Func<GameObject> make) => makers[path] = make;
        internal static void LoadScene(string name) => pendingScene = name;

        internal static GameObject Load(string path)
        {
            if (assets.TryGetValue(path, out GameObject a)) return a;
            if (!makers.TryGetValue(path, out Func<GameObject> make)) return null;
            bool was = Building;
            Building = true;
            try { a = make(); }
            finally { Building = was; }
            MakeAsset(a);
            return assets[path] = a;
        }

        internal static void MakeAsset(GameObject go)
        {
            go.asset = true;
            objects.Remove(go);
            foreach (Transform c in go.transform.children) MakeAsset(c.gameObject);
        }

        internal static GameObject Root(Object o)
        {
            Transform t = o is GameObject g ? g.transform : ((Component)o).transform;
            while (t.parent != null) t = t.parent;
            return t.gameObject;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            frame++;
            // Each frame advances time by exactly 1/60 s times the time scale, however long it
            // really took, and Application.targetFrameRate is never read; Unity measures real
            // frame time instead.
            float sdt = FrameTime * Time.timeScale;
            unscaledTime += FrameTime;
            scaledTime += sdt;
            Time.deltaTime = sdt;
            foreach (MonoBehaviour b in Behaviours())
                if (!b.awoken && Live(b)) AwakeNow(b);
            foreach (MonoBehaviour b in Behaviours())
                if (b.awoken && !b.started && b.enabled && Live(b)) { b.started = true; Message(b, "Start"); }
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && b.enabled && Live(b)) Message(b, "Update");
            foreach (Pending p in invokes.Where(i => i.due <= scaledTime).OrderBy(i => i.due).ToList())
            {
                if (!invokes.Remove(p) || p.owner.destroyed) continue;
                // A method name that has no parameterless method is silently skipped here, where
                // Unity logs an error that it couldn't be called.
                MethodInfo m = FindMethod(p.owner.GetType(), p.method, 0);
                if (m != null) Call(p.owner, m, null);
            }
            foreach (Coroutine r in coroutines.ToList())
            {
                if (r.done || r.last == frame) continue;
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { coroutines.Remove(r); continue; }
                // Only null, WaitForSeconds and Coroutine are ever resumed, so any other yielded
                // value leaves the coroutine waiting for good, whereas Unity resumes it on the
                // next frame as it does for null.
                if (r.wait == null || r.wait is WaitForSeconds && scaledTime >= r.until - 1e-4f || r.wait is Coroutine c && c.done) Step(r);
            }
            try { Ticked?.Invoke(sdt, FrameTime); }
            catch (Exception e) { LogError(e); }
            // Physics steps once per frame, after Update and coroutines, with the frame's scaled
            // delta; Unity runs physics in fixed steps before Update.
            Physics2D.Step(sdt);
            foreach (Pending p in destroys.Where(d => d.due <= scaledTime + 1e-4f).ToList())
            {
                destroys.Remove(p);
                DestroyNow(p.target);
            }
            if (pendingScene != null)
            {
                Scene = pendingScene;
                pendingScene = null;
                foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.persistent).ToList()) DestroyNow(go);
                Building = true;
                try { scenes[Scene](); }
                finally { Building = false; }
            }
        }

        // Clears the whole world, persistent objects too, so that a test starts afresh.
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
            objects.Clear(); invokes.Clear(); destroys.Clear(); coroutines.Clear(); assets.Clear(); Errors.Clear();
            pendingScene = Scene = null;
            Building = false;
            Time.timeScale = 1;
            Social.user = new Social.LocalUser();
            Cleared?.Invoke();
        }

        static List<MonoBehaviour> Behaviours() => objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>().ToList()).ToList();
        static bool Live(MonoBehaviour b) => !b.destroyed && !b.gameObject.destroyed && !b.gameObject.asset && b.gameObject.activeInHierarchy;

        static void AwakeNow(MonoBehaviour b)
        {
            b.awoken = true;
            Message(b, "Awake");
            if (b.enabled && Live(b)) Message(b, "OnEnable");
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b && !Building && objects.Contains(c.gameObject) && Live(b)) AwakeNow(b);
        }

        internal static void Activated(GameObject go, bool on)
        {
            if (Building || go.asset) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (on && !b.awoken) AwakeNow(b);
                else if (b.awoken && b.enabled) Message(b, on ? "OnEnable" : "OnDisable");
            }
            foreach (Transform c in go.transform.children.ToList())
                if (c.gameObject.activeSelf) Activated(c.gameObject, on);
        }

        internal static void Destroy(Object o, float t)
        {
            if (o) destroys.Add(new Pending { target = o, due = scaledTime + t });
        }

        static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject go)
            {
                foreach (Transform c in go.transform.children.ToList()) DestroyNow(c.gameObject);
                bool active = go.activeInHierarchy;
                foreach (Component c in go.components.ToList()) Remove(c, active);
                go.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (o is Component c) Remove(c, c.gameObject.activeInHierarchy);
        }

        static void Remove(Component c, bool active)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b && b.awoken)
            {
                if (active && b.enabled) Message(b, "OnDisable");
                Message(b, "OnDestroy");
            }
            c.destroyed = true;
            if (!(c is Transform)) c.gameObject.components.Remove(c);
        }

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(src, null, map, src.name + "(Clone)");
            foreach (Object c in map.Values.ToList())
                if (c is Component comp && !(comp is Transform)) Remap(comp, map);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (!Building && copy.activeSelf) Activated(copy, true);
            return map[original];
        }

        static GameObject CopyTree(GameObject g, Transform parent, Dictionary<Object, Object> map, string name)
        {
            var n = new GameObject(name) { tag = g.tag, layer = g.layer, active = g.active };
            Transform t = n.transform, s = g.transform;
            t.localPosition = s.localPosition; t.localScale = s.localScale; t.rotation = s.rotation;
            t.SetParentRaw(parent);
            parent?.children.Add(t);
            map[g] = n;
            map[s] = t;
            foreach (Component c in g.components)
            {
                if (c is Transform) continue;
                // MemberwiseClone copies every field, private and non-serialized ones too, where
                // Unity copies only serialized data; Remap then replaces only Object references,
                // so arrays and lists of other types stay shared between original and copy.
                var k = (Component)c.Copy();
                k.gameObject = n;
                if (k is MonoBehaviour b) b.awoken = b.started = false;
                n.components.Add(k);
                map[c] = k;
            }
            foreach (Transform child in s.children) CopyTree(child.gameObject, t, map, child.name);
            return n;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            Type type = c.GetType();
            if (!fields.TryGetValue(type, out FieldInfo[] fs))
            {
                var list = new List<FieldInfo>();
                for (Type x = type; x != typeof(Component); x = x.BaseType)
                    list.AddRange(x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                fields[type] = fs = list.ToArray();
            }
            foreach (FieldInfo f in fs)
            {
                object v = f.GetValue(c);
                if (v is Object o && map.TryGetValue(o, out Object m)) f.SetValue(c, m);
                else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                {
                    var copy = (Array)a.Clone();
                    for (int i = 0; i < copy.Length; i++)
                        if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) copy.SetValue(me, i);
                    f.SetValue(c, copy);
                }
                else if (v is IList l && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
                {
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in l) copy.Add(e is Object eo && map.TryGetValue(eo, out Object me) ? me : e);
                    f.SetValue(c, copy);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Coroutine { owner = owner };
            r.stack.Push(routine);
            coroutines.Add(r);
            Step(r);
            return r;
        }

        static void Step(Coroutine r)
        {
            r.last = frame;
            while (true)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogError(e); r.stack.Clear(); more = false; }
                if (!more)
                {
                    if (r.stack.Count > 0) r.stack.Pop();
                    if (r.stack.Count > 0) continue;
                    r.done = true;
                    coroutines.Remove(r);
                    return;
                }
                if (top.Current is IEnumerator inner) { r.stack.Push(inner); continue; }
                r.wait = top.Current;
                if (r.wait is WaitForSeconds w) r.until = scaledTime + w.seconds;
                return;
            }
        }

        internal static MethodInfo FindMethod(Type t, string name, int args)
        {
            if (methods.TryGetValue((t, name, args), out MethodInfo found)) return found;
            for (Type x = t; x != null && found == null; x = x.BaseType)
                found = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && (args < 0 ? m.GetParameters().Length <= 1 : m.GetParameters().Length == args))
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            return methods[(t, name, args)] = found;
        }

        internal static void Message(MonoBehaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name, 0);
            if (m != null) Call(b, m, null);
        }

        // A message to every behaviour of the object that has the method (with no argument, one that takes
        // none or one); false when none has it.
        internal static bool Message(GameObject go, string name, object arg)
        {
            bool found = false;
            // Behaviours on inactive objects and disabled behaviours get the message too, while
            // Unity sends no messages to inactive objects.
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = FindMethod(b.GetType(), name, arg == null ? -1 : 1);
                if (m == null) continue;
                found = true;
                Call(b, m, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            return found;
        }

        internal static void Call(object target, MethodInfo m, object[] args)
        {
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { LogError(e.InnerException); }
        }

        // Like the engine, an exception in a script is logged and the loop goes on.
        internal static void LogError(Exception e)
        {
            Errors.Add(e);
            Console.WriteLine("Exception: " + e);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal int last;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// This is always 1/60 here, unlike Unity, which reports the real time of the frame.
        /// </summary>
        public static float unscaledDeltaTime => Engine.FrameTime;
        /// <summary>
        /// Fixed at 0.02 and read-only in this stub; Unity's fixedDeltaTime can be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float time => Engine.scaledTime;
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.Load(path);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android, LinuxPlayer }
    public enum SystemLanguage { English, Vietnamese }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>
        /// These three are fixed values here, while Unity reports the running platform, the app's
        /// own identifier and the device language.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string identifier => "com.example.game";
        public static SystemLanguage systemLanguage => SystemLanguage.English;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}
