// Stand-in for the Unity engine's Transform and RectTransform (UnityEngine): the hierarchy with
// local and world position, rotation and scale. Written from the scripts' calls; not Unity.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        internal Vector3 _localPosition;
        internal Quaternion _localRotation = Quaternion.identity;
        internal Vector3 _localScale = Vector3.one;

        public Transform parent { get { return _parent; } }
        public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }
        public int childCount { get { return _children.Count; } }
        public Transform GetChild(int i) { return _children[i]; }
        public IEnumerator GetEnumerator() { return new List<Transform>(_children).GetEnumerator(); }
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t._parent) if (t == p) return true; return false; }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p != null && p.IsChildOf(this)) return; // as in Unity: never under itself or its own child
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            var before = EngineHost.ActiveBehaviours(gameObject);
            if (_parent != null) _parent._children.Remove(this);
            _parent = p;
            if (p != null) { p._children.Add(this); gameObject._scene = p.root.gameObject._scene; }
            else gameObject._scene = SceneManagement.SceneManager.TargetScene;
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                _localScale = new Vector3(ws.x / NonZero(ps.x), ws.y / NonZero(ps.y), ws.z / NonZero(ps.z));
            }
            EngineHost.ActivationChanged(gameObject, before);
        }
        static float NonZero(float f) { return f == 0 ? 1 : f; }
        public Transform Find(string n)
        {
            var parts = n.Split(new[] { '/' }, 2);
            foreach (var c in _children)
                if (c.name == parts[0]) { if (parts.Length == 1) return c; var r = c.Find(parts[1]); if (r != null) return r; }
            return null;
        }
        public Transform FindChild(string n) { return Find(n); }

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        public Quaternion localRotation { get { return _localRotation; } set { _localRotation = Quaternion.Normalize(value); } }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
        /// <summary>
        /// This is read only here. Unity's localEulerAngles, eulerAngles, forward and right can
        /// also be set.
        /// </summary>
        public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } }
        public Vector3 lossyScale { get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); } }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = Quaternion.Normalize(_parent == null ? value : Quaternion.Inverse(_parent.rotation) * value); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(v.x / NonZero(s.x), v.y / NonZero(s.y), v.z / NonZero(s.z));
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public void Translate(Vector3 d) { Translate(d, Space.Self); }
        public void Translate(Vector3 d, Space space) { position += space == Space.Self ? TransformDirection(d) : d; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 euler) { Rotate(euler, Space.Self); }
        public void Rotate(Vector3 euler, Space space)
        {
            Quaternion q = Quaternion.Euler(euler);
            if (space == Space.Self) localRotation = _localRotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    // UI layout kept as values: anchors, anchored position and size.
    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);
        /// <summary>
        /// The anchored position is just the local x and y, whatever the anchors. Unity measures it
        /// from the anchor reference point to the pivot, and sizeDelta here changes nothing.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
