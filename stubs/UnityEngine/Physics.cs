// Stand-in for the Unity engine's physics (UnityEngine, UnityEngine.AI), plain: a collider is
// the box of its bounds; rays and sphere casts test those boxes; the fixed step moves bodies by
// their velocity and sends trigger and collision messages from overlaps. No gravity and no
// collision response, but for a character controller's ground: SimpleMove applies gravity, as
// Unity documents, down to the first solid collider under it. NavMeshAgent walks straight to its
// destination. Not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    public enum QueryTriggerInteraction { UseGlobal, Ignore }
    [Flags] public enum CollisionFlags { None = 0, Below = 4 }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Abs(transform.lossyScale)); } }
        internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
        // The box of a local centre and size, turned with the transform.
        internal Bounds Box(Vector3 center, Vector3 size)
        {
            Vector3 s = Vector3.Scale(transform.lossyScale, size) * 0.5f;
            Quaternion r = transform.rotation;
            Vector3 e = Abs(r * new Vector3(s.x, 0, 0)) + Abs(r * new Vector3(0, s.y, 0)) + Abs(r * new Vector3(0, 0, s.z));
            return new Bounds(transform.TransformPoint(center), e * 2);
        }
        /// <summary>
        /// The nearest point is taken on the bounds box for every collider type. Unity returns the
        /// nearest point on the collider's own shape, so for a sphere or capsule this point can lie
        /// outside the collider.
        /// </summary>
        public Vector3 ClosestPoint(Vector3 p) { var b = bounds; return Vector3.Max(b.min, Vector3.Min(b.max, p)); }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds { get { return Box(center, size); } }
    }
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        // A sphere's box does not grow when it turns; it takes the largest scale, as Unity does.
        public override Bounds bounds
        {
            get { Vector3 s = Abs(transform.lossyScale); return new Bounds(transform.TransformPoint(center), Vector3.one * radius * 2 * Math.Max(s.x, Math.Max(s.y, s.z))); }
        }
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2;
        public override Bounds bounds { get { return Box(center, new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2)); } }
    }
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public override Bounds bounds { get { return Box(sharedMesh != null ? sharedMesh.bounds.center : Vector3.zero, sharedMesh != null ? sharedMesh.bounds.size : Vector3.one); } }
    }

    public class CharacterController : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2;
        public Vector3 center { get; set; }
        public float skinWidth { get; set; } = 0.08f;
        public Vector3 velocity { get; private set; }
        public bool isGrounded { get; private set; } = true;
        public CollisionFlags collisionFlags { get; private set; } = CollisionFlags.Below;
        public override Bounds bounds { get { return Box(center, new Vector3(radius * 2, height, radius * 2)); } }
        float _fall;
        // How far the foot is above the first solid collider under the controller (below zero when
        // that one reaches into it); infinite over nothing.
        float Gap() { RaycastHit h; return Physics.Below(this, out h) ? h.distance - bounds.extents.y : float.PositiveInfinity; }
        // Moves the transform by the motion. Grounded when the foot then touches the ground.
        public CollisionFlags Move(Vector3 motion)
        {
            if (!enabled) return CollisionFlags.None;
            // The motion is applied in full with no collision test, so the controller passes
            // through walls. Unity's Move stops or slides the controller at colliders in its way.
            transform.position += motion;
            velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
            isGrounded = Gap() <= 0.01f;
            collisionFlags = isGrounded ? CollisionFlags.Below : CollisionFlags.None;
            // Only a ground hit under the controller is reported, and only when the controller is
            // grounded. Unity sends OnControllerColliderHit for any collider the move touches,
            // walls included.
            if (isGrounded) Physics.ControllerHit(this, motion);
            return collisionFlags;
        }
        // Moves by speed times deltaTime, ignoring y; gravity is applied: off the ground the
        // controller falls, faster each frame, until its foot lands on the ground under it.
        public bool SimpleMove(Vector3 speed)
        {
            if (!enabled) return isGrounded;
            Vector3 m = new Vector3(speed.x, 0, speed.z) * Time.deltaTime;
            transform.position += m;
            float gap = Gap();
            _fall = gap <= 0 ? 0 : _fall + Physics.gravity.y * Time.deltaTime;
            float dy = Math.Max(_fall * Time.deltaTime, -Math.Max(gap, 0));
            transform.position += new Vector3(0, dy, 0);
            isGrounded = gap + dy <= 0.01f;
            if (isGrounded) _fall = 0;
            velocity = new Vector3(speed.x, Time.deltaTime > 0 ? dy / Time.deltaTime : 0, speed.z);
            collisionFlags = isGrounded ? CollisionFlags.Below : CollisionFlags.None;
            Physics.ControllerHit(this, m);
            return isGrounded;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public float mass { get; set; } = 1;
        public float drag { get; set; }
        public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
        public void AddForce(Vector3 f, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += f * Time.fixedDeltaTime / mass; break;
                case ForceMode.Acceleration: velocity += f * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += f / mass; break;
                default: velocity += f; break;
            }
        }
        /// <summary>
        /// The position is ignored, so no spin results. Unity also adds torque when the point is
        /// off the centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector3 f, Vector3 p) { AddForce(f); }
        public void AddForceAtPosition(Vector3 f, Vector3 p, ForceMode m) { AddForce(f, m); }
        /// <summary>
        /// The radius is ignored, and the full force is given as an impulse at any distance. Unity,
        /// in Force mode by default, weakens the force with distance and gives nothing beyond the
        /// radius.
        /// </summary>
        public void AddExplosionForce(float force, Vector3 pos, float radius) { AddForce((transform.position - pos).normalized * force, ForceMode.Impulse); }
    }

    public class ConstantForce : Behaviour
    {
        public Vector3 force { get; set; }
        public Vector3 relativeForce { get; set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Vector2 textureCoord { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
    }

    public class ContactPoint { public Vector3 point; public Collider thisCollider, otherCollider; }
    public class Collision
    {
        public Collider collider { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
        public Vector3 impulse { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }
    public class ControllerColliderHit
    {
        public CharacterController controller { get; internal set; }
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Vector3 moveDirection { get; internal set; }
        public float moveLength { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        public static bool queriesHitTriggers { get; set; } = true;
        public const int DefaultRaycastLayers = ~(1 << 2);
        static readonly HashSet<long> _touching = new HashSet<long>();
        static readonly Dictionary<long, Collider[]> _pairs = new Dictionary<long, Collider[]>();

        static IEnumerable<Collider> Live()
        {
            return GameObject._all.Where(g => !g._destroyed && !g.isAsset && g.activeInHierarchy)
                .SelectMany(g => g._components.OfType<Collider>()).Where(c => c.enabled && !c._destroyed);
        }

        internal static bool Hit(Collider c, Ray ray, float max, out RaycastHit hit)
        {
            float d;
            hit = new RaycastHit();
            Bounds b = c.bounds;
            // A ray that starts inside a collider does not hit it, as in Unity.
            Vector3 o = ray.origin, lo = b.min, hi = b.max;
            if (o.x > lo.x && o.x < hi.x && o.y > lo.y && o.y < hi.y && o.z > lo.z && o.z < hi.z) return false;
            if (!b.IntersectRay(ray, out d) || d > max) return false;
            Vector3 p = ray.GetPoint(d), n = Vector3.zero, rel = p - b.center;
            int axis = 0; float best = -1;
            for (int i = 0; i < 3; i++)
            {
                float f = b.extents[i] > 0 ? Math.Abs(rel[i]) / b.extents[i] : 0;
                if (f > best) { best = f; axis = i; }
            }
            n[axis] = Math.Sign(rel[axis]);
            // A hit on any collider gets a coordinate from where the point lies across the box in
            // x and z. Unity gives Vector2.zero unless a MeshCollider is hit.
            Vector3 uv = new Vector3(b.size.x > 0 ? (p.x - b.min.x) / b.size.x : 0, b.size.z > 0 ? (p.z - b.min.z) / b.size.z : 0);
            hit = new RaycastHit { collider = c, point = p, normal = n, distance = d, textureCoord = uv };
            return true;
        }

        static bool Counts(Collider c, int mask, QueryTriggerInteraction q)
        {
            if ((mask & (1 << c.gameObject.layer)) == 0) return false;
            if (c.isTrigger && (q == QueryTriggerInteraction.Ignore || (q == QueryTriggerInteraction.UseGlobal && !queriesHitTriggers))) return false;
            return true;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var list = new List<RaycastHit>();
            foreach (var c in Live())
            {
                RaycastHit h;
                if (Counts(c, layerMask, q) && Hit(c, ray, maxDistance, out h)) list.Add(h);
            }
            return list.OrderBy(h => h.distance).ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var all = RaycastAll(ray, maxDistance, layerMask, q);
            hit = all.Length > 0 ? all[0] : new RaycastHit();
            return all.Length > 0;
        }

        // A sphere cast is a ray against boxes grown by the radius.
        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var list = new List<RaycastHit>();
            foreach (var c in Live())
            {
                if (!Counts(c, layerMask, QueryTriggerInteraction.UseGlobal)) continue;
                Bounds b = c.bounds;
                b.extents += Vector3.one * radius;
                float d;
                // The normal is always the reversed ray direction, and the point lies on the grown
                // box, not on the collider. Unity reports the surface normal and the point of
                // contact.
                if (b.IntersectRay(ray, out d) && d <= maxDistance)
                    list.Add(new RaycastHit { collider = c, point = ray.GetPoint(d), distance = d, normal = -ray.direction });
            }
            return list.OrderBy(h => h.distance).ToArray();
        }

        // The first solid collider straight under a controller's centre, not one of its own parts.
        internal static bool Below(CharacterController cc, out RaycastHit hit)
        {
            foreach (var h in RaycastAll(new Ray(cc.bounds.center, Vector3.down)))
                if (h.collider != cc && !h.collider.isTrigger && !h.collider.transform.IsChildOf(cc.transform)) { hit = h; return true; }
            hit = new RaycastHit();
            return false;
        }

        internal static void ControllerHit(CharacterController cc, Vector3 motion)
        {
            Bounds b = cc.bounds;
            var ray = new Ray(b.center, Vector3.down);
            foreach (var h in RaycastAll(ray, b.extents.y + cc.skinWidth + 0.01f))
                if (h.collider != cc && !h.collider.isTrigger && !h.collider.transform.IsChildOf(cc.transform))
                {
                    cc.SendMessage("OnControllerColliderHit", new ControllerColliderHit
                    {
                        controller = cc, collider = h.collider, point = h.point, normal = h.normal,
                        moveDirection = motion.normalized, moveLength = motion.magnitude
                    }, SendMessageOptions.DontRequireReceiver);
                    return;
                }
        }

        internal static void Removed(Component c)
        {
            var col = c as Collider;
            if (col == null) return;
            foreach (var k in _pairs.Where(p => p.Value[0] == col || p.Value[1] == col).Select(p => p.Key).ToList()) { _pairs.Remove(k); _touching.Remove(k); }
        }

        static bool Moves(Collider c) { return c.attachedRigidbody != null || c is CharacterController; }
        static bool Dynamic(Collider c) { var rb = c.attachedRigidbody; return rb != null && !rb.isKinematic; }

        // The fixed step: bodies move by their velocity and constant force; overlaps of boxes
        // send OnTriggerEnter/Stay/Exit (a trigger on either side) and OnCollisionEnter.
        internal static void Simulate(float dt)
        {
            foreach (var go in GameObject._all.ToList())
            {
                if (go._destroyed || go.isAsset || !go.activeInHierarchy) continue;
                var rb = go.GetComponent<Rigidbody>();
                if (rb == null || rb.isKinematic) continue;
                var cf = go.GetComponent<ConstantForce>();
                if (cf != null && cf.enabled) rb.velocity += (cf.force + go.transform.TransformDirection(cf.relativeForce)) * dt / rb.mass;
                if (rb.drag > 0) rb.velocity *= Math.Max(0, 1 - rb.drag * dt);
                go.transform.position += rb.velocity * dt;
            }
            var cols = Live().ToArray();
            var boxes = cols.Select(c => c.bounds).ToArray();
            var roots = cols.Select(c => c.transform.root).ToArray();
            var moves = cols.Select(Moves).ToArray();
            var now = new HashSet<long>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (!moves[i] && !moves[j]) continue;
                    if (ReferenceEquals(roots[i], roots[j])) continue;
                    if (!boxes[i].Intersects(boxes[j])) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    // A pair whose trigger state changes (isTrigger set while touching) begins a
                    // new contact: the trigger one exits, the solid one enters.
                    long key = (Math.Min(a._id, b._id) * 1000000007L + Math.Max(a._id, b._id)) * 2 + (trigger ? 1 : 0);
                    now.Add(key);
                    _pairs[key] = new[] { a, b };
                    // Solid pairs only ever get OnCollisionEnter. OnCollisionStay and
                    // OnCollisionExit, which Unity sends, are never sent here.
                    if (!_touching.Contains(key))
                    {
                        if (trigger) { Send(a, "OnTriggerEnter", b); Send(b, "OnTriggerEnter", a); }
                        // As in Unity's collision matrix, a collision needs a body that is not
                        // kinematic on one side.
                        else if (!(a is CharacterController) && !(b is CharacterController) && (Dynamic(a) || Dynamic(b)))
                        {
                            Vector3 rv = (a.attachedRigidbody != null ? a.attachedRigidbody.velocity : Vector3.zero) - (b.attachedRigidbody != null ? b.attachedRigidbody.velocity : Vector3.zero);
                            // The impulse is set to the relative velocity itself, not to the
                            // impulse applied to the contact pair as Unity reports it.
                            Send(a, "OnCollisionEnter", new Collision { collider = b, relativeVelocity = rv, impulse = rv, contacts = new[] { new ContactPoint { point = a.ClosestPoint(b.bounds.center), thisCollider = a, otherCollider = b } } });
                            Send(b, "OnCollisionEnter", new Collision { collider = a, relativeVelocity = -rv, impulse = rv, contacts = new[] { new ContactPoint { point = b.ClosestPoint(a.bounds.center), thisCollider = b, otherCollider = a } } });
                        }
                    }
                    else if (trigger) { Send(a, "OnTriggerStay", b); Send(b, "OnTriggerStay", a); }
                }
            foreach (var key in _touching.Where(k => !now.Contains(k)).ToList())
            {
                Collider[] p;
                if (_pairs.TryGetValue(key, out p) && (key & 1) == 1 && !p[0]._destroyed && !p[1]._destroyed)
                { Send(p[0], "OnTriggerExit", p[1]); Send(p[1], "OnTriggerExit", p[0]); }
                _pairs.Remove(key);
            }
            _touching.Clear();
            _touching.UnionWith(now);
        }

        // The message goes to the collider's object and, when a body above it holds the
        // collider, to the body's object too.
        static void Send(Collider c, string msg, object arg)
        {
            if (c._destroyed || !c.gameObject.activeInHierarchy) return;
            c.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
            var rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != c.gameObject) rb.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        Vector3 _destination;
        bool _hasPath;
        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public bool isStopped { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 nextPosition { get; set; }
        public Vector3 destination { set { SetDestination(value); } }
        public bool SetDestination(Vector3 d)
        {
            if (!_hasPath) nextPosition = transform.position;
            _destination = d; _hasPath = true;
            // This is always true, for any point. Unity's SetDestination returns false when no
            // path can be requested, for example when the agent is not on a NavMesh.
            return true;
        }
        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }

        // Walks straight toward the destination on the ground plane; Update sends nothing here,
        // the animator's frame moves it.
        internal void Tick(float dt)
        {
            if (!_hasPath || isStopped) { velocity = Vector3.zero; return; }
            Vector3 to = Flat(_destination) - Flat(nextPosition);
            if (to.magnitude <= Math.Max(stoppingDistance, 0.01f)) { velocity = Vector3.zero; return; }
            Vector3 step = to.normalized * Math.Min(speed * dt, to.magnitude - Math.Min(stoppingDistance, to.magnitude));
            velocity = dt > 0 ? step / dt : Vector3.zero;
            nextPosition += step;
            // Only x and z are set and the height stays as it was, while Unity's agent follows the
            // NavMesh surface up and down.
            if (updatePosition) transform.position = new Vector3(nextPosition.x, transform.position.y, nextPosition.z);
            if (updateRotation && step.sqrMagnitude > 0) transform.rotation = Quaternion.LookRotation(step);
        }
        internal static void UpdateAll(float dt)
        {
            foreach (var a in Object.FindObjectsOfType<NavMeshAgent>()) if (a.enabled) a.Tick(dt);
        }
    }
}
