/*
 * Overlay for a purchase in progress. CShow shows it and idles until Confirm, Hide or an 8 second
 * timeout, then hides it. ReturnSuccess and ReturnFailure play a result animation after 0.5 s.
 * Hide sets completed 0.5 s later, so the wait ends on the next frame.
 */
using UnityEngine;

using System.Collections;

[RequireComponent(typeof(AnimationAddon))]
public class ScreenIAP : MonoBehaviour
{
    bool completed = false;
    float timeout = 8f;

    public void Show ()
    {
        // Activated before StartCoroutine, since Unity cannot start a coroutine on an inactive
        // object.
        gameObject.SetActive (true);
        StartCoroutine (CShow ());
    }

    public IEnumerator CShow ()
    {
        completed = false;
        var aa = GetComponent<AnimationAddon> ();
        gameObject.SetActive (true);

        yield return aa.CPlay ("IAPShow");
        aa.Play ("IAPIdle");

        // Reset on each show, so every wait gets its full 8 seconds.
        timeout = 8;
        while (!completed && (timeout > 0)) {
            timeout -= Time.deltaTime;
            yield return true;
        }

        yield return aa.CPlay ("IAPHide");
        gameObject.SetActive (false);

        yield return true;
    }

    public void Confirm ()
    {
        completed = true;
    }

    public void ReturnFailure()
    {
        StartCoroutine (CReturnFailure ());
    }

    IEnumerator CReturnFailure() {
        yield return new WaitForSeconds (0.5f);
        var aa = GetComponent<AnimationAddon> ();
        aa.Play ("IAPFailure");
    }

    public void ReturnSuccess()
    {
        StartCoroutine (CReturnSuccess ());
    }

    IEnumerator CReturnSuccess() {
        yield return new WaitForSeconds (0.5f);
        var aa = GetComponent<AnimationAddon> ();
        aa.Play ("IAPSuccess");
    }

    public void Hide ()
    {
        // Activated so CHide can run as a coroutine.
        gameObject.SetActive (true);
        StartCoroutine (CHide ());
    }

    public IEnumerator CHide ()
    {
        yield return new WaitForSeconds (0.5f);
        completed = true;
    }
}
