// Stand-in for the Unity engine's player loop (UnityEngine): the host calls EngineHost.Step for
// each frame; this sends the scripts' messages, runs coroutines and Invoke, the fixed step with
// the plain physics, the animators and OnGUI, and ends destroyed objects. Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Runs one frame per Step in Unity's order: Start for newly woken scripts, then fixed steps of
    /// FixedUpdate, physics and fixed-wait coroutines, then Update, Invoke, coroutines, animators,
    /// LateUpdate, one OnGUI per input event, end-of-frame coroutines and timed destroys. Scripts
    /// enter through Added and are woken at once or, between BeginLoad and EndLoad, in one batch.
    /// Changes to activation or enabled state come back through ActivationChanged and
    /// EnabledChanged. Messages are found by reflection and cached by type and name.
    /// </summary>
    public static class EngineHost
    {
        static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        static readonly List<Component> _pendingAwake = new List<Component>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> _invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> _destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
        static int _loading;
        static float _fixedAccumulator;
        public static bool Quitting { get; internal set; }

        class InvokeEntry { public MonoBehaviour owner; public string method; public float due, rate; }

        // Makes a GameObject a prefab asset: it is not in a scene, gets no messages and is
        // not found; Instantiate makes live copies of it.
        public static GameObject Prefab(GameObject go) { go._asset = true; go._scene = 0; return go; }

        // Objects made between BeginLoad and EndLoad get Awake and OnEnable at EndLoad, after
        // their fields are set, as when Unity loads a scene or instantiates a prefab.
        public static void BeginLoad() { _loading++; }
        public static void EndLoad()
        {
            if (--_loading > 0) return;
            while (_pendingAwake.Count > 0)
            {
                var list = _pendingAwake.ToList();
                _pendingAwake.Clear();
                foreach (var c in list) Wake(c);
            }
        }

        internal static void Added(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null) return;
            _behaviours.Add(mb);
            if (_loading > 0) _pendingAwake.Add(mb); else Wake(mb);
        }

        static void Wake(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null || mb._destroyed || mb._awoken || mb.gameObject.isAsset || !mb.gameObject.activeInHierarchy) return;
            mb._awoken = true;
            Call(mb, "Awake", null);
            if (mb.isActiveAndEnabled && !mb._destroyed && !mb._onEnabled) { mb._onEnabled = true; Call(mb, "OnEnable", null); }
        }

        internal static List<MonoBehaviour> ActiveBehaviours(GameObject go)
        {
            return go.GetComponentsInChildren<MonoBehaviour>(true).Where(m => m._onEnabled).ToList();
        }

        // After a GameObject was activated, deactivated or moved: Awake and OnEnable for what
        // is now active, OnDisable for what no longer is.
        internal static void ActivationChanged(GameObject go, List<MonoBehaviour> before)
        {
            if (go.isAsset) return;
            foreach (var mb in before)
                if (!mb.isActiveAndEnabled && mb._onEnabled)
                {
                    mb._onEnabled = false;
                    Call(mb, "OnDisable", null);
                    _coroutines.RemoveAll(c => c._owner == mb);
                }
            foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>(false))
            {
                if (!mb._awoken)
                {
                    if (_loading > 0) { if (!_pendingAwake.Contains(mb)) _pendingAwake.Add(mb); }
                    else Wake(mb);
                }
                else if (mb.isActiveAndEnabled && !mb._onEnabled) { mb._onEnabled = true; Call(mb, "OnEnable", null); }
            }
        }

        internal static void EnabledChanged(Behaviour b, bool was)
        {
            var mb = b as MonoBehaviour;
            if (mb == null || !mb._awoken) return;
            if (!was && mb.isActiveAndEnabled && !mb._onEnabled) { mb._onEnabled = true; Call(mb, "OnEnable", null); }
            else if (was && !mb.isActiveAndEnabled && mb._onEnabled) { mb._onEnabled = false; Call(mb, "OnDisable", null); }
        }

        internal static MethodInfo Find(Type t, string name)
        {
            string key = t.FullName + ":" + name;
            MethodInfo m;
            if (_methods.TryGetValue(key, out m)) return m;
            for (Type bt = t; bt != null && bt != typeof(MonoBehaviour) && m == null; bt = bt.BaseType)
                m = bt.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            _methods[key] = m;
            return m;
        }

        // Sends a message; an exception is logged and the frame goes on, as in Unity.
        internal static bool Call(MonoBehaviour mb, string name, object arg)
        {
            var m = Find(mb.GetType(), name);
            if (m == null) return false;
            var ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1) args = new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try
            {
                var r = m.Invoke(mb, args);
                if (r is IEnumerator && !mb._destroyed) StartCoroutine(mb, (IEnumerator)r, name);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return true;
        }

        static void Broadcast(string name, Func<MonoBehaviour, bool> filter = null)
        {
            foreach (var mb in _behaviours.ToList())
                if (!mb._destroyed && mb._awoken && mb._started && mb.isActiveAndEnabled && (filter == null || filter(mb)))
                    Call(mb, name, null);
        }

        // ---- coroutines and Invoke ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(mb, routine, name);
            _coroutines.Add(c);
            c.Advance();
            return c;
        }
        internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> which)
        {
            foreach (var c in _coroutines.Where(x => x._owner == mb && which(x)).ToList()) { c._done = true; _coroutines.Remove(c); }
        }
        static void RunCoroutines(Coroutine.Phase phase)
        {
            foreach (var c in _coroutines.ToList())
            {
                if (c._done || c._owner._destroyed) { c._done = true; _coroutines.Remove(c); continue; }
                if (c.Ready(phase)) c.Advance();
                if (c._done) _coroutines.Remove(c);
            }
        }
        internal static void AddInvoke(MonoBehaviour mb, string method, float t, float rate)
        {
            _invokes.Add(new InvokeEntry { owner = mb, method = method, due = Time.time + t, rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string method) { _invokes.RemoveAll(i => i.owner == mb && (method == null || i.method == method)); }
        static void RunInvokes()
        {
            foreach (var i in _invokes.ToList())
            {
                if (i.owner._destroyed) { _invokes.Remove(i); continue; }
                if (Time.time < i.due || !_invokes.Contains(i)) continue;
                if (i.rate > 0) i.due += i.rate; else _invokes.Remove(i);
                if (i.owner.isActiveAndEnabled || i.rate <= 0) Call(i.owner, i.method, null);
            }
        }

        // ---- destruction ----
        internal static void ScheduleDestroy(Object o, float t) { _destroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }
        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o)) return;
            var go = o as GameObject;
            if (go != null)
            {
                foreach (Transform ch in go.transform._children.ToList()) DestroyNow(ch.gameObject);
                foreach (var c in go._components.ToList()) DestroyComponent(c);
                go._destroyed = true;
                if (go.transform._parent != null) go.transform._parent._children.Remove(go.transform);
                GameObject._all.Remove(go);
                return;
            }
            var comp = o as Component;
            if (comp is Transform) { DestroyNow(comp.gameObject); return; }
            if (comp != null) { DestroyComponent(comp); comp.gameObject._components.Remove(comp); return; }
            o._destroyed = true;
        }
        static void DestroyComponent(Component c)
        {
            if (c._destroyed) return;
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb._onEnabled) { mb._onEnabled = false; Call(mb, "OnDisable", null); }
                if (mb._awoken) Call(mb, "OnDestroy", null);
                _behaviours.Remove(mb);
                _coroutines.RemoveAll(x => x._owner == mb);
                _invokes.RemoveAll(x => x.owner == mb);
            }
            Physics.Removed(c);
            c._destroyed = true;
        }
        static void RunDestroyQueue()
        {
            foreach (var e in _destroyQueue.Where(e => e.Value <= Time.time).ToList())
            {
                _destroyQueue.Remove(e);
                DestroyNow(e.Key);
            }
        }

        // Ends every object of the scenes that are not kept, as loading a single scene does.
        internal static void DestroyScene(Func<int, bool> which)
        {
            foreach (var go in GameObject._all.ToList())
                if (!go._destroyed && go.transform._parent == null && !go._asset && which(go._scene)) DestroyNow(go);
        }

        // Ends every object and clears the loop, for a new run in the same process (tests).
        public static void Reset()
        {
            foreach (var go in GameObject._all.ToList()) if (go.transform._parent == null) DestroyNow(go);
            GameObject._all.Clear();
            _behaviours.Clear(); _pendingAwake.Clear(); _coroutines.Clear(); _invokes.Clear(); _destroyQueue.Clear();
            _loading = 0; _fixedAccumulator = 0;
            Quitting = false;
            Time.Reset();
            Input.EndFrame();
            Input.ReleaseAll();
            SceneManager.Reset();
            PlayerPrefs.Reload();
        }

        // ---- the frame ----
        public static void Step(float dt)
        {
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += dt;
            // This is only the sum of the host's steps, not wall-clock time as in Unity.
            Time.realtimeSinceStartup += dt;
            Time.frameCount++;
            SceneManager.RunPending();

            // Scripts made by another's Start get theirs too, before any Update.
            for (bool more = true; more;)
            {
                more = false;
                foreach (var mb in _behaviours.ToList())
                    if (!mb._destroyed && mb._awoken && !mb._started && mb.isActiveAndEnabled)
                    {
                        mb._started = more = true;
                        Call(mb, "Start", null);
                    }
            }

            _fixedAccumulator += Time.deltaTime;
            int steps = 0;
            // At most 10 fixed steps run in one frame, and any time left after the tenth is
            // dropped, where Unity bounds this catch-up with Time.maximumDeltaTime. Example with
            // fixedDeltaTime 0.02: a step of 0.05 runs two fixed steps and carries 0.01; a step of
            // 0.5 runs ten and drops the remaining 0.3.
            while (_fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && steps < 10 && Time.fixedDeltaTime > 0)
            {
                _fixedAccumulator -= Time.fixedDeltaTime;
                steps++;
                float keep = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                RunCoroutines(Coroutine.Phase.Fixed);
                Time.deltaTime = keep;
            }
            if (steps == 10) _fixedAccumulator = 0;

            Broadcast("Update");
            RunInvokes();
            RunCoroutines(Coroutine.Phase.Update);
            Animator.UpdateAll(Time.deltaTime);
            Broadcast("LateUpdate");
            foreach (var e in Input.MakeEvents())
            {
                Event.current = e;
                Broadcast("OnGUI");
            }
            Broadcast("OnRenderImage", mb => mb.GetComponent<Camera>() != null && mb.GetType().GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null);
            RunCoroutines(Coroutine.Phase.EndOfFrame);
            RunDestroyQueue();
            Input.EndFrame();
        }

        internal static void SendToAll(string name)
        {
            foreach (var mb in _behaviours.ToList())
                if (!mb._destroyed && mb._awoken && mb.gameObject.activeInHierarchy) Call(mb, name, null);
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        Func<bool> _p;
        public WaitUntil(Func<bool> predicate) { _p = predicate; }
        public override bool keepWaiting { get { return !_p(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase { Update, Fixed, EndOfFrame }
        internal readonly MonoBehaviour _owner;
        internal readonly IEnumerator _root;
        internal readonly string _name;
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal bool _done;
        object _wait;
        float _until;
        int _frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            _owner = owner; _root = routine; _name = name;
            _stack.Push(routine);
        }

        internal bool Ready(Phase phase)
        {
            if (_frame == Time.frameCount && !(_wait is WaitForEndOfFrame) && !(_wait is WaitForFixedUpdate)) return false;
            if (_wait is WaitForFixedUpdate) return phase == Phase.Fixed;
            if (_wait is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
            if (phase != Phase.Update) return false;
            if (_wait is WaitForSeconds) return Time.time >= _until;
            if (_wait is Coroutine) return ((Coroutine)_wait)._done;
            if (_wait is AsyncOperation) return ((AsyncOperation)_wait).isDone;
            if (_wait is CustomYieldInstruction) return !((CustomYieldInstruction)_wait).keepWaiting;
            return true;
        }

        internal void Advance()
        {
            _frame = Time.frameCount;
            while (_stack.Count > 0)
            {
                var top = _stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); _done = true; return; }
                if (!more) { _stack.Pop(); continue; }
                object cur = top.Current;
                if (cur is IEnumerator && !(cur is CustomYieldInstruction)) { _stack.Push((IEnumerator)cur); continue; }
                _wait = cur;
                if (cur is WaitForSeconds) _until = Time.time + ((WaitForSeconds)cur)._seconds;
                return;
            }
            _done = true;
        }
    }
}
