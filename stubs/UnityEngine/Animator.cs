// Stand-in for the Unity engine's Animator (UnityEngine), plain: parameters, layer weights and
// IK values are kept; Play sets a layer's state, whose normalizedTime then rises
// over the state's length (1 s unless given). The controller asset is not here: the scene set-up
// may give an Animator the few states, transitions and clip events that the scripts' own names
// imply, with AddState, AddTransition and AddEvent, and a state's root motion with AddMotion.
// Not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AvatarIKGoal { LeftHand = 2, RightHand }
    public enum AnimatorUpdateMode { Normal, UnscaledTime = 2 }

    public struct AnimatorStateInfo
    {
        internal string _name;
        internal float _time, _length;
        public bool IsName(string n) { int i = n.LastIndexOf('.'); return (i >= 0 ? n.Substring(i + 1) : n) == _name; }
        public float normalizedTime { get { return _time; } }
    }

    public class Animator : Behaviour
    {
        // Serializable, so that Instantiate gives a copy its own layers, not the original's.
        [Serializable] class Layer { public string state = ""; public float time; public float weight; }
        class Transition { public int layer; public string from, to; public Func<Animator, bool> when; public bool atEnd; }
        class ClipEvent { public string state; public float at; public string function; }

        readonly Dictionary<int, Layer> _layers = new Dictionary<int, Layer>();
        readonly Dictionary<string, float> _lengths = new Dictionary<string, float>();
        readonly Dictionary<string, int> _stateLayer = new Dictionary<string, int>();
        readonly List<Transition> _transitions = new List<Transition>();
        readonly List<ClipEvent> _events = new List<ClipEvent>();
        readonly Dictionary<string, Vector3> _motion = new Dictionary<string, Vector3>();
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> _ints = new Dictionary<string, int>();
        readonly HashSet<string> _triggers = new HashSet<string>();
        readonly Dictionary<AvatarIKGoal, Vector3> _ikPos = new Dictionary<AvatarIKGoal, Vector3>();
        readonly Dictionary<AvatarIKGoal, Quaternion> _ikRot = new Dictionary<AvatarIKGoal, Quaternion>();
        readonly Dictionary<AvatarIKGoal, float> _ikPosW = new Dictionary<AvatarIKGoal, float>();
        readonly Dictionary<AvatarIKGoal, float> _ikRotW = new Dictionary<AvatarIKGoal, float>();

        public float speed { get; set; } = 1;
        public bool applyRootMotion { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public Vector3 deltaPosition { get; private set; }

        Layer L(int i)
        {
            Layer l;
            if (!_layers.TryGetValue(i, out l)) _layers[i] = l = new Layer { weight = i == 0 ? 1 : 0 };
            return l;
        }

        // ---- the controller's table, given by the scene set-up ----
        public void AddState(int layer, string state, float length = 1, bool isDefault = false)
        {
            _stateLayer[state] = layer;
            _lengths[state] = length;
            if (isDefault || L(layer).state == "") L(layer).state = state;
        }
        // from null: from any state; when null: no condition; atEnd: only once the state ran out.
        public void AddTransition(int layer, string from, string to, Func<Animator, bool> when = null, bool atEnd = false)
        {
            if (!_stateLayer.ContainsKey(to)) AddState(layer, to);
            _transitions.Add(new Transition { layer = layer, from = from, to = to, when = when, atEnd = atEnd });
        }
        // A clip event: the function is sent to the Animator's object when the state passes the time.
        public void AddEvent(string state, float normalizedTime, string function)
        {
            _events.Add(new ClipEvent { state = state, at = normalizedTime, function = function });
        }
        // Root motion of a state's clip: its velocity per second along the Animator's own axes.
        public void AddMotion(string state, Vector3 velocity) { _motion[state] = velocity; }
        // A condition for AddTransition: the trigger is set (and is used up by the transition).
        public static Func<Animator, bool> Trigger(string name) { return a => a._triggers.Remove(name); }
        public static Func<Animator, bool> Bool(string name, bool value = true) { return a => a.GetBool(name) == value; }

        // ---- parameters ----
        public void SetFloat(string n, float v) { _floats[n] = v; }
        public float GetFloat(string n) { float v; return _floats.TryGetValue(n, out v) ? v : 0; }
        public void SetBool(string n, bool v) { _bools[n] = v; }
        public bool GetBool(string n) { bool v; return _bools.TryGetValue(n, out v) && v; }
        public void SetInteger(string n, int v) { _ints[n] = v; }
        public int GetInteger(string n) { int v; return _ints.TryGetValue(n, out v) ? v : 0; }
        public void SetTrigger(string n) { _triggers.Add(n); }

        public void SetLayerWeight(int layer, float w) { L(layer).weight = w; }
        public float GetLayerWeight(int layer) { return L(layer).weight; }

        public void Play(string state) { Play(state, -1, 0); }
        public void Play(string state, int layer) { Play(state, layer, 0); }
        public void Play(string state, int layer, float normalizedTime)
        {
            int li;
            if (layer < 0) layer = _stateLayer.TryGetValue(state, out li) ? li : 0;
            var l = L(layer);
            l.state = state;
            l.time = float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            var l = L(layer);
            return new AnimatorStateInfo { _name = l.state, _time = l.time, _length = Length(l.state) };
        }
        float Length(string state) { float v; return _lengths.TryGetValue(state ?? "", out v) ? v : 1; }

        // ---- IK, kept ----
        public void SetIKPosition(AvatarIKGoal g, Vector3 p) { _ikPos[g] = p; }
        public void SetIKRotation(AvatarIKGoal g, Quaternion r) { _ikRot[g] = r; }
        public void SetIKPositionWeight(AvatarIKGoal g, float w) { _ikPosW[g] = w; }
        public float GetIKPositionWeight(AvatarIKGoal g) { float v; return _ikPosW.TryGetValue(g, out v) ? v : 0; }
        public void SetIKRotationWeight(AvatarIKGoal g, float w) { _ikRotW[g] = w; }
        public float GetIKRotationWeight(AvatarIKGoal g) { float v; return _ikRotW.TryGetValue(g, out v) ? v : 0; }
        public void ApplyBuiltinRootMotion() { transform.position += deltaPosition; }

        void Tick(float dt)
        {
            deltaPosition = Vector3.zero;
            foreach (var pair in _layers.ToList())
            {
                var l = pair.Value;
                float before = l.time;
                l.time += dt * speed / Math.Max(0.0001f, Length(l.state));
                Vector3 v;
                if (_motion.TryGetValue(l.state, out v)) deltaPosition += transform.rotation * v * (dt * speed);
                foreach (var e in _events.Where(e => e.state == l.state && before < e.at && l.time >= e.at).ToList())
                    gameObject.SendMessage(e.function, SendMessageOptions.DontRequireReceiver);
                foreach (var t in _transitions)
                {
                    if (t.layer != pair.Key || (t.from != null ? t.from != l.state : t.to == l.state)) continue;
                    if (t.atEnd && l.time < 1) continue;
                    if (t.when != null && !t.when(this)) continue;
                    l.state = t.to; l.time = 0;
                    break;
                }
            }
        }

        // The animators' part of the frame: states advance, then OnAnimatorMove and OnAnimatorIK
        // go to the scripts on the Animator's object.
        internal static void UpdateAll(float dt)
        {
            AI.NavMeshAgent.UpdateAll(dt);
            foreach (var a in FindObjectsOfType<Animator>())
            {
                if (!a.enabled || a._destroyed) continue;
                a.Tick(a.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : dt);
                bool moved = false;
                foreach (var mb in a.GetComponents<MonoBehaviour>())
                    if (mb.isActiveAndEnabled)
                    {
                        moved |= EngineHost.Call(mb, "OnAnimatorMove", null);
                        EngineHost.Call(mb, "OnAnimatorIK", 0);
                    }
                // With no OnAnimatorMove on the object, root motion moves it by itself.
                if (a.applyRootMotion && !moved) a.ApplyBuiltinRootMotion();
            }
        }
    }
}
