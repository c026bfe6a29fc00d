/*
 * Game-over screen. Setup picks the ending art, and Update cycles its frames. SequenceShow either
 * offers a continue when main_interface has continues left or goes straight to the level-up screen
 * and then the menu. The hidden flag stops SequenceShow and SequenceHide from running twice in a
 * row. Continue stops this screen's coroutines, so a waiting continue offer never goes on to the
 * menu.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;

[RequireComponent(typeof(AnimationAddon))]
public class ScreenGameover : MonoBehaviour
{
    /// <summary>
    /// Art for one ending: name is matched exactly against the ending string passed to Setup, and
    /// appears_in_random marks it as a fallback choice.
    /// </summary>
    [System.Serializable]
    public class EndingCG
    {
        public string name;
        public bool appears_in_random;
        public Sprite[] cg;
    }

    public ScreenGameoverLevelup screen_level_up;
    public UserInterface main_interface;

    [Header ("Ending sprites")]
    public List<EndingCG> endings = new List<EndingCG> ();
    /// <summary>
    /// Seconds each frame of the ending stays on screen.
    /// </summary>
    private float duration = 0.7f;
    public Image cg_bg;
    public Text countdown_text;

    EndingCG current_ending;
    int current_ending_frame = 0;
    float delta = 0;

    /// <summary>
    /// Starts true so the first SequenceShow runs.
    /// </summary>
    private bool hidden = true;
    private AnimationAddon anim;

    void Start()
    {
        anim = GetComponent <AnimationAddon> ();
    }

    public void Setup (int score, string ending)
    {
        current_ending = endings.Find((e) => { return e.name == ending; });
        if (current_ending == null) {
            var candidate = new List<EndingCG> (endings);
            // With no exact match, an ending is drawn uniformly from those with appears_in_random
            // set; Random.Range on ints excludes the upper bound.
            candidate.RemoveAll ((e) => { return !e.appears_in_random; });
            current_ending = candidate [UnityEngine.Random.Range (0, candidate.Count)];
        }
        current_ending_frame = 0;
        ResetFrame ();
    }

    void Update ()
    {
        if (current_ending == null)
            return;

        delta += Time.deltaTime;
        if (delta > duration) {
            // Subtracting the duration keeps the 0.7 s rhythm; the index wraps, so three frames
            // show 0, 1, 2, 0.
            delta -= duration;

            current_ending_frame = (current_ending_frame + 1) % current_ending.cg.Length;
            ResetFrame ();
        }
    }

    private void ResetFrame ()
    {
        if (current_ending == null)
            return;

        cg_bg.sprite = current_ending.cg [current_ending_frame];
    }

    /// <summary>
    /// Set by SequenceContinue while it waits; DenyViewAd clears it to move on to the menu.
    /// </summary>
    private bool waiting_for_user_to_cancel_offer = false;
    public void Continue ()
    {
        // Stops the SequenceContinue wait loop and any other coroutine on this behaviour before
        // hiding and calling main_interface.Continue.
        StopAllCoroutines ();

        StartCoroutine (SequenceHideToContinue ());
    }
    public System.Collections.IEnumerator SequenceHideToContinue ()
    {
        yield return anim.CPlay ("GameoverHideContinue");
        main_interface.Continue ();
    }

    public System.Collections.IEnumerator SequenceShow ()
    {
        if (!hidden)
            yield break;
        hidden = false;

        gameObject.SetActive (true);
        yield return anim.CPlay ("GameoverShow");

        // Started rather than yielded, so a caller of SequenceShow resumes once the show animation
        // ends, without waiting for the player.
        if (main_interface.continue_count > 0)
            StartCoroutine (SequenceContinue ());
        else
            StartCoroutine (SequenceMenu ());
    }

    public System.Collections.IEnumerator SequenceContinue ()
    {
        yield return anim.CPlay ("GameoverShowContinue");

        waiting_for_user_to_cancel_offer = true;
        while (waiting_for_user_to_cancel_offer)
            yield return true; 

        yield return anim.CPlay ("GameoverHideContinue");
        StartCoroutine (SequenceMenu ());
    }

    public void AcceptViewAd ()
    {
        Continue ();
    }

    public void DenyViewAd ()
    {
        waiting_for_user_to_cancel_offer = false;
    }

    public System.Collections.IEnumerator SequenceMenu ()
    {
        // Waits for the whole level-up screen, including its Skip, before showing the menu.
        yield return screen_level_up.Sequence (main_interface);

        yield return anim.CPlay ("GameoverShowMenu");
    }

    public System.Collections.IEnumerator SequenceHide ()
    {
        // Fetched here as well because Start may not have run yet if the screen was never active.
        if (anim == null)
            anim = GetComponent <AnimationAddon> ();

        if (hidden)
            yield break;
        hidden = true;

        yield return anim.CPlay ("GameoverHide");
        gameObject.SetActive (false);
    }
}
