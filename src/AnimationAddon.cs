/*
 * Plays named clips on a legacy Animation component, using main_animation when no name is given.
 * It remembers the first enabled state after starting a clip, and Goto, Stop and the CPlay
 * coroutine act on that state. OnValidate turns off automatic play, so clips run only through
 * Play.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Animation))]
public class AnimationAddon : MonoBehaviour
{
    Animation anim;
    AnimationState currently_playing;
    public string main_animation;
    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animation>();
    }

    /// <summary>
    /// Yields each frame until Stop clears the state or the Animation stops playing.
    /// </summary>
    public IEnumerator CPlay(string name)
    {
        Play(name);
        while (currently_playing != null && anim.isPlaying)
        {
            yield return true;
        }
    }

    /// <summary>
    /// Play may run before Start, so it fetches the component itself when needed.
    /// </summary>
    public void Play(string name = null)
    {
        if (name == null)
        {
            name = main_animation;
        }
        if(anim == null)
        {
            anim = GetComponent<Animation>();
        }
        anim.Play(name);
        foreach (AnimationState state in anim)
        {
            // If no state is enabled, currently_playing keeps its previous value.
            if (state.enabled)
            {
                currently_playing = state;
                break;
            }
        }
    }

    public void OnValidate()
    {
        GetComponent<Animation>().playAutomatically = false;
    }

    public void Goto(float dt)
    {
        if (currently_playing != null)
        {
            currently_playing.time = dt;
        }
    }

    public void Stop()
    {
        if (currently_playing == null)
        {
            return;
        }
        // Rewinds and disables the state, then clears it, so Goto and CPlay stop acting on it.
        currently_playing.time = 0f;
        currently_playing.enabled = false;
        currently_playing = null;
    }
}
