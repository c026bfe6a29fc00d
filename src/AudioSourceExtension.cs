/*
 * Coroutines that fade an AudioSource's volume linearly to a target, advancing each frame by
 * Time.deltaTime; the three-volume form first snaps to the start volume.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public static class AudioSourceExtension
{
	public static IEnumerator TurnTo(this AudioSource src, float volume, float duration)
	{
		float delta = 0f;
		float from_volume = src.volume;

		// With a duration of zero or less the loop never runs and the volume is left as it was.
		while (delta < duration)
		{
			delta += Time.deltaTime;

			src.volume = Mathf.Lerp (from_volume, volume, Mathf.Min (delta / duration));
			yield return true;
		}
	}

	public static IEnumerator TurnTo(this AudioSource src, float volume_from, float volume_to, float duration)
	{
		src.volume = volume_from;
		yield return src.TurnTo (volume_to, duration);
	}
}
