// Stand-in for the Unity engine (plain, for running the game's scripts in a console host).
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;

        /// <summary>
        /// Always the collider's transform in this stub; Unity gives the transform of the attached
        /// Rigidbody when the collider has one.
        /// </summary>
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = default;
            bool found = false;
            // Only enabled BoxColliders can be hit in this stub; Unity's raycast also tests
            // spheres, capsules, meshes and every other collider type.
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (box.enabled && box.Intersect(ray, out Vector3 point, out float distance)
                    && distance <= maxDistance && (!found || distance < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { point = point, distance = distance, collider = box };
                    found = true;
                }
            }
            return found;
        }
    }

    public class Collider : Component
    {
        [SerializeField] private bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set => _enabled = value;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        // Ray against the box in the collider's local space (its transform's world rotation and scale);
        // like the engine, a ray starting inside the box does not hit it.
        internal bool Intersect(Ray ray, out Vector3 point, out float distance)
        {
            point = Vector3.zero;
            distance = 0f;
            Quaternion r = transform.rotation;
            Quaternion inverse = new Quaternion(-r.x, -r.y, -r.z, r.w);
            Vector3 scale = transform.lossyScale;
            Vector3 o = inverse * (ray.origin - transform.position);
            Vector3 d = inverse * ray.direction;
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            if (!Slab(o.x / scale.x, d.x / scale.x, center.x, size.x, ref near, ref far)
                || !Slab(o.y / scale.y, d.y / scale.y, center.y, size.y, ref near, ref far)
                || !Slab(o.z / scale.z, d.z / scale.z, center.z, size.z, ref near, ref far)
                || near > far || near < 0f)
            {
                return false;
            }
            point = ray.origin + ray.direction * near;
            distance = near * ray.direction.magnitude;
            return true;
        }

        private static bool Slab(float origin, float direction, float centre, float size, ref float near, ref float far)
        {
            float min = centre - Mathf.Abs(size) / 2f;
            float max = centre + Mathf.Abs(size) / 2f;
            if (Mathf.Abs(direction) < 1e-9f)
            {
                return origin >= min && origin <= max;
            }
            float t1 = (min - origin) / direction;
            float t2 = (max - origin) / direction;
            near = Mathf.Max(near, Mathf.Min(t1, t2));
            far = Mathf.Min(far, Mathf.Max(t1, t2));
            return true;
        }
    }

    // Keeps the values it is given; nothing is simulated.
    public class Rigidbody : Component
    {
        public Vector3 velocity = Vector3.zero;
        public Vector3 angularVelocity = Vector3.zero;
        public float mass = 1f;
        public float drag;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // Continuous forces (Force, Acceleration) would act over simulated steps, of which there are none.
            if (mode == ForceMode.Impulse)
            {
                velocity += force / mass;
            }
            else if (mode == ForceMode.VelocityChange)
            {
                velocity += force;
            }
        }
    }
}
