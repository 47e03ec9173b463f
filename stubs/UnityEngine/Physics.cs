// Stand-in for the Unity engine: colliders as axis-aligned boxes, a plain Rigidbody, downward
// raycasts. Trigger messages are sent by EngineHost each frame.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Every collider is an axis-aligned box that ignores rotation, even a capsule, whereas Unity
    /// shapes each collider type and turns it with the object.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        /// <summary>Half extents of the box around the object's position, before the offset.</summary>
        internal virtual Vector3 HalfSize { get { return Vector3.zero; } }
        internal virtual Vector3 Offset { get { return Vector3.zero; } }
        internal Vector3 Min { get { return transform.position + Offset - HalfSize; } }
        internal Vector3 Max { get { return transform.position + Offset + HalfSize; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        internal override Vector3 HalfSize { get { return Scale(size, transform.localScale) / 2; } }
        internal override Vector3 Offset { get { return Scale(center, transform.localScale); } }
        static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2;
        internal override Vector3 HalfSize
        {
            get
            {
                Vector3 s = transform.localScale;
                return new Vector3(radius * s.x, Math.Max(height / 2, radius) * s.y, radius * s.z);
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        /// <summary>Mass 1, one 0.02 s physics step of force.</summary>
        public void AddForce(Vector3 force) { velocity += force * 0.02f; }
        public void AddTorque(float x, float y, float z) { angularVelocity += new Vector3(x, y, z) * 0.02f; }
        public void MovePosition(Vector3 position) { transform.position = position; }
    }

    [Serializable]
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public static class Physics
    {
        internal static readonly bool[,] ignored = new bool[32, 32];

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
        }

        /// <summary>The ray is a downward one (see Camera): it hits the highest non-trigger collider
        /// under it, on a layer in the mask, within maxDistance of the origin.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            foreach (Collider c in EngineHost.Colliders())
            {
                // Trigger colliders are always skipped, while Unity's raycasts hit triggers by
                // default.
                if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3 min = c.Min, max = c.Max;
                // The ray's direction is never read; only the origin's x and z are tested against
                // the box, whereas Unity casts along the direction.
                if (ray.origin.x < min.x || ray.origin.x > max.x || ray.origin.z < min.z || ray.origin.z > max.z) continue;
                if (ray.origin.y - max.y > maxDistance) continue;
                if (hitInfo.collider == null || max.y > hitInfo.point.y)
                    hitInfo = new RaycastHit { collider = c, point = new Vector3(ray.origin.x, max.y, ray.origin.z) };
            }
            return hitInfo.collider != null;
        }
    }
}
