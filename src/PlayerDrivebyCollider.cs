/*
 * Passes each AIControl that stays inside this trigger to onDriveby on every physics step, and
 * ignores other colliders.
 */
using UnityEngine;


[RequireComponent(typeof(BoxCollider2D))]
public class PlayerDrivebyCollider : MonoBehaviour
{
    public System.Action<AIControl> onDriveby;

    private void OnTriggerStay2D(Collider2D coll)
    {
        var ai = coll.GetComponent<AIControl>();
        if (ai == null)
            return;
        if (onDriveby == null)
            return;

        onDriveby(ai);
    }
}
