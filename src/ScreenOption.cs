/*
 * Options panel. Sequence pauses the game, shows the level, points and a volume slider, and waits
 * for Exit before hiding and restoring the previous pause state. ResetData clears saved data only
 * after ScreenConfirm returns yes, then resets purchases through main_interface. Both ResetData
 * and RestoreTransaction refresh the shown values when they finish.
 */
using UnityEngine;

using System.Collections;

using UnityEngine.UI;
using UnityEngine.Events;

[RequireComponent(typeof(AnimationAddon))]
public class ScreenOption : MonoBehaviour
{
    public UserInterface main_interface;
    public ScreenConfirm screen_confirm;

    public Text level;
    public Text credit;

    public Slider volume;

    bool showing = false;

    public IEnumerator Sequence ()
    {
        var anim = GetComponent<AnimationAddon> ();

        showing = true;
        // Saved so that opening the panel while already paused leaves the game paused on exit.
        bool pausing = SingletonGlobal.instance.paused;
        SingletonGlobal.instance.paused = true;

        SetupDataDisplay ();

        gameObject.SetActive (true);
        yield return anim.CPlay ("ShowScreenOption");

        while (showing)
            yield return true;

        yield return anim.CPlay ("HideScreenOption");
        gameObject.SetActive (false);

        SingletonGlobal.instance.paused = pausing;
    }

    public void Exit ()
    {
        showing = false;
    }
        
    void SetupDataDisplay()
    {
        volume.value = SingletonGlobal.instance.data.volume;
        // Runtime listeners are cleared before one is added, so calling this again after a reset
        // or restore does not stack SetVolume handlers.
        volume.onValueChanged.RemoveAllListeners ();
        volume.onValueChanged.AddListener (new UnityAction<float>(SingletonGlobal.instance.SetVolume));

        level.text = SingletonGlobal.instance.data.level.ToString ();
        // The point count gets a fixed text suffix.
        credit.text = SingletonGlobal.instance.data.points.ToString () + " điểm";
    }

    public void ResetData ()
    {
        StartCoroutine (SequenceResetData ());
    }
    public System.Collections.IEnumerator SequenceResetData()
    {
        yield return screen_confirm.Sequence ();
        // Cancelling leaves all data untouched.
        if (!screen_confirm.confirmed)
            yield break;

        SingletonGlobal.instance.ClearData ();
        yield return main_interface.SequenceResetIAP ();

        SetupDataDisplay ();
    }

    public void RestoreTransaction ()
    {
        StartCoroutine (SequenceRestoreTransaction ());
    }

    private System.Collections.IEnumerator SequenceRestoreTransaction ()
    {
        yield return main_interface.SequenceRestoreTransaction ();

        SetupDataDisplay ();
    }
}
