/*
 * Asks whether to spend points on a locked character. A caller yields Sequence: it fills in the
 * texts, waits for confirm or cancel and tries the unlock on confirm. If the character is still
 * locked afterward, it shows the purchase_failed popup after this screen hides.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;

[RequireComponent(typeof(AnimationAddon))]
public class ScreenPurchaseCharacter : MonoBehaviour {

    public Text name;
    public Text cost;
    public Text surplus;

    public ScreenPopup purchase_failed;

    private AnimationAddon anim;

    private bool confirmed, canceled;

    private void Setup ()
    {
        if (anim != null)
            return;

        anim = GetComponent <AnimationAddon> ();
    }

    public void ConfirmPurchase ()
    {
        confirmed = true;
    }
    public void CancelPurchase ()
    {
        canceled = true;
    }

    public IEnumerator Sequence (SingletonGlobal.Character character, SelectCharacterEntry entry)
    {
        // Already unlocked characters end the sequence at once.
        if (character.unlocked)
            yield break;

        Setup ();

        gameObject.SetActive (true);
        name.text = character.name;
        cost.text = character.unlock_cost.ToString ();
        surplus.text = SingletonGlobal.instance.data.points.ToString ();

        // Forces the parents of the new texts to lay out now, so their sizes are right before the
        // show animation.
        LayoutRebuilder.ForceRebuildLayoutImmediate(cost.transform.parent.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(surplus.transform.parent.GetComponent<RectTransform>());

        yield return anim.CPlay ("ShowPurchaseCharacter");

        // Cleared after the show animation, so clicks made during it do not count.
        confirmed = false;
        canceled = false;
        bool failed = false;

        while (!confirmed && !canceled)
            yield return true;

        if (confirmed) {
            SingletonGlobal.instance.UnlockCharacter (character.code);
            // Success is judged by the character's unlocked flag after UnlockCharacter, not by a
            // return value.
            if (character.unlocked)
                entry.PlayUnlocked ();
            else
                failed = true;
        }

        yield return anim.CPlay ("HidePurchaseCharacter");
        gameObject.SetActive (false);

        if (failed)
            yield return purchase_failed.Show ();
    }
}
