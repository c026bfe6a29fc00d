/*
 * Opens the credits with an animation; Hide only plays the hide animation and leaves the object
 * active.
 */
using UnityEngine;


[RequireComponent(typeof(AnimationAddon))]
public class ScreenCredit : MonoBehaviour
{
    public void Show() {
        gameObject.SetActive (true);
        var anim = GetComponent <AnimationAddon> ();
        anim.Play ("ShowCredit");
    }

    public void Hide() {
        var anim = GetComponent <AnimationAddon> ();
        anim.Play ("HideCredit");
    }
}
