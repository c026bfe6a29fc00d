/*
 * Plays the tutorial animation once per component instance; later calls return at once.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(AnimationAddon))]
public class ScreenTutorial : MonoBehaviour
{
    private bool first_time = true;
    public IEnumerator Show ()
    {
        if (!first_time)
            yield break;
        first_time = false;

        gameObject.SetActive (true);

        yield return GetComponent <AnimationAddon> ().CPlay ("Tutorial");
        gameObject.SetActive (false);
    }
}
