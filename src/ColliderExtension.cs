/*
 * Forwards trigger-stay overlaps to actionTriggerStay, but only when the other collider also has a
 * ColliderExtension with mutual_collide set.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class ColliderExtension : MonoBehaviour
{
    public System.Action<Collider2D> actionTriggerStay;
    public bool mutual_collide = true;

    void OnTriggerStay2D(Collider2D coll)
    {
        var c = coll.GetComponent<ColliderExtension>();
        if (c == null || !c.mutual_collide)
        {
            return;
        }
        if (actionTriggerStay != null)
        {
            actionTriggerStay(coll);
        }
    }
}
