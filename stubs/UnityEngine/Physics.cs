// Engine stand-in (not Unity): box colliders, rigidbodies, triggers, raycasts and the orthographic camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public enum ForceMode { Force, VelocityChange }

    // A collider is an axis-aligned box at its object's position, times the lossy scale.
    public class Collider : Component
    {
        public bool isTrigger;
        internal virtual Vector3 Size { get { return Vector3.one; } }
        internal virtual Vector3 Center { get { return Vector3.zero; } }
        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale, c = transform.position + Vector3.Scale(Center, s), e = Vector3.Scale(Size, s) / 2f;
            e = new Vector3(Math.Abs(e.x), Math.Abs(e.y), Math.Abs(e.z));
            min = c - e;
            max = c + e;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one, center;
        internal override Vector3 Size { get { return size; } }
        internal override Vector3 Center { get { return center; } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2f;
        internal override Vector3 Size { get { return new Vector3(2 * radius, Math.Max(height, 2 * radius), 2 * radius); } }
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public Vector3 velocity;
        public bool useGravity = true, freezeRotation;
        [NonSerialized] internal Vector3 pending;
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode) { pending += mode == ForceMode.VelocityChange ? force : force / mass * Time.fixedDeltaTime; }
    }

    public static class Physics
    {
        internal static HashSet<KeyValuePair<Collider, Collider>> overlaps = new HashSet<KeyValuePair<Collider, Collider>>();

        static List<Collider> Colliders() { return Host.Live().SelectMany(g => g.components.OfType<Collider>()).ToList(); }

        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in Host.Live().SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
            {
                rb.velocity += rb.pending;
                rb.pending = Vector3.zero;
                if (rb.useGravity) rb.velocity += new Vector3(0, -9.81f * dt, 0);
                // Nothing stops a body at a collider here, unlike Unity, which pushes overlapping
                // solid bodies apart; the contacts below only send messages.
                rb.transform.position += rb.velocity * dt;
            }
            List<Collider> all = Colliders();
            bool[] moving = all.Select(c => c.GetComponent<Rigidbody>() != null).ToArray();
            HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.go == b.go || !(moving[i] || moving[j]) || !Overlap(a, b)) continue;
                    var pair = new KeyValuePair<Collider, Collider>(a, b);
                    now.Add(pair);
                    // Only two messages are sent, each with the other Collider as argument:
                    // OnTriggerEnter once per new overlap, and OnCollisionStay on every step of an
                    // overlap. Unity also sends the other Enter, Stay and Exit messages, and it
                    // passes a Collision rather than a Collider to collision messages.
                    string message = a.isTrigger || b.isTrigger ? "OnTriggerEnter" : "OnCollisionStay";
                    if (message == "OnTriggerEnter" && overlaps.Contains(pair)) continue;
                    Notify(a, b, message);
                    Notify(b, a, message);
                }
            overlaps = now;
        }

        static void Notify(Collider self, Collider other, string message)
        {
            foreach (MonoBehaviour b in self.go.components.OfType<MonoBehaviour>().ToArray())
                if (self.go.activeInHierarchy) Host.Send(b, message, other);
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 amin, amax, bmin, bmax;
            a.Bounds(out amin, out amax);
            b.Bounds(out bmin, out bmax);
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, -1); }

        /// <summary>The nearest active collider on the masked layers that the ray enters within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.go.layer)) == 0) continue;
                Vector3 min, max;
                c.Bounds(out min, out max);
                // near starts at 0, so a ray starting inside a box hits it at distance 0, unlike
                // Unity, whose raycasts do not report a collider that contains the ray's origin.
                float near = 0f, far = maxDistance;
                float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
                float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
                for (int k = 0; k < 3 && near <= far; k++)
                {
                    if (Math.Abs(d[k]) < 1e-9f)
                    {
                        if (o[k] < lo[k] || o[k] > hi[k]) far = -1f;
                        continue;
                    }
                    float t1 = (lo[k] - o[k]) / d[k], t2 = (hi[k] - o[k]) / d[k];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near < hitInfo.distance) hitInfo = new RaycastHit { collider = c, distance = near };
            }
            return hitInfo.collider != null;
        }
    }

    // Orthographic: the screen's height spans 2 x orthographicSize around the camera, rays run along its forward.
    public class Camera : Behaviour
    {
        float mAspect = -1f;
        public float orthographicSize = 5f;
        public float aspect { get { return mAspect > 0 ? mAspect : (float)Screen.width / Screen.height; } set { mAspect = value; } }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.Live())
                {
                    Camera c = go.GetComponent<Camera>();
                    if (go.tag == "MainCamera" && c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float dx = (position.x / Screen.width * 2f - 1f) * orthographicSize * aspect;
            float dy = (position.y / Screen.height * 2f - 1f) * orthographicSize;
            return new Ray(transform.position + transform.rotation * new Vector3(dx, dy, 0f), transform.forward);
        }
    }
}
