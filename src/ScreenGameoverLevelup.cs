/*
 * Shows level progress after a run. Sequence reads the level and progress, calls
 * main_interface.ReportScore, reads them again, and then animates the bar from the old state to
 * the new one. Each level gained fills the bar, bumps the level text and the credit total, and
 * plays a level-up animation. The screen then waits for Skip before hiding.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;

[RequireComponent(typeof(AnimationAddon))]
public class ScreenGameoverLevelup : MonoBehaviour
{
    public RectTransform levelupFill;
    public Text level_text;

    public Text reward_credit_text;

    private AnimationAddon anim;

    private bool skipped = false;

	void Start ()
    {
	}

    /// <summary>
    /// Runs its body once, because anim stays set afterwards; the width measured then is the 100%
    /// bar width.
    /// </summary>
    private void Setup ()
    {
        if (anim != null)
            return;

        anim = GetComponent <AnimationAddon> ();

        levelupFillSize = levelupFill.rect.width;
        levelupFillRect = levelupFill.sizeDelta;
    }

    public void Skip ()
    {
        skipped = true;
    }

    private float levelupFillSize;
    private Vector2 levelupFillRect;
    public System.Collections.IEnumerator Sequence (UserInterface main_interface)
    {
        gameObject.SetActive (true);
        Setup ();

        // These are read before ReportScore and again after it, so the difference gives the
        // progress this run earned.
        var from_level = SingletonGlobal.instance.data.level;
        var old_percent = SingletonGlobal.instance.data.tmp_progress;

        level_text.text = from_level.ToString ();
        levelupFillRect.x = levelupFillSize * old_percent;
        levelupFill.sizeDelta = levelupFillRect;

        main_interface.ReportScore ();

        var curr_level   = SingletonGlobal.instance.data.level;
        var new_percent  = SingletonGlobal.instance.data.tmp_progress;
        var have_change = (from_level != curr_level) || (old_percent != new_percent);

        yield return anim.CPlay ("GameoverShowLevelup");

        var duration = 0.7f;
        var delta = 0f;

        var from_percent = old_percent;
        int credit_count = 0;
        if (have_change) {
            // From level 3 at 0.6 to level 5 at 0.2: 0.6→1 (label 4, 1 credit), 0→1 (label 5, 2
            // credits), then 0→0.2, where from_level becomes 6 and passes curr_level, so there is
            // no extra level-up.
            while (from_level <= curr_level) {
                delta = 0;
                var to_percent = from_level < curr_level ? 1 : new_percent;
                while (delta < duration) {
                    // Each segment takes 0.7 s; capping delta lands the last frame exactly on
                    // to_percent.
                    delta = Mathf.Min (duration, delta + Time.deltaTime);
                    levelupFillRect.x = levelupFillSize * Mathf.Lerp (from_percent, to_percent, delta / duration);
                    levelupFill.sizeDelta = levelupFillRect;

                    yield return true;
                }

                from_percent = 0;
                from_level++;

                if ((to_percent == 1) && (from_level <= curr_level)) {
                    level_text.text = from_level.ToString ();

                    credit_count++;
                    reward_credit_text.text = (credit_count * DataUser.POINT_PER_LEVEL).ToString ();

                    anim.Play ("GameoverLevelup");
                }
            }
        }

        // Reset after the bar finishes, so a Skip pressed during the animation is discarded.
        skipped = false;
        while (!skipped)
            yield return true;

        yield return anim.CPlay ("GameoverHideLevelup");

        gameObject.SetActive (false);
    }
}
