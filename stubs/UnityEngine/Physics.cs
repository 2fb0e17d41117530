// Stand-in for the Unity engine: plain physics and cameras. A body moves by its velocity each frame (no
// gravity, no collision response); contacts are not detected here, the Player delivers them. Raycasts test
// the colliders on the mask's layers; cameras do plain projection math.
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Impulse
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public bool isKinematic;
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!isKinematic)
            {
                velocity += mode == ForceMode.Impulse ? force / mass : force / mass * Time.deltaTime;
            }
        }
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center;

        protected Vector3 Center { get { return transform.position + transform.rotation * center; } }

        public abstract Vector3 ClosestPoint(Vector3 position);
        internal abstract bool Intersect(Ray ray, out float distance);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        public override Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 offset = position - Center;
            return offset.magnitude <= radius ? position : Center + offset.normalized * radius;
        }

        internal override bool Intersect(Ray ray, out float distance)
        {
            Vector3 o = ray.origin - Center;
            float b = Vector3.Dot(o, ray.direction);
            float c = Vector3.Dot(o, o) - radius * radius;
            float d = b * b - c;
            distance = Mathf.Max(-b - Mathf.Sqrt(Mathf.Max(d, 0f)), 0f);
            return d >= 0 && -b + Mathf.Sqrt(d) >= 0;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        public override Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - Center);
            p = new Vector3(Mathf.Clamp(p.x, -size.x / 2, size.x / 2), Mathf.Clamp(p.y, -size.y / 2, size.y / 2), Mathf.Clamp(p.z, -size.z / 2, size.z / 2));
            return Center + transform.rotation * p;
        }

        internal override bool Intersect(Ray ray, out float distance)
        {
            Quaternion inverse = Quaternion.Inverse(transform.rotation);
            Vector3 o = inverse * (ray.origin - Center);
            Vector3 d = inverse * ray.direction;
            float near = 0f;
            float far = float.MaxValue;
            float[] os = { o.x, o.y, o.z };
            float[] ds = { d.x, d.y, d.z };
            float[] half = { size.x / 2, size.y / 2, size.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(ds[i]) < 1e-8f)
                {
                    if (Mathf.Abs(os[i]) > half[i])
                    {
                        far = -1f;
                    }
                    continue;
                }
                float t1 = (-half[i] - os[i]) / ds[i];
                float t2 = (half[i] - os[i]) / ds[i];
                near = Mathf.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, Mathf.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; private set; }
        public Vector3 normal { get; private set; }

        public ContactPoint(Vector3 point, Vector3 normal)
        {
            this.point = point;
            this.normal = normal;
        }
    }

    public class Collision
    {
        public Collision(Collider collider, ContactPoint[] contacts)
        {
            this.collider = collider;
            this.contacts = contacts;
        }

        public Collider collider { get; private set; }
        public ContactPoint[] contacts { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        /// <summary>
        /// A ray that starts inside a collider counts as a hit at distance 0 here, since both the
        /// sphere and box tests clamp the entry distance to zero, whereas Unity's raycasts do not
        /// detect a collider the ray starts inside.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool hit = false;
            foreach (GameObject g in Host._objects.Where(g => g && g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0))
            {
                foreach (Collider c in g._components.OfType<Collider>())
                {
                    float distance;
                    if (c.Intersect(ray, out distance) && distance <= maxDistance)
                    {
                        maxDistance = distance;
                        hit = true;
                        hitInfo = new RaycastHit { point = ray.GetPoint(distance), distance = distance, collider = c };
                    }
                }
            }
            return hit;
        }
    }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main
        {
            get
            {
                return Host._objects.Where(g => g && g.activeInHierarchy && g.tag == "MainCamera")
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        float Aspect { get { return Screen.width * rect.width / (Screen.height * rect.height); } }
        float HalfHeight { get { return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f); } }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 local = new Vector3((2f * position.x - 1f) * HalfHeight * Aspect, (2f * position.y - 1f) * HalfHeight, 1f);
            local = orthographic ? new Vector3(local.x, local.y, position.z) : local * position.z;
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float depth = orthographic ? 1f : local.z;
            return new Vector3((local.x / (depth * HalfHeight * Aspect) + 1f) / 2f, (local.y / (depth * HalfHeight) + 1f) / 2f, local.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 viewport = new Vector3((position.x / Screen.width - rect.x) / rect.width, (position.y / Screen.height - rect.y) / rect.height, nearClipPlane);
            Vector3 near = ViewportToWorldPoint(viewport);
            return orthographic ? new Ray(near, transform.forward) : new Ray(transform.position, near - transform.position);
        }
    }
}
