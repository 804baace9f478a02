// Stand-in for the Unity engine: ray casts against the enabled box colliders of the active objects
// (axis-aligned: a collider's box is its centre and size, scaled and moved by its transform).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        /// <summary>
        /// Layers are ignored here; Unity's default mask skips objects on the Ignore Raycast layer.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (GameObject go in World.Objects.Where(o => !o.destroyed && o.activeInHierarchy).ToList())
            {
                foreach (BoxCollider box in go.GetComponents<BoxCollider>())
                {
                    float distance;
                    if (box.enabled && Intersects(ray, box, out distance))
                    {
                        hits.Add(new RaycastHit { collider = box, distance = distance });
                    }
                }
            }
            return hits.ToArray();
        }

        private static bool Intersects(Ray ray, BoxCollider box, out float distance)
        {
            Vector3 scale = box.transform.lossyScale;
            Vector3 center = box.transform.TransformPoint(box.center);
            Vector3 extents = new Vector3(Mathf.Abs(box.size.x * scale.x), Mathf.Abs(box.size.y * scale.y), Mathf.Abs(box.size.z * scale.z)) / 2f;
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float origin = ray.origin[axis];
                float direction = ray.direction[axis];
                float min = center[axis] - extents[axis];
                float max = center[axis] + extents[axis];
                if (Mathf.Abs(direction) < 1e-6f)
                {
                    if (origin < min || origin > max)
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (min - origin) / direction;
                float t2 = (max - origin) / direction;
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            // A ray that starts inside a box hits it at distance 0, while Unity misses colliders
            // that contain the ray's origin.
            distance = Mathf.Max(near, 0f);
            return near <= far && far >= 0f;
        }
    }
}
