// Stand-in for Unity's Physics, Physics2D, Ray, RaycastHit, Collider2D and BoxCollider2D (UnityEngine): 2D point queries against box bounds; 3D finds nothing.
using System;

namespace UnityEngine
{
    // Nothing reads a ray: 3D raycasts find nothing here.
    public struct Ray
    {
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public static class Physics
    {
        // There are no 3D colliders in the stand-in.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    public static class Physics2D
    {
        public static int OverlapPointNonAlloc(Vector2 point, Collider2D[] results, int layerMask)
        {
            int n = 0;
            foreach (Object o in Lifecycle.FindObjects(typeof(Collider2D)))
            {
                if (n >= results.Length)
                {
                    break;
                }
                Collider2D c = (Collider2D)o;
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                Bounds b = c.bounds;
                // Only the axis-aligned bounds box is tested, and z is ignored, whereas Unity
                // tests the collider's own shape.
                if (point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y)
                {
                    results[n++] = c;
                }
            }
            return n;
        }
    }

    public class Collider2D : Behaviour
    {
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(Vector3.zero), Vector3.zero); }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 center = transform.TransformPoint(Vector3.zero);
                // Rotation is ignored and there is no offset: the box is size times lossy scale
                // centred on the transform, while Unity's bounds include the collider's offset and
                // enclose a rotated box.
                return new Bounds(center, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0f));
            }
        }
    }
}
