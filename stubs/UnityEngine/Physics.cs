// Stand-in for the Unity engine's physics and camera (UnityEngine): rigidbodies, axis-aligned box
// colliders, collision messages, raycasts and an orthographic camera on a 1280x720 screen.
// Plain C#, with only the members that the game and the host call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public enum ForceMode { Impulse, VelocityChange }

    public enum RigidbodyConstraints { None, FreezePositionZ }

    public class Collider : Component
    {
    }

    // A box of size times scale about the object's position.
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        /// <summary>
        /// The box ignores the object's rotation and stays aligned with the axes, unlike Unity,
        /// where a box collider turns with its transform.
        /// </summary>
        internal Vector3 half
        {
            get
            {
                Vector3 s = size;
                for (Transform t = transform; t != null; t = t.parent)
                {
                    s = new Vector3(s.x * t.localScale.x, s.y * t.localScale.y, s.z * t.localScale.z);
                }
                return new Vector3(Math.Abs(s.x) / 2, Math.Abs(s.y) / 2, Math.Abs(s.z) / 2);
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;

        // Mass 1: an impulse and a velocity change are the same; a kinematic body takes no force.
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!isKinematic) velocity = velocity + force;
        }

        public void AddForce(float x, float y, float z, ForceMode mode)
        {
            AddForce(new Vector3(x, y, z), mode);
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; }
        public Transform transform { get { return gameObject.transform; } }

        internal Collision(GameObject other)
        {
            gameObject = other;
        }
    }

    public static class Physics
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();

        public static void IgnoreCollision(Collider a, Collider b)
        {
            ignored.Add(key(a, b));
        }

        // The nearest box along the ray.
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit();
            bool found = false;
            foreach (BoxCollider box in Engine.components<BoxCollider>())
            {
                Vector3 center = box.transform.position, half = box.half;
                // A ray that starts inside a box hits it at distance 0 here, whereas Unity's
                // Raycast does not detect a collider that contains the ray origin.
                float near = 0, far = maxDistance;
                for (int axis = 0; axis < 3 && near <= far; axis++)
                {
                    float o = ray.origin[axis], d = ray.direction[axis], lo = center[axis] - half[axis], hi = center[axis] + half[axis];
                    if (Math.Abs(d) < 1e-9f)
                    {
                        if (o < lo || o > hi) near = float.MaxValue;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near > far) continue;
                found = true;
                maxDistance = near;
                hit.point = ray.origin + ray.direction * near;
            }
            return found;
        }

        // Moves the bodies, then sends OnCollisionEnter to both sides of each pair that starts to touch.
        internal static void step(float deltaTime)
        {
            foreach (Rigidbody body in Engine.components<Rigidbody>().Where(b => !b.isKinematic))
            {
                Vector3 v = body.velocity;
                if (body.useGravity) v.y -= 9.81f * deltaTime;
                if (body.constraints == RigidbodyConstraints.FreezePositionZ) v.z = 0;
                body.velocity = v;
                body.transform.position = body.transform.position + v * deltaTime;
            }
            List<BoxCollider> all = Engine.components<BoxCollider>();
            HashSet<(int, int)> now = new HashSet<(int, int)>();
            List<(BoxCollider, BoxCollider)> started = new List<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    BoxCollider a = all[i], b = all[j];
                    // Overlapping bodies are only reported here and keep their positions and
                    // velocities, unlike Unity, which pushes apart and slows bodies whose
                    // colliders touch.
                    if (!moving(a) && !moving(b) || ignored.Contains(key(a, b)) || !overlap(a, b)) continue;
                    now.Add(key(a, b));
                    if (!touching.Contains(key(a, b))) started.Add((a, b));
                }
            }
            touching = now;
            foreach (var (a, b) in started)
            {
                tell(a.gameObject, b.gameObject);
                tell(b.gameObject, a.gameObject);
            }
        }

        internal static void reset()
        {
            ignored.Clear();
            touching.Clear();
        }

        static (int, int) key(Collider a, Collider b)
        {
            return a.id < b.id ? (a.id, b.id) : (b.id, a.id);
        }

        static bool moving(Collider c)
        {
            Rigidbody body = c.GetComponent<Rigidbody>();
            return body != null && !body.isKinematic;
        }

        static bool overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position, ha = a.half, hb = b.half;
            for (int axis = 0; axis < 3; axis++)
            {
                if (Math.Abs(pa[axis] - pb[axis]) >= ha[axis] + hb[axis]) return false;
            }
            return true;
        }

        static void tell(GameObject target, GameObject other)
        {
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList())
            {
                Engine.send(b, "OnCollisionEnter", new Collision(other));
            }
        }
    }

    // Orthographic: a pixel of the 1280x720 screen (origin bottom left) becomes a ray along +z.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
                return g == null ? null : g.GetComponent<Camera>();
            }
        }

        public Ray ScreenPointToRay(Vector3 pixel)
        {
            float unit = 2 * orthographicSize / 720;
            Vector3 p = transform.position;
            return new Ray(new Vector3(p.x + (pixel.x - 640) * unit, p.y + (pixel.y - 360) * unit, p.z), new Vector3(0, 0, 1));
        }
    }
}
