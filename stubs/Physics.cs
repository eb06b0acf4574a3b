// Stand-in for Unity's physics queries (sphere and box colliders, OverlapSphere, Raycast) and the
// orthographic Camera's screen/world mapping.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;

        internal abstract bool Touches(Vector3 centre, float radius);

        /// <summary>Distance along the ray to where it enters the collider, or NaN.</summary>
        internal abstract float Enter(Ray ray);
    }

    public sealed class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;

        float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal override bool Touches(Vector3 centre, float r) => (centre - transform.position).magnitude <= r + WorldRadius;

        internal override float Enter(Ray ray)
        {
            Vector3 d = ray.direction, m = ray.origin - transform.position;
            float rr = WorldRadius;
            float a = d.x * d.x + d.y * d.y + d.z * d.z;
            float b = 2 * (m.x * d.x + m.y * d.y + m.z * d.z);
            float c = m.x * m.x + m.y * m.y + m.z * m.z - rr * rr;
            float disc = b * b - 4 * a * c;
            if (disc < 0) return float.NaN;
            float t = (-b - (float)Math.Sqrt(disc)) / (2 * a);
            // An origin inside the sphere counts as a hit at distance 0, whereas Unity's raycasts
            // do not detect a collider that contains their origin.
            if (t < 0) t = c <= 0 ? 0 : float.NaN;
            return t;
        }
    }

    public sealed class BoxCollider : Collider
    {
        (Vector3 min, Vector3 max) Bounds()
        {
            Vector3 s = transform.lossyScale, p = transform.position;
            Vector3 half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
            return (p - half, p + half);
        }

        internal override bool Touches(Vector3 centre, float r)
        {
            (Vector3 min, Vector3 max) = Bounds();
            Vector3 closest = new Vector3(Math.Clamp(centre.x, min.x, max.x), Math.Clamp(centre.y, min.y, max.y), Math.Clamp(centre.z, min.z, max.z));
            return (closest - centre).magnitude <= r;
        }

        internal override float Enter(Ray ray)
        {
            (Vector3 min, Vector3 max) = Bounds();
            float near = 0, far = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return float.NaN;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            // As with the sphere, an origin inside the box gives a hit at 0, where Unity would
            // skip this collider.
            return near <= far ? near : float.NaN;
        }
    }

    public struct Ray
    {
        public Vector3 origin { get; set; }
        /// <summary>
        /// The direction is stored as given, while Unity's Ray normalizes it, so distances here
        /// come in multiples of the direction's length.
        /// </summary>
        public Vector3 direction { get; set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider == null ? null : collider.transform;
    }

    public static class Physics
    {
        static IEnumerable<Collider> Live(int mask)
        {
            foreach (Component c in Engine.components)
                if (c is Collider col && !col.destroyed && col.enabled && ((1 << col.gameObjectRaw.layer) & mask) != 0 && col.gameObjectRaw.activeInHierarchy)
                    yield return col;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) => OverlapSphere(position, radius, -1);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Live(layerMask))
                if (c.Touches(position, radius)) found.Add(c);
            return found.ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            foreach (Collider c in Live(layerMask))
            {
                float t = c.Enter(ray);
                if (!float.IsNaN(t) && t <= maxDistance && (hitInfo.collider == null || t < hitInfo.distance))
                    hitInfo = new RaycastHit { collider = c, distance = t };
            }
            return hitInfo.collider != null;
        }
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;

        public float aspect => Screen.width / (float)Screen.height;

        /// <summary>
        /// This returns the first enabled camera on an active object, while Unity picks a camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.components)
                    if (c is Camera cam && !cam.destroyed && cam.enabled && cam.gameObjectRaw.activeInHierarchy) return cam;
                return null;
            }
        }

        float UnitsPerPixel => 2 * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3(cam.x + (position.x - Screen.width / 2f) * UnitsPerPixel, cam.y + (position.y - Screen.height / 2f) * UnitsPerPixel, cam.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3((position.x - cam.x) / UnitsPerPixel + Screen.width / 2f, (position.y - cam.y) / UnitsPerPixel + Screen.height / 2f, position.z - cam.z);
        }
    }
}
