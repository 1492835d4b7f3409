// Unity engine stand-in: the engine loop itself. The host (player/, tests) registers scenes, boots the engine on a data
// folder and a random seed, sets input and runs frames; the engine sends the lifecycle messages in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Simulates Unity's frame loop from shared static lists of objects, behaviours, invokes,
    /// queued destroys and pending callbacks. Boot empties those lists. Scenes are laid out by
    /// their registered actions, and afterwards the new behaviours are woken in execution order.
    /// Each Frame finds message methods by reflection and calls them in a fixed order, then
    /// switches scene if one was requested. Attach, Clone and the destroy methods keep the lists in
    /// step with each object's flags.
    /// </summary>
    public static class Engine
    {
        internal class Invocation { public MonoBehaviour target; public string method; public float due; }

        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<Invocation> s_invokes = new List<Invocation>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<KeyValuePair<string, Action>> s_scenes = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        static readonly List<KeyValuePair<int, Action>> s_later = new List<KeyValuePair<int, Action>>();
        internal static int s_activeScene;
        static int s_pendingScene = -1;
        static bool s_layingOut;
        static int s_order;

        /// <summary>Script execution order by type (lower runs first; default 0), as the project settings set it.</summary>
        public static readonly Dictionary<Type, int> ExecutionOrder = new Dictionary<Type, int>();
        /// <summary>Messages logged with LogError or by an exception in a message since Boot.</summary>
        public static readonly List<string> Errors = new List<string>();
        /// <summary>Where Debug.Log writes; standard error by default.</summary>
        public static TextWriter Log = Console.Error;
        public static bool QuitRequested { get; internal set; }
        public const float FrameTime = 1f / 30f;

        /// <summary>Adds a scene to the build (or replaces its layout); build indices follow the order of registration.</summary>
        public static void RegisterScene(string name, Action layout)
        {
            int i = s_scenes.FindIndex(s => s.Key == name);
            if (i >= 0) s_scenes[i] = new KeyValuePair<string, Action>(name, layout);
            else s_scenes.Add(new KeyValuePair<string, Action>(name, layout));
        }
        public static IEnumerable<GameObject> Objects { get { return s_objects.ToArray(); } }

        /// <summary>Clears every object and the clock, points persistentDataPath at dataPath and seeds Random.</summary>
        public static void Boot(string dataPath, int seed)
        {
            foreach (var go in s_objects.ToArray()) { go.m_destroyed = true; foreach (var c in go.m_components) c.m_destroyed = true; }
            s_objects.Clear(); s_behaviours.Clear(); s_invokes.Clear(); s_destroyQueue.Clear(); s_later.Clear(); Errors.Clear();
            s_pendingScene = -1; QuitRequested = false;
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = dataPath;
            PlayerPrefs.Load();
            Time.Reset();
            Input.Reset();
            Random.InitState(seed);
        }

        /// <summary>Lays out the scene at once (the first scene of a run).</summary>
        public static void LoadScene(string name) { SwitchScene(SceneIndex(name)); }

        internal static int SceneIndex(string name)
        {
            int i = s_scenes.FindIndex(s => s.Key == name);
            if (i < 0) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            return i;
        }
        internal static string SceneName(int index) { return index >= 0 && index < s_scenes.Count ? s_scenes[index].Key : ""; }
        internal static void RequestScene(int index)
        {
            if (index < 0 || index >= s_scenes.Count) throw new ArgumentException("Scene with build index " + index + " couldn't be loaded");
            s_pendingScene = index;
        }

        static void SwitchScene(int index)
        {
            foreach (var go in s_objects.Where(g => g.transform.parent == null && !g.m_keep).ToArray()) DestroyNow(go);
            s_activeScene = index;
            int first = s_objects.Count;
            s_layingOut = true;
            try { s_scenes[index].Value(); }
            finally { s_layingOut = false; }
            var fresh = s_objects.Skip(first).SelectMany(g => g.m_components).OfType<MonoBehaviour>()
                .OrderBy(c => OrderOf(c)).ThenBy(c => c.m_order).ToList();
            foreach (var mb in fresh)
                if (!mb.m_destroyed && !mb.m_awoken && mb.gameObject.activeInHierarchy) AwakeBehaviour(mb);
        }

        static int OrderOf(Component c) { int o; return ExecutionOrder.TryGetValue(c.GetType(), out o) ? o : 0; }

        /// <summary>Runs one frame: Start, FixedUpdate (one step a frame, none while paused), physics, Update, SDK callbacks
        /// (Later), coroutines and invokes, LateUpdate, destroys, scene change.</summary>
        public static void Frame()
        {
            Time.BeginFrame();
            var all = Sorted();
            foreach (var mb in all) if (!mb.m_started && mb.isActiveAndEnabled && mb.m_awoken) { mb.m_started = true; Call(mb, "Start"); }
            if (Time.timeScale > 0f) foreach (var mb in all) if (mb.m_started && mb.isActiveAndEnabled) Call(mb, "FixedUpdate");
            Physics.Step(Time.deltaTime);
            foreach (var mb in all) if (mb.m_started && mb.isActiveAndEnabled) Call(mb, "Update");
            foreach (var l in s_later.Where(l => l.Key < Time.frameCount).ToArray())
            {
                s_later.Remove(l);
                try { l.Value(); } catch (Exception ex) { LogException(ex); }
            }
            foreach (var mb in all) foreach (var c in mb.m_coroutines.ToArray()) if (mb.gameObject.activeInHierarchy) c.Resume();
            RunInvokes();
            foreach (var mb in all) if (mb.m_started && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
            foreach (var d in s_destroyQueue.Where(d => d.Value <= Time.time).ToArray()) { s_destroyQueue.Remove(d); DestroyNow(d.Key); }
            if (s_pendingScene >= 0) { int s = s_pendingScene; s_pendingScene = -1; SwitchScene(s); }
            Input.EndFrame();
        }

        /// <summary>Runs an action on a later frame, after Update, as an SDK delivers its callbacks; an exception in it is
        /// logged and the frame goes on. Boot drops those still pending.</summary>
        public static void Later(Action action) { s_later.Add(new KeyValuePair<int, Action>(Time.frameCount, action)); }

        /// <summary>Runs frames for the given seconds of (engine) real time.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        /// <summary>Sends a message with no argument to every live behaviour (OnApplicationPause, OnApplicationQuit).</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (var mb in Sorted()) if (mb.m_awoken) SendTo(mb, message, args);
        }

        static List<MonoBehaviour> Sorted()
        {
            s_behaviours.RemoveAll(b => b.m_destroyed);
            return s_behaviours.OrderBy(OrderOf).ThenBy(b => b.m_order).ToList();
        }

        static void RunInvokes()
        {
            foreach (var inv in s_invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToArray())
            {
                if (!s_invokes.Contains(inv)) continue;
                s_invokes.Remove(inv);
                if (inv.target.m_destroyed) continue;
                if (!SendTo(inv.target, inv.method, null))
                    Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
            }
        }

        // ---- components and activation ----

        internal static Component Attach(GameObject go, Component c)
        {
            c.m_gameObject = go;
            c.m_order = ++s_order;
            go.m_components.Add(c);
            if (c is MonoBehaviour mb) s_behaviours.Add(mb);
            return c;
        }

        internal static void OnComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && !s_layingOut && c.gameObject.activeInHierarchy) AwakeBehaviour(mb);
        }

        static void AwakeBehaviour(MonoBehaviour mb)
        {
            mb.m_awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.m_destroyed) Enable(mb);
        }

        internal static void Enable(MonoBehaviour mb)
        {
            if (mb.m_onEnabled) return;
            mb.m_onEnabled = true;
            Call(mb, "OnEnable");
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_onEnabled) return;
            mb.m_onEnabled = false;
            Call(mb, "OnDisable");
        }

        internal static void Walk(GameObject go, Action<GameObject> action)
        {
            action(go);
            foreach (Transform child in go.transform.m_children.ToArray()) Walk(child.gameObject, action);
        }

        internal static List<KeyValuePair<GameObject, bool>> ActiveStates(GameObject go)
        {
            var list = new List<KeyValuePair<GameObject, bool>>();
            Walk(go, g => list.Add(new KeyValuePair<GameObject, bool>(g, g.activeInHierarchy)));
            return list;
        }

        internal static void ApplyActiveChanges(List<KeyValuePair<GameObject, bool>> before)
        {
            if (s_layingOut) return;
            foreach (var entry in before)
            {
                GameObject g = entry.Key;
                if (g.m_destroyed) continue;
                bool now = g.activeInHierarchy;
                if (now == entry.Value) continue;
                foreach (var mb in g.m_components.OfType<MonoBehaviour>().ToArray())
                {
                    if (mb.m_destroyed) continue;
                    if (now)
                    {
                        if (!g.activeInHierarchy) break;
                        if (!mb.m_awoken) AwakeBehaviour(mb);
                        else if (mb.enabled) Enable(mb);
                    }
                    else
                    {
                        foreach (var c in mb.m_coroutines.ToArray()) c.Stop();
                        Disable(mb);
                    }
                }
            }
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "::" + name;
            MethodInfo m;
            if (s_methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            s_methods[key] = m;
            return m;
        }

        static void Call(MonoBehaviour mb, string name) { SendTo(mb, name, null); }

        /// <summary>Calls a message by name, logging an exception in it as Unity does; false when the method is absent.</summary>
        internal static bool SendTo(MonoBehaviour mb, string name, object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null || mb.m_destroyed) return false;
            var ps = m.GetParameters();
            object[] actual = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++) actual[i] = args != null && i < args.Length ? args[i] : (ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null);
            try
            {
                object r = m.Invoke(mb, actual);
                if (r is IEnumerator e) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { LogException(ex.InnerException ?? ex); }
            return true;
        }

        internal static void LogException(Exception ex)
        {
            Debug.LogError(ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float when)
        {
            if (!s_destroyQueue.Any(d => ReferenceEquals(d.Key, obj))) s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, when));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.m_children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.m_components.ToArray()) DestroyComponent(c);
                go.transform.DetachFromParent();
                go.m_destroyed = true;
                s_objects.Remove(go);
            }
            else if (obj is Component c) DestroyComponent(c);
            else obj.m_destroyed = true;
        }

        /// <summary>
        /// A Transform passed here is marked destroyed like any other component, unlike Unity,
        /// which refuses to destroy a Transform component and logs an error.
        /// </summary>
        static void DestroyComponent(Component c)
        {
            if (c.m_destroyed) return;
            if (c is MonoBehaviour mb)
            {
                foreach (var co in mb.m_coroutines.ToArray()) co.Stop();
                Disable(mb);
                if (mb.m_awoken) Call(mb, "OnDestroy");
                s_invokes.RemoveAll(i => i.target == mb);
            }
            c.m_destroyed = true;
        }

        // ---- instantiate ----

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldPositionStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
            if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
            copy.transform.SetParent(parent, worldPositionStays);
            if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
            foreach (var mb in map.Values.OfType<MonoBehaviour>().OrderBy(m => m.m_order).ToList())
                if (!mb.m_awoken && !s_layingOut && mb.gameObject.activeInHierarchy) AwakeBehaviour(mb);
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.tag = source.tag; go.layer = source.layer; go.m_activeSelf = source.m_activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            source.transform.CopyLocalTo(go.transform);
            foreach (var c in source.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(go, clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.m_children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static readonly Type[] s_coreTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && !s_coreTypes.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v is Delegate || v.GetType().IsValueType) return v;
            object mapped;
            if (map.TryGetValue(v, out mapped)) return mapped;
            if (v is Object) return v;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                map[v] = copy;
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            Type type = v.GetType();
            if (v is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                map[v] = copy;
                foreach (var item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (type.IsSerializable || type.Namespace != null && type.Namespace.StartsWith("UnityEngine"))
            {
                object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
                map[v] = copy;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsInitOnly) f.SetValue(copy, CopyValue(f.GetValue(v), map));
                return copy;
            }
            return v;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        object m_wait;
        float m_waitUntil;
        int m_stepFrame = -1;
        internal bool m_done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner; m_routine = routine;
            m_stack.Push(routine);
        }

        internal void Stop() { m_done = true; m_owner.m_coroutines.Remove(this); }

        bool Waiting()
        {
            if (m_wait == null) return false;
            if (m_wait is WaitForSeconds) return Time.time < m_waitUntil;
            if (m_wait is WaitForSecondsRealtime) return Time.realtimeSinceStartup < m_waitUntil;
            if (m_wait is Coroutine c) return !c.m_done;
            if (m_wait is CustomYieldInstruction y) return y.keepWaiting;
            // Any other yielded value, such as WaitForEndOfFrame or WaitForFixedUpdate, ends the
            // wait at once, so the coroutine resumes on the next frame's coroutine pass like a
            // null yield, unlike Unity, which resumes those at the end of the same frame or after
            // the next physics step.
            return false;
        }

        internal void Resume()
        {
            if (m_done || m_stepFrame == Time.frameCount || Waiting()) return;
            Step();
        }

        internal void Step()
        {
            m_wait = null;
            m_stepFrame = Time.frameCount;
            while (!m_done && m_stack.Count > 0)
            {
                IEnumerator top = m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Engine.LogException(ex); Stop(); return; }
                if (!more) { m_stack.Pop(); continue; }
                object cur = top.Current;
                if (cur is IEnumerator nested && !(cur is CustomYieldInstruction)) { m_stack.Push(nested); continue; }
                m_wait = cur;
                if (cur is WaitForSeconds w) m_waitUntil = Time.time + w.m_seconds;
                if (cur is WaitForSecondsRealtime r) m_waitUntil = Time.realtimeSinceStartup + r.waitTime;
                return;
            }
            if (m_stack.Count == 0) Stop();
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        public float waitTime;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }
}
