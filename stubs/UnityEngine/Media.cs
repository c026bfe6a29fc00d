// Stand-in for the Unity engine: sprites, sounds and animations. Nothing is drawn or heard: each
// clip that an Animation plays and each sound that an AudioSource starts is said with Debug.Log.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite (string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
        public AudioClip (string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        bool playing, paused;
        float time;

        public bool isPlaying => playing && !paused;

        public void Play ()
        {
            if (clip is null)
            {
                return;
            }
            playing = true;
            paused = false;
            time = 0f;
            Debug.Log ($"sound {name}: {clip.name}");
        }

        public void Stop () => playing = paused = false;

        public void Pause () => paused = playing;

        public void UnPause () => paused = false;

        internal void Advance (float delta)
        {
            if (isPlaying && (time += delta) >= clip.length)
            {
                time -= clip.length;
                playing = loop;
            }
        }
    }

    public class AnimationClip : Object
    {
        /// <summary>
        /// The length is given to the constructor here, whereas a Unity AnimationClip takes no
        /// length and works it out from its keys.
        /// </summary>
        public AnimationClip (float length)
        {
            this.length = length;
        }

        public float length { get; }
    }

    public class AnimationState
    {
        public string name;
        public float length;
        public bool enabled;
        public float time;
    }

    public class Animation : Behaviour, IEnumerable
    {
        public bool playAutomatically = true;
        List<AnimationState> states = new List<AnimationState> ();

        public bool isPlaying => states.Exists (state => state.enabled);

        public void AddClip (AnimationClip clip, string newName) => states.Add (new AnimationState { name = newName, length = clip.length });

        // Starts that clip from time 0 and stops the others; a clip it doesn't hold plays nothing.
        public bool Play (string animation)
        {
            var played = states.Find (state => state.name == animation);
            if (played == null)
            {
                return false;
            }
            foreach (var state in states)
            {
                state.enabled = false;
            }
            played.enabled = true;
            played.time = 0f;
            Debug.Log ($"anim {name}: {animation}");
            return true;
        }

        public IEnumerator GetEnumerator () => states.GetEnumerator ();

        /// <summary>
        /// Every enabled clip plays once and stops when its time reaches its length, because no
        /// wrap mode is kept. In Unity, a clip whose wrap mode is Loop would keep playing.
        /// </summary>
        internal void Advance (float delta)
        {
            foreach (var state in states)
            {
                if (state.enabled && (state.time += delta) >= state.length)
                {
                    state.enabled = false;
                    state.time = 0f;
                }
            }
        }

        internal override void Cloned () => states = states.ConvertAll (state => new AnimationState { name = state.name, length = state.length });
    }
}
