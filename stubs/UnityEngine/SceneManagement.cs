// Stand-in for the Unity engine's SceneManager (UnityEngine.SceneManagement). A scene is what
// the host's set-up for its name makes; loading a single scene ends the objects that are not
// kept, as in Unity. Loads take effect at the start of the next frame. Not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int _handle;
        internal Scene(int handle) { _handle = handle; }
        public string name { get { string n; return SceneManager._names.TryGetValue(_handle, out n) ? n : null; } }
        public bool isLoaded { get { return SceneManager._loaded.Contains(_handle); } }
        public bool IsValid() { return _handle != 0 && SceneManager._names.ContainsKey(_handle); }
        public GameObject[] GetRootGameObjects()
        {
            int h = _handle;
            return GameObject._all.Where(g => !g._destroyed && !g._asset && g.transform.parent == null && g._scene == h).ToArray();
        }
        public override bool Equals(object o) { return o is Scene && ((Scene)o)._handle == _handle; }
        public override int GetHashCode() { return _handle; }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> _setups = new Dictionary<string, Action>();
        internal static readonly Dictionary<int, string> _names = new Dictionary<int, string> { { DontDestroyScene, "DontDestroyOnLoad" } };
        internal static readonly List<int> _loaded = new List<int> { DontDestroyScene };
        internal const int DontDestroyScene = -1;
        static readonly List<Action> _pending = new List<Action>();
        static int _nextHandle = 1, _active, _target;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        // The host's part: what a scene of this name holds.
        public static void Register(string name, Action setup) { _setups[name] = setup; }

        // The scene that objects made now belong to: the one being loaded, else the active one.
        internal static int TargetScene { get { return _target != 0 ? _target : _active; } }

        public static Scene GetActiveScene() { return new Scene(_active); }
        public static bool SetActiveScene(Scene s) { if (!s.isLoaded) return false; _active = s._handle; return true; }
        public static Scene GetSceneByName(string name)
        {
            foreach (int h in _loaded) if (_names[h] == name) return new Scene(h);
            return new Scene(0);
        }

        public static void LoadScene(string name) { LoadScene(name, LoadSceneMode.Single); }
        public static void LoadScene(string name, LoadSceneMode mode) { Queue(name, mode, new AsyncOperation()); }
        public static AsyncOperation LoadSceneAsync(string name) { return LoadSceneAsync(name, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            Queue(name, mode, op);
            return op;
        }
        public static AsyncOperation UnloadSceneAsync(string name) { return UnloadSceneAsync(GetSceneByName(name)); }
        public static AsyncOperation UnloadSceneAsync(Scene s)
        {
            var op = new AsyncOperation();
            _pending.Add(() => { Unload(s._handle); op.isDone = true; });
            return op;
        }

        static void Queue(string name, LoadSceneMode mode, AsyncOperation op)
        {
            // An unknown name throws here, whereas Unity logs an error and loads nothing.
            if (!_setups.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            _pending.Add(() => { Load(name, mode); op.isDone = true; });
        }

        static void Unload(int h)
        {
            if (!_loaded.Contains(h)) return;
            EngineHost.DestroyScene(s => s == h);
            _loaded.Remove(h);
            if (_active == h) _active = _loaded.FirstOrDefault(x => x != DontDestroyScene);
            sceneUnloaded?.Invoke(new Scene(h));
        }

        static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (int h in _loaded.Where(x => x != DontDestroyScene).ToList()) Unload(h);
            int handle = _nextHandle++;
            _names[handle] = name;
            _loaded.Add(handle);
            if (mode == LoadSceneMode.Single || _active == 0) _active = handle;
            int keep = _target;
            _target = handle;
            EngineHost.BeginLoad();
            try { _setups[name](); }
            finally { _target = keep; EngineHost.EndLoad(); }
            sceneLoaded?.Invoke(new Scene(handle), mode);
        }

        internal static void Reset()
        {
            _pending.Clear();
            _loaded.Clear(); _loaded.Add(DontDestroyScene);
            _active = _target = 0;
        }

        // Loads and unloads asked for since the last frame; the host also calls it once at start.
        public static void RunPending()
        {
            while (_pending.Count > 0)
            {
                var a = _pending[0];
                _pending.RemoveAt(0);
                a();
            }
        }
    }
}
