// Stand-in for the Unity engine's 2D physics: bodies, joints and colliders only hold what the
// scripts set and read; nothing moves by itself. Contacts are the host's part: it builds a
// Collision2D and delivers it with SendMessage. Raycast does test the ray against box colliders.
using System;

namespace UnityEngine
{
    public enum ForceMode2D { Force }

    public class Rigidbody2D : Component
    {
        public float mass = 1f;
        public float gravityScale = 1f;
        public Vector2 velocity;
        public bool isKinematic;

        public Vector2 position { get { return transform.position; } set { transform.position = value; } }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += force * Time.fixedDeltaTime / mass;
        }
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor;
    }

    public class HingeJoint2D : AnchoredJoint2D { }

    public class SpringJoint2D : AnchoredJoint2D { }

    public class DistanceJoint2D : AnchoredJoint2D
    {
        public float distance = 1f;
        public bool autoConfigureDistance = true;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject;
        public ContactPoint2D[] contacts;

        public Collision2D(Collider2D collider, Vector2 point)
        {
            this.collider = collider;
            gameObject = collider.gameObject;
            contacts = new[] { new ContactPoint2D { point = point } };
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        // The nearest BoxCollider2D of an active object on the mask's layers that the ray meets
        // within distance; a ray that starts inside a box hits it at once.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            Vector2 dir = direction.normalized;
            foreach (GameObject go in Engine.scene)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (BoxCollider2D box in go.GetComponents<BoxCollider2D>())
                {
                    Vector3 scale = box.transform.lossyScale;
                    Vector3 centre = box.transform.position + Vector3.Scale(scale, box.offset);
                    float enter = 0f, exit = distance;
                    if (Slab(origin.x - centre.x, dir.x, Math.Abs(box.size.x * scale.x) / 2f, ref enter, ref exit)
                        && Slab(origin.y - centre.y, dir.y, Math.Abs(box.size.y * scale.y) / 2f, ref enter, ref exit)
                        && enter <= exit && enter < nearest)
                    {
                        nearest = enter;
                        hit.collider = box;
                    }
                }
            }
            return hit;
        }

        static bool Slab(float from, float dir, float half, ref float enter, ref float exit)
        {
            if (dir == 0f) return Math.Abs(from) <= half;
            float t1 = (-half - from) / dir, t2 = (half - from) / dir;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return true;
        }
    }
}
