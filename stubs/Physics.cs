// A plain stand-in for Unity's physics (UnityEngine): rays against the boxes of BoxColliders.
using System;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public Transform transform;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest box, its size around its object's position, that the ray meets within
        /// maxDistance; boxes that hold the origin are left out.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            direction = direction.normalized;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                // The ray is inside the box between its last entry into and first exit from the
                // three slabs; the entry face gives the normal.
                float enter = float.MinValue, exit = float.MaxValue;
                Vector3 normal = default;
                for (int axis = 0; axis < 3; axis++)
                {
                    float low = (box.transform.position[axis] - box.size[axis] / 2 - origin[axis]) / direction[axis];
                    float high = (box.transform.position[axis] + box.size[axis] / 2 - origin[axis]) / direction[axis];
                    if (Math.Min(low, high) > enter)
                    {
                        enter = Math.Min(low, high);
                        normal = new Vector3(axis == 0 ? 1 : 0, axis == 1 ? 1 : 0, axis == 2 ? 1 : 0) * -Math.Sign(direction[axis]);
                    }
                    exit = Math.Min(exit, Math.Max(low, high));
                }

                if (enter > 0 && enter <= exit && enter < maxDistance)
                {
                    maxDistance = enter;
                    hitInfo = new RaycastHit { point = origin + direction * enter, normal = normal, transform = box.transform };
                }
            }

            return hitInfo.transform != null;
        }
    }
}
