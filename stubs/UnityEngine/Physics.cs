// Stand-in for the Unity engine: 2D colliders and bodies. Boxes only, rotation left out; Engine.cs
// sends OnTriggerStay2D for each overlapping pair each frame.
using System;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic
    }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var go = gameObject; go is not null; go = go.parent)
                {
                    var body = go.GetComponent<Rigidbody2D> ();
                    if (body is not null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        public bool IsTouching (Collider2D other) => this is BoxCollider2D a && other is BoxCollider2D b && a.Overlaps (b);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2 (1f, 1f);

        // World boxes from the position, the offset and the size times the scale.
        internal bool Overlaps (BoxCollider2D other)
        {
            Vector3 scale = transform.lossyScale, other_scale = other.transform.lossyScale;
            Vector3 centre = transform.position + Vector3.Scale (scale, offset);
            Vector3 other_centre = other.transform.position + Vector3.Scale (other_scale, other.offset);
            return Math.Abs (centre.x - other_centre.x) * 2f < Math.Abs (size.x * scale.x) + Math.Abs (other.size.x * other_scale.x)
                && Math.Abs (centre.y - other_centre.y) * 2f < Math.Abs (size.y * scale.y) + Math.Abs (other.size.y * other_scale.y);
        }
    }
}
