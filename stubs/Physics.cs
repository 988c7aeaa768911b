// Stand-in for the Unity engine's physics, plainly: forces and gravity move bodies, overlapping
// colliders send trigger messages and rays find colliders. No buoyancy or collision response: a body
// with gravity stops at the sea's level, y 0, as the scene's water holds the ships up there.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass = 1;
        public float drag;
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        Vector3 force;

        public void AddRelativeForce(Vector3 relativeForce) { force += transform.rotation * relativeForce; }

        internal void Step(float dt)
        {
            if (!isKinematic)
            {
                // Gravity is fixed here at 9.81 downwards. Unity's default is the same, but Unity
                // lets Physics.gravity change it, and this stub has no such setting.
                Vector3 gravity = useGravity ? new Vector3(0, -9.81f, 0) : Vector3.zero;
                velocity = (velocity + (force / mass + gravity) * dt) * Mathf.Clamp01(1 - drag * dt);
                Vector3 position = transform.position + velocity * dt;
                if (useGravity && position.y < 0) { position.y = 0; velocity.y = 0; }
                transform.position = position;
            }
            force = Vector3.zero;
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        internal Vector3 worldCenter { get { return transform.TransformPoint(center); } }

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.rigidbody) return t.rigidbody;
                return null;
            }
        }

        /// <summary>The distance along a unit ray where it enters this collider, or -1.</summary>
        internal abstract float Enter(Vector3 origin, Vector3 direction);
        internal abstract bool Contains(Vector3 point);
        internal abstract float Extent(Vector3 axis);
        internal abstract Vector3[] Axes();
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        Vector3 half { get { return transform.Size(size) / 2; } }

        internal override Vector3[] Axes() { return new[] { transform.right, transform.up, transform.forward }; }
        internal override float Extent(Vector3 axis)
        {
            Vector3[] a = Axes(); Vector3 h = half;
            return Math.Abs(Vector3.Dot(axis, a[0])) * h.x + Math.Abs(Vector3.Dot(axis, a[1])) * h.y + Math.Abs(Vector3.Dot(axis, a[2])) * h.z;
        }

        Vector3 Local(Vector3 p) { return Quaternion.Inverse(transform.rotation) * (p - worldCenter); }

        internal override bool Contains(Vector3 point)
        {
            Vector3 l = Local(point), h = half;
            return Math.Abs(l.x) <= h.x && Math.Abs(l.y) <= h.y && Math.Abs(l.z) <= h.z;
        }

        internal override float Enter(Vector3 origin, Vector3 direction)
        {
            Vector3 o = Local(origin), d = Quaternion.Inverse(transform.rotation) * direction, h = half;
            float near = float.MinValue, far = float.MaxValue;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { h.x, h.y, h.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-7f) { if (Math.Abs(os[i]) > hs[i]) return -1; continue; }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && near >= 0 ? near : -1;
        }
    }

    public sealed class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal float worldRadius { get { var s = transform.Size(Vector3.one); return radius * Math.Max(s.x, Math.Max(s.y, s.z)); } }

        internal override Vector3[] Axes() { return new Vector3[0]; }
        internal override float Extent(Vector3 axis) { return worldRadius; }
        internal override bool Contains(Vector3 point) { return Vector3.Distance(point, worldCenter) <= worldRadius; }

        internal override float Enter(Vector3 origin, Vector3 direction)
        {
            Vector3 m = origin - worldCenter;
            float b = Vector3.Dot(m, direction), c = Vector3.Dot(m, m) - worldRadius * worldRadius;
            float disc = b * b - c;
            if (c <= 0 || b > 0 || disc < 0) return -1;
            return -b - (float)Math.Sqrt(disc);
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

        internal static void Clear() { touching.Clear(); }

        static List<Collider> Colliders()
        {
            var all = new List<Collider>();
            foreach (var g in Engine.scene)
                foreach (var c in g.components)
                    if (c is Collider && ((Collider)c).enabled && !g.destroyed) all.Add((Collider)c);
            return all;
        }

        /// <summary>The nearest collider that the ray enters within distance, not one it starts inside.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            direction = direction.normalized;
            float best = distance;
            foreach (var c in Colliders())
            {
                if (c.Contains(origin)) continue;
                float t = c.Enter(origin, direction);
                if (t >= 0 && t <= best) { best = t; hitInfo = new RaycastHit { collider = c, point = origin + direction * t, distance = t }; }
            }
            return hitInfo.collider != null;
        }

        /// <summary>Separating-axis test over both shapes' axes, their cross products and the line between centres.</summary>
        static bool Overlap(Collider a, Collider b)
        {
            // For a box and a sphere these axes can miss the gap beside the box's edges and
            // corners. So the stub may report an overlap there, where Unity tests the exact shapes
            // and sends no trigger message.
            var axes = new List<Vector3>(a.Axes());
            axes.AddRange(b.Axes());
            foreach (var x in a.Axes()) foreach (var y in b.Axes()) axes.Add(Vector3.Cross(x, y));
            Vector3 d = b.worldCenter - a.worldCenter;
            axes.Add(d);
            foreach (var axis in axes)
            {
                Vector3 n = axis.normalized;
                if (n.magnitude < 0.5f) continue;
                if (Math.Abs(Vector3.Dot(d, n)) > a.Extent(n) + b.Extent(n)) return false;
            }
            return true;
        }

        /// <summary>One fixed step: moves the bodies, then sends OnTriggerEnter and OnTriggerExit.</summary>
        internal static void Step(float dt)
        {
            foreach (var g in Engine.scene.ToArray())
                if (g.rigidbody) g.rigidbody.Step(dt);
            var all = Colliders();
            var now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
            {
                Rigidbody ri = all[i].attachedRigidbody;
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody rj = b.attachedRigidbody;
                    if (!(a.isTrigger || b.isTrigger) || (ri == null && rj == null) || ri == rj || !Overlap(a, b)) continue;
                    var pair = new KeyValuePair<Collider, Collider>(a, b);
                    now.Add(pair);
                    if (touching.Add(pair)) { Send(a, "OnTriggerEnter", b); Send(b, "OnTriggerEnter", a); }
                }
            }
            foreach (var pair in new List<KeyValuePair<Collider, Collider>>(touching))
            {
                if (now.Contains(pair)) continue;
                touching.Remove(pair);
                if (pair.Key.enabled && pair.Value.enabled && pair.Key && pair.Value)
                { Send(pair.Key, "OnTriggerExit", pair.Value); Send(pair.Value, "OnTriggerExit", pair.Key); }
            }
        }

        static void Send(Collider to, string message, Collider other)
        {
            foreach (var c in to.gameObject.components.ToArray())
                if (c is MonoBehaviour) Engine.Call((MonoBehaviour)c, message, other);
        }
    }
}
