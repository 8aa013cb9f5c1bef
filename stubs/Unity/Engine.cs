// Stand-in for the engine's player loop: life cycle calls by reflection, coroutines, Invoke,
// Instantiate with reference remapping, Destroy at the end of the frame, scene loading and the
// templates that Resources.Load hands out. The host (example/ or a test) drives it with Frame().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Coroutine { }
    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForFixedUpdate : YieldInstruction { }

    public static class Engine
    {
        public const float FrameStep = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static bool deferred, assetMode;
        internal static List<Routine> routines = new List<Routine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static event Action tweens;
        static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<string, Object> templates = new Dictionary<string, Object>();
        static string nextScene;

        /// <summary>Exceptions thrown by game code that the engine caught and logged.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static string SceneName { get; private set; }
        public static bool SceneLoadPending { get { return nextScene != null; } }

        public static void Reset()
        {
            foreach (var go in objects) { go.destroyed = true; go.components.ForEach(c => c.destroyed = true); }
            objects.Clear(); routines.Clear(); invokes.Clear(); doomed.Clear(); scenes.Clear(); templates.Clear();
            Errors.Clear(); tweens = null; nextScene = null; SceneName = null; deferred = assetMode = false;
            Time.Reset(); PlayerPrefs.DeleteAll(); UnityEngine.Purchasing.UnityPurchasing.paymentsAccepted = false; Physics.overlaps.Clear(); WWW.pending.Clear();
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void RegisterTemplate(string path, Object template) { templates[path] = template; }
        internal static Object Template(string path) { Object o; return templates.TryGetValue(path, out o) ? o : null; }

        /// <summary>Builds a template: its objects stay out of the scene and get no life cycle calls.</summary>
        public static GameObject BuildAsset(Func<GameObject> build)
        {
            bool was = assetMode;
            assetMode = true;
            try { return build(); } finally { assetMode = was; }
        }

        internal static void Register(GameObject go)
        {
            if (assetMode) go.asset = true; else objects.Add(go);
        }
        /// <summary>The scene's root objects, active or not.</summary>
        public static List<GameObject> Roots() { return objects.Where(g => !g.destroyed && g.transform.parent == null).ToList(); }
        internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed && g.activeInHierarchy).ToList(); }
        internal static GameObject RootOf(Object o)
        {
            Transform t = o is GameObject g ? g.transform : ((Component)o).transform;
            while (t.parent != null) t = t.parent;
            return t.gameObject;
        }

        public static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name)) { Debug.LogErrorFormat("Scene '{0}' couldn't be loaded", name); return; }
            nextScene = name;
        }

        /// <summary>Builds a scene at once: objects are made and wired first, then woken.</summary>
        public static void BuildScene(string name)
        {
            SceneName = name;
            deferred = true;
            int first = objects.Count;
            try { scenes[name](); } finally { deferred = false; }
            foreach (var go in objects.Skip(first).Where(g => g.transform.parent == null).ToList())
                if (go.activeInHierarchy) Activate(go);
        }

        // ---- life cycle ----
        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null, false); }
            if (!mb.enabledCalled && mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed)
            {
                mb.enabledCalled = true;
                Call(mb, "OnEnable", null, false);
            }
        }
        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.enabledCalled) return;
            mb.enabledCalled = false;
            Call(mb, "OnDisable", null, false);
        }
        internal static void Activate(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!go.activeInHierarchy) return;
                Wake(mb);
            }
            foreach (Transform child in go.transform)
                if (go.activeInHierarchy && child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }
        internal static void Deactivate(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList()) Disable(mb);
            routines.RemoveAll(r => r.owner.go == go);
            foreach (Transform child in go.transform) if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
        static MethodInfo[] Methods(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo[] found;
            if (methodCache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
                if (found.Length > 0) break;
            }
            return methodCache[key] = found ?? new MethodInfo[0];
        }

        /// <summary>Calls a method by name as the engine does; false when the behaviour has none.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object arg, bool passArg)
        {
            MethodInfo[] candidates = Methods(mb.GetType(), name);
            MethodInfo m = candidates.FirstOrDefault(c => c.GetParameters().Length == 1 && passArg &&
                    (arg == null ? !c.GetParameters()[0].ParameterType.IsValueType : c.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
                ?? candidates.FirstOrDefault(c => c.GetParameters().Length == 0);
            if (m == null) return false;
            try { m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return true;
        }
        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Debug.LogError(e.ToString());
        }

        /// <summary>Sends a message to every live behaviour, as OnApplicationPause is sent.</summary>
        public static void Broadcast(string name, object arg)
        {
            foreach (var mb in Behaviours()) Call(mb, name, arg, true);
        }
        static List<MonoBehaviour> Behaviours()
        {
            return Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled && !b.destroyed).ToList();
        }

        // ---- frames ----
        public static void Frame()
        {
            Time.Advance();
            WWW.Settle();
            foreach (var mb in Behaviours().Where(b => !b.started))
            {
                mb.started = true;
                Call(mb, "Start", null, false);
            }
            // FixedUpdate and Physics.Step run exactly once per call to Frame here, unlike Unity,
            // which runs the fixed step zero or several times per rendered frame depending on how
            // much time has passed against the fixed timestep.
            Each("FixedUpdate");
            Physics.Step();
            Each("Update");
            foreach (var inv in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(inv);
                if (inv.owner) Call(inv.owner, inv.method, null, false);
            }
            foreach (var r in routines.ToList())
            {
                if (!routines.Contains(r)) continue;
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
                if (r.frame < Time.frameCount && r.at <= Time.time) Step(r);
            }
            Animator.StepAll();
            if (tweens != null) tweens();
            Each("LateUpdate");
            foreach (var d in doomed.Where(d => d.Value <= Time.time).ToList())
            {
                doomed.Remove(d);
                DestroyNow(d.Key);
            }
            if (nextScene != null)
            {
                string name = nextScene;
                nextScene = null;
                foreach (var go in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(go);
                routines.RemoveAll(r => !r.owner);
                BuildScene(name);
            }
        }
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += FrameStep) Frame();
        }
        static void Each(string method)
        {
            foreach (var mb in Behaviours())
                if (mb.started && mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) Call(mb, method, null, false);
        }

        // ---- coroutines and invokes ----
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float at;
        }
        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
            public Invocation(MonoBehaviour owner, string method, float at) { this.owner = owner; this.method = method; this.at = at; }
        }
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogErrorFormat("Coroutine couldn't be started because the game object '{0}' is inactive!", owner.name);
                return null;
            }
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
            return new Coroutine();
        }
        static void Step(Routine r)
        {
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { routines.Remove(r); return; }
            r.frame = Time.frameCount;
            // Only WaitForSeconds delays a routine here. Any other yielded value resumes it on the
            // next frame, unlike Unity: WaitForFixedUpdate waits for the fixed step there, and a
            // yielded coroutine or IEnumerator is waited on until it finishes.
            var wait = r.body.Current as WaitForSeconds;
            r.at = wait == null ? 0f : Time.time + wait.seconds;
        }

        // ---- destroy and instantiate ----
        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }
        static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            var go = obj as GameObject;
            if (go == null)
            {
                var c = (Component)obj;
                if (c is MonoBehaviour mb) { Disable(mb); if (mb.awoken) Call(mb, "OnDestroy", null, false); }
                c.destroyed = true;
                c.go.components.Remove(c);
                return;
            }
            if (go.activeInHierarchy) Deactivate(go);
            Kill(go);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
        }
        static void Kill(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                if (mb.awoken) Call(mb, "OnDestroy", null, false);
            foreach (Transform child in go.transform) Kill(child.gameObject);
            foreach (var c in go.components) c.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool was = deferred;
            deferred = true;
            GameObject clone;
            try { clone = CloneTree(source, map); } finally { deferred = was; }
            clone.name = source.name + "(Clone)";
            if (position.HasValue) { clone.transform.position = position.Value; clone.transform.rotation = rotation.Value; }
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                CopyFields(pair.Key, pair.Value, map);
            if (!deferred && clone.activeInHierarchy) Activate(clone);
            return (T)map[original];
        }
        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        // Serialized state is copied: public and [SerializeField] fields of game scripts, every field
        // but [NonSerialized] ones of the stand-ins. References into the copied tree go to the copies.
        static readonly Assembly stubs = typeof(Engine).Assembly;
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (t.Assembly != stubs && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            // A null field stays null in the clone, unlike Unity, which fills a null field of a
            // [Serializable] class type with a new instance when it copies the object.
            if (value == null || value is string) return value;
            if (value is Object o) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            if (value is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(Remap(item, map));
                return list;
            }
            if (type.IsClass && type.IsSerializable)
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, copy, map);
                return copy;
            }
            // Values of any other class type keep the original's reference, so a Dictionary field
            // of the clone points at the original's dictionary. Unity does not serialize
            // dictionaries and leaves the clone's field as its initializer made it.
            return value;
        }
    }
}
