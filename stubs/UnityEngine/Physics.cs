// Stand-in for Unity's 3D physics (Unity 4.6), plain: Rigidbody integration with gravity, drag
// and forces; colliders as world axis-aligned boxes; solid overlaps pushed apart by mass;
// trigger and collision messages to both sides; Raycast and OverlapSphere; a HingeJoint that
// holds its body at the connected anchor; LayerMask with the project's layer names.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine {

    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    [Flags]
    public enum RigidbodyConstraints {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public struct LayerMask {
        // The project's layers (its tag manager): Unity's built-in ones and the game's own.
        static readonly string[] s_Names = {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "", "", "", "Player", "IgnorePlayer", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
        int m_Mask;
        public int value { get { return m_Mask; } set { m_Mask = value; } }
        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }
        public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? s_Names[layer] : ""; }
        public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(s_Names, layerName); }
        public static int GetMask(params string[] layerNames) {
            int mask = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }

    public class PhysicMaterial : Object {
        public float dynamicFriction = 0.6f;
        public PhysicMaterial() { }
        public PhysicMaterial(string name) { this.name = name; }
    }

    public class Rigidbody : Component {
        public float mass = 1f, drag, angularDrag = 0.05f;
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true, isKinematic;
        public RigidbodyConstraints constraints;
        /// <summary>
        /// Stays at zero, the transform's origin, unless it is set. Unity computes the default
        /// centre of mass from the attached colliders, so worldCenterOfMass, and the explosion
        /// direction built from it, can differ from Unity's when the colliders are off-centre.
        /// </summary>
        public Vector3 centerOfMass;
        internal Vector3 m_Force, m_Acceleration, m_Impulse;

        public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
        public void AddForce(Vector3 force, ForceMode mode) {
            if (isKinematic) return;
            switch (mode) {
                case ForceMode.Force: m_Force += force; break;
                case ForceMode.Acceleration: m_Acceleration += force; break;
                case ForceMode.Impulse: m_Impulse += force / mass; break;
                case ForceMode.VelocityChange: m_Impulse += force; break;
            }
        }
        public void AddRelativeForce(Vector3 force) { AddForce(transform.TransformDirection(force)); }
        public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }
        /// <summary>
        /// Both AddTorque overloads do nothing in this stub, and Step never integrates
        /// angularVelocity or angularDrag, so physics never turns a body. In Unity, torque changes
        /// angularVelocity and rotates the body.
        /// </summary>
        public void AddTorque(Vector3 torque) { }
        public void AddTorque(Vector3 torque, ForceMode mode) { }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) {
            AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f, ForceMode.Force);
        }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) {
            AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier, ForceMode.Force);
        }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode) {
            Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
            Vector3 d = worldCenterOfMass - from;
            float dist = d.magnitude;
            if (explosionRadius > 0f && dist > explosionRadius) return;
            float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            Vector3 dir = dist > 1e-5f ? d / dist : Vector3.up;
            AddForce(dir * explosionForce * falloff, mode);
        }
        public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
    }

    public class Collider : Component {
        internal bool m_Enabled = true;
        public bool isTrigger;
        public PhysicMaterial sharedMaterial;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        /// <summary>
        /// Returns the shared material itself. Unity's Collider.material makes and returns a copy
        /// unique to this collider on first access, so editing the material through this property
        /// here also changes every other collider that uses it.
        /// </summary>
        public PhysicMaterial material { get { return sharedMaterial; } set { sharedMaterial = value; } }
        public Rigidbody attachedRigidbody {
            get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
        }
        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }
        /// <summary>
        /// Only the collider's centre goes through the rotation; the size is merely scaled per
        /// axis, so a rotated collider keeps an unrotated box. Unity's bounds enclose the rotated
        /// shape: a 1x1x1 box turned 45 degrees about y spans about 1.41 along x and z in Unity,
        /// but only 1 here.
        /// </summary>
        public Bounds bounds {
            get {
                Vector3 s = transform.lossyScale, l = LocalSize;
                return new Bounds(transform.TransformPoint(LocalCenter), new Vector3(Mathf.Abs(s.x * l.x), Mathf.Abs(s.y * l.y), Mathf.Abs(s.z * l.z)));
            }
        }
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Physics.Cast(this, ray, maxDistance, out hitInfo); }
    }
    public class BoxCollider : Collider {
        public Vector3 center, size = Vector3.one;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return size; } }
    }
    public class SphereCollider : Collider {
        public Vector3 center; public float radius = 0.5f;
        internal override Vector3 LocalCenter { get { return center; } }
        /// <summary>
        /// In this stub, spheres and capsules are plain boxes for contacts, triggers, raycasts and
        /// overlaps. A sphere of radius 0.5 fills a unit cube, so a ray that clips a corner of that
        /// cube hits here but would miss the sphere in Unity. A non-uniform scale also stretches
        /// the box per axis, whereas Unity scales the radius by the largest scale component.
        /// </summary>
        internal override Vector3 LocalSize { get { return Vector3.one * radius * 2f; } }
    }
    public class CapsuleCollider : Collider {
        public Vector3 center; public float radius = 0.5f, height = 2f; public int direction = 1;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize {
            get { Vector3 s = Vector3.one * radius * 2f; s[direction] = Mathf.Max(height, radius * 2f); return s; }
        }
    }

    public struct ContactPoint {
        public Vector3 point, normal;
        public Collider thisCollider, otherCollider;
    }
    public class Collision {
        public Collider collider;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts;
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }
    public struct RaycastHit {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
    }

    public class Joint : Component {
        public Rigidbody connectedBody;
        public Vector3 anchor, connectedAnchor, axis = Vector3.right;
        public bool autoConfigureConnectedAnchor = true;
        public float breakForce = float.PositiveInfinity;
        internal bool m_Configured;
    }
    public class HingeJoint : Joint {
    }

    public static class Physics {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        public static int solverIterationCount = 6;
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = -1;

        sealed class PairComparer : IEqualityComparer<(Collider, Collider)> {
            public bool Equals((Collider, Collider) a, (Collider, Collider) b) { return ReferenceEquals(a.Item1, b.Item1) && ReferenceEquals(a.Item2, b.Item2); }
            public int GetHashCode((Collider, Collider) p) { return RuntimeHelpers.GetHashCode(p.Item1) * 31 + RuntimeHelpers.GetHashCode(p.Item2); }
        }
        static HashSet<(Collider, Collider)> s_Triggers = new HashSet<(Collider, Collider)>(new PairComparer());
        static HashSet<(Collider, Collider)> s_Collisions = new HashSet<(Collider, Collider)>(new PairComparer());

        internal static void Reset() {
            gravity = new Vector3(0f, -9.81f, 0f);
            s_Triggers.Clear(); s_Collisions.Clear();
        }

        static List<T> Live<T>() where T : Component {
            List<T> list = new List<T>();
            foreach (GameObject go in Engine.Objects)
                if (go.activeInHierarchy && !go.m_Destroyed)
                    foreach (Component c in go.m_Components)
                        if (c is T && !c.m_Destroyed && (!(c is Collider) || ((Collider)(object)c).m_Enabled)) list.Add((T)c);
            return list;
        }

        internal static void Step(float dt) {
            foreach (Rigidbody rb in Live<Rigidbody>()) {
                if (rb.isKinematic) { rb.m_Force = rb.m_Acceleration = rb.m_Impulse = Vector3.zero; continue; }
                Vector3 v = rb.velocity + rb.m_Impulse + (rb.m_Force / rb.mass + rb.m_Acceleration) * dt;
                if (rb.useGravity) v += gravity * dt;
                v *= Mathf.Clamp01(1f - rb.drag * dt);
                rb.m_Force = rb.m_Acceleration = rb.m_Impulse = Vector3.zero;
                rb.velocity = Freeze(rb, v);
                rb.transform.position += rb.velocity * dt;
            }
            List<Collider> colliders = Live<Collider>();
            // Contacts are solved together: each pass first parts moving bodies, then pushes them
            // out of static colliders, so a body between a static collider and a lighter body
            // ends up out of the static one.
            for (int it = 0; it < Mathf.Max(1, solverIterationCount); it++) {
                bool moved = false;
                foreach (bool bothMoving in new bool[] { true, false })
                    for (int i = 0; i < colliders.Count; i++)
                        for (int k = i + 1; k < colliders.Count; k++)
                            moved |= Contact(colliders[i], colliders[k], bothMoving);
                if (!moved) break;
            }
            foreach (HingeJoint j in Live<HingeJoint>()) Hold(j);

            HashSet<(Collider, Collider)> triggers = new HashSet<(Collider, Collider)>(new PairComparer());
            HashSet<(Collider, Collider)> collisions = new HashSet<(Collider, Collider)>(new PairComparer());
            for (int i = 0; i < colliders.Count; i++)
                for (int k = i + 1; k < colliders.Count; k++) {
                    Collider c = colliders[i], o = colliders[k];
                    Rigidbody rc = c.attachedRigidbody, ro = o.attachedRigidbody;
                    if ((rc == null && ro == null) || (rc != null && ReferenceEquals(rc, ro))) continue;
                    if (c.isTrigger || o.isTrigger) {
                        if (Overlap(c.bounds, o.bounds, 0f)) triggers.Add((c, o));
                    }
                    else if (((rc != null && !rc.isKinematic) || (ro != null && !ro.isKinematic)) && Overlap(c.bounds, o.bounds, 0.02f))
                        collisions.Add((c, o));
                }
            foreach ((Collider, Collider) p in triggers) {
                string msg = s_Triggers.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter";
                SendBoth(p, msg, p.Item2, p.Item1);
            }
            foreach ((Collider, Collider) p in s_Triggers)
                if (!triggers.Contains(p) && p.Item1 && p.Item2) SendBoth(p, "OnTriggerExit", p.Item2, p.Item1);
            foreach ((Collider, Collider) p in collisions) {
                string msg = s_Collisions.Contains(p) ? "OnCollisionStay" : "OnCollisionEnter";
                SendBoth(p, msg, MakeCollision(p.Item1, p.Item2), MakeCollision(p.Item2, p.Item1));
            }
            foreach ((Collider, Collider) p in s_Collisions)
                if (!collisions.Contains(p) && p.Item1 && p.Item2) SendBoth(p, "OnCollisionExit", MakeCollision(p.Item1, p.Item2), MakeCollision(p.Item2, p.Item1));
            s_Triggers = triggers;
            s_Collisions = collisions;
        }

        static Rigidbody Moving(Collider c) {
            Rigidbody rb = c.attachedRigidbody;
            return rb != null && !rb.isKinematic ? rb : null;
        }

        // Pushes two overlapping solid colliders apart along the shallowest axis. Between two
        // moving bodies the correction, the stopped velocity and the friction are shared by mass
        // (the heavier moves less); a static or kinematic collider, or a frozen axis, takes none.
        static bool Contact(Collider c, Collider o, bool bothMoving) {
            if (c.isTrigger || o.isTrigger || ReferenceEquals(c.attachedRigidbody, o.attachedRigidbody)) return false;
            Rigidbody ra = Moving(c), rb = Moving(o);
            if (ra == null) { if (rb == null) return false; Collider t = c; c = o; o = t; ra = rb; rb = null; }
            if (bothMoving != (rb != null)) return false;
            Bounds a = c.bounds, b = o.bounds;
            Vector3 push = Vector3.zero; float best = float.MaxValue; int axis = 0;
            for (int i = 0; i < 3; i++) {
                float up = b.max[i] - a.min[i], down = a.max[i] - b.min[i];
                if (up <= 0f || down <= 0f) return false;
                if (up < best) { best = up; push = Vector3.zero; push[i] = up; axis = i; }
                if (down < best) { best = down; push = Vector3.zero; push[i] = -down; axis = i; }
            }
            bool frozenA = ((int)ra.constraints & (2 << axis)) != 0, frozenB = rb == null || ((int)rb.constraints & (2 << axis)) != 0;
            if (frozenA && frozenB) return false;
            float share = frozenA ? 0f : frozenB ? 1f : rb.mass / (ra.mass + rb.mass);
            ra.transform.position += push * share;
            if (rb != null) rb.transform.position -= push * (1f - share);
            Vector3 n = push.normalized, vo = rb != null ? rb.velocity : Vector3.zero;
            float into = Vector3.Dot(ra.velocity - vo, n);
            if (into >= 0f) return true;
            Vector3 tangent = ra.velocity - vo - n * into;
            // Only dynamic friction, averaged over the two colliders, is applied, and there is no
            // restitution, so nothing bounces. Unity's physic material also has static friction,
            // bounciness and selectable combine modes.
            float friction = (Friction(c) + Friction(o)) * 0.5f * -into;
            Vector3 change = n * into + (tangent.magnitude <= friction ? tangent : tangent.normalized * friction);
            ra.velocity -= change * share;
            if (rb != null) rb.velocity += change * (1f - share);
            return true;
        }

        static float Friction(Collider c) { return c.sharedMaterial != null ? c.sharedMaterial.dynamicFriction : 0.6f; }

        static Vector3 Freeze(Rigidbody rb, Vector3 v) {
            int c = (int)rb.constraints;
            if ((c & 2) != 0) v.x = 0f;
            if ((c & 4) != 0) v.y = 0f;
            if ((c & 8) != 0) v.z = 0f;
            return v;
        }

        /// <summary>
        /// Hold only moves the body so that its anchor meets the connected anchor, then gives it
        /// the connected body's velocity, or zero when there is none. The body therefore cannot
        /// swing about axis as it would on a Unity hinge. Hold never reads axis or breakForce, so
        /// this joint never breaks.
        /// </summary>
        static void Hold(HingeJoint j) {
            Rigidbody body = j.GetComponent<Rigidbody>();
            if (body == null) return;
            Transform other = j.connectedBody != null ? j.connectedBody.transform : null;
            if (!j.m_Configured) {
                j.m_Configured = true;
                if (j.autoConfigureConnectedAnchor) {
                    Vector3 world = j.transform.TransformPoint(j.anchor);
                    j.connectedAnchor = other != null ? other.InverseTransformPoint(world) : world;
                }
            }
            Vector3 target = other != null ? other.TransformPoint(j.connectedAnchor) : j.connectedAnchor;
            j.transform.position += target - j.transform.TransformPoint(j.anchor);
            body.velocity = j.connectedBody != null ? j.connectedBody.velocity : Vector3.zero;
        }

        internal static Vector3 Closest(Bounds b, Vector3 p) {
            return new Vector3(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y), Mathf.Clamp(p.z, b.min.z, b.max.z));
        }
        static bool Overlap(Bounds a, Bounds b, float slack) {
            for (int i = 0; i < 3; i++)
                if (a.min[i] > b.max[i] + slack || b.min[i] > a.max[i] + slack || (slack == 0f && (a.min[i] == b.max[i] || b.min[i] == a.max[i]))) return false;
            return true;
        }

        static Collision MakeCollision(Collider self, Collider other) {
            Rigidbody rs = self.attachedRigidbody, ro = other.attachedRigidbody;
            Vector3 rel = (rs != null ? rs.velocity : Vector3.zero) - (ro != null ? ro.velocity : Vector3.zero);
            Bounds a = self.bounds, b = other.bounds;
            Vector3 point = Closest(b, a.center);
            Vector3 n = a.center - point;
            // Reports a single contact point: the point of the other collider's box closest to
            // this box's centre, with a normal pointing back toward that centre. Unity reports the
            // actual contact points between the two shapes, often several of them.
            ContactPoint cp = new ContactPoint { point = point, normal = n.sqrMagnitude > 1e-8f ? n.normalized : Vector3.up, thisCollider = self, otherCollider = other };
            return new Collision { collider = other, relativeVelocity = rel, contacts = new ContactPoint[] { cp } };
        }

        static void SendBoth((Collider, Collider) p, string msg, object toFirst, object toSecond) {
            Deliver(p.Item1, msg, toFirst);
            Deliver(p.Item2, msg, toSecond);
        }
        static void Deliver(Collider c, string msg, object arg) {
            if (!c) return;
            Engine.Send(c.gameObject, msg, arg);
            Rigidbody rb = c.attachedRigidbody;
            if (rb != null && !ReferenceEquals(rb.gameObject, c.gameObject)) Engine.Send(rb.gameObject, msg, arg);
        }

        internal static bool Cast(Collider c, Ray ray, float maxDistance, out RaycastHit hit) {
            hit = new RaycastHit();
            Bounds b = c.bounds;
            if (b.Contains(ray.origin)) return false;
            float tmin = 0f, tmax = maxDistance; int axis = -1; float sign = 0f;
            for (int i = 0; i < 3; i++) {
                float o = ray.origin[i], d = ray.direction[i];
                if (Mathf.Abs(d) < 1e-8f) { if (o < b.min[i] || o > b.max[i]) return false; continue; }
                float t1 = (b.min[i] - o) / d, t2 = (b.max[i] - o) / d;
                float s = -1f;
                if (t1 > t2) { float tt = t1; t1 = t2; t2 = tt; s = 1f; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (axis < 0) return false;
            Vector3 n = Vector3.zero; n[axis] = sign;
            hit = new RaycastHit { point = ray.GetPoint(tmin), normal = n, distance = tmin, collider = c };
            return true;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
            Ray ray = new Ray(origin, direction);
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Live<Collider>()) {
                RaycastHit h;
                if (((1 << c.gameObject.layer) & layerMask) == 0 || !Cast(c, ray, maxDistance, out h)) continue;
                if (!found || h.distance < hitInfo.distance) { hitInfo = h; found = true; }
            }
            return found;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Raycast(origin, direction, out h, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { RaycastHit h; return Raycast(origin, direction, out h, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { RaycastHit h; return Raycast(origin, direction, out h, maxDistance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray) { return Raycast(ray.origin, ray.direction); }
        public static bool Raycast(Ray ray, float maxDistance) { return Raycast(ray.origin, ray.direction, maxDistance); }
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) { return Raycast(ray.origin, ray.direction, maxDistance, layerMask); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask); }

        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers); }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) {
            return Live<Collider>().FindAll(c => ((1 << c.gameObject.layer) & layerMask) != 0
                && (Closest(c.bounds, position) - position).sqrMagnitude <= radius * radius).ToArray();
        }
    }
}
