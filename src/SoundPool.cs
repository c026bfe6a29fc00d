/*
 * Keeps a fixed number of child AudioSources, each given a random clip from sounds at Start. Play
 * starts one idle source picked in shuffled order, so repeated plays vary and at most count sounds
 * overlap; Disable stops all sources and blocks Play until Enable.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundPool : MonoBehaviour
{
	public int count = 4;

	[Range (0f, 1f)]
	public float volume = 1f;
	public AudioClip[] sounds;

	private List<AudioSource> sources = new List<AudioSource> (); 
	private bool disabled;

	void Start ()
	{
		for (int i = 0; i < count; i++)
		{
			GameObject go = new GameObject ("audio source", new System.Type[]{ typeof(AudioSource) });
			var src = go.GetComponent<AudioSource> ();

			go.transform.SetParent (transform);
			// The clip is chosen once per source, so the pool plays only the clips drawn here.
			src.clip = sounds [Random.Range (0, sounds.Length)];
			src.volume = this.volume;
			src.playOnAwake = false;

			sources.Add (src);
		}
	}

	public void Play()
	{
		if (disabled)
		{
			return;
		}

		var tmp_list = new List<AudioSource> (sources);
		// Shuffling a copy leaves the pool's order intact; if every source is busy the loop finds
		// none idle and nothing plays.
		tmp_list.Shuffle ();

		foreach (var it in tmp_list)
		{
			if (it.isPlaying)
			{
				continue;
			}

			it.Play ();
			break;
		}
	}

	public void Enable()
	{
		disabled = false;
	}

	public void Disable()
	{
		disabled = true;

		foreach (var it in sources)
		{
			it.Stop ();
		}
	}

	public void Pause()
	{
		foreach (var it in sources)
		{
			it.Pause ();
		}
	}

	public void Resume()
	{
		foreach (var it in sources)
		{
			it.UnPause ();
		}
	}
}
