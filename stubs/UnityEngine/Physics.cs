// Stand-in for Unity's physics and cameras. No simulation runs: colliders are world boxes that
// rays are tested against, and collisions and triggers arrive as messages from the start.
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
        public void ResetCenterOfMass() { }
    }

    public class HingeJoint : Component
    {
        public Rigidbody connectedBody;
    }

    public struct ContactPoint
    {
        public Collider thisCollider;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public static class Physics
    {
        /// <summary>The nearest enabled box collider of an active object that the ray meets.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            hitInfo = default(RaycastHit);
            Vector3 d = direction.normalized;
            float best = maxDistance;
            foreach (GameObject go in Engine.objects.ToList())
            {
                if (!go.activeInHierarchy) continue;
                foreach (BoxCollider box in go.components.OfType<BoxCollider>())
                {
                    if (!box.enabled) continue;
                    Vector3 c = go.transform.position + box.center, h = box.size / 2;
                    float near = float.NegativeInfinity, far = float.PositiveInfinity;
                    float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z };
                    float[] lo = { c.x - h.x, c.y - h.y, c.z - h.z }, hi = { c.x + h.x, c.y + h.y, c.z + h.z };
                    bool miss = false;
                    for (int i = 0; i < 3 && !miss; i++)
                    {
                        if (System.Math.Abs(dir[i]) < 1e-9f) { miss = o[i] < lo[i] || o[i] > hi[i]; continue; }
                        float t1 = (lo[i] - o[i]) / dir[i], t2 = (hi[i] - o[i]) / dir[i];
                        near = System.Math.Max(near, System.Math.Min(t1, t2));
                        far = System.Math.Min(far, System.Math.Max(t1, t2));
                    }
                    if (miss || far < near || far < 0) continue;
                    float dist = System.Math.Max(near, 0);
                    if (dist > best) continue;
                    best = dist;
                    hitInfo = new RaycastHit { collider = box, point = origin + d * dist };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        public int cullingMask = -1;

        /// <summary>Screen points are world x and y; the ray looks along z from the camera.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(new Vector3(position.x, position.y, transform.position.z), Vector3.forward);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }
}
