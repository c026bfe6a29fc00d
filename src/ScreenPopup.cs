/*
 * Modal popup: a caller yields Show, which plays the show animation and waits until Finish, then
 * hides.
 */
using UnityEngine;

using System.Collections;

[RequireComponent(typeof(AnimationAddon))]
public class ScreenPopup : MonoBehaviour {

    bool waiting;

    public IEnumerator Show ()
    {
        gameObject.SetActive (true);
        var anim = GetComponent <AnimationAddon> ();
        yield return anim.CPlay ("PopupShow");

        // Set after the show animation, so a Finish during it is overwritten.
        waiting = true;
        while (waiting)
            yield return true;

        yield return anim.CPlay ("PopupHide");
        gameObject.SetActive (false);
    }

    public void Finish ()
    {
        waiting = false;
    }
}
