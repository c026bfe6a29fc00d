/*
 * Cycles a SpriteRenderer through a sprite array, one frame every ratio seconds, halting while the
 * global pause flag is set or its own enabled flag is cleared. A random start offset keeps copies
 * out of step, and OnValidate shows the first sprite in the editor.
 */
using UnityEngine;

[RequireComponent (typeof(SpriteRenderer))]
public class SpriteRendererAnimAddon : MonoBehaviour
{
	public Sprite[] sprites;
	SpriteRenderer spriteRenderer;
	float delta;

	public float ratio = 0.3f;

	int index;
	[HideInInspector]
	public bool enabled = true;

	void Start()
	{
		spriteRenderer = GetComponent<SpriteRenderer> ();

		// The offset lies between 0 and ratio, so the first frame change comes sooner than a full
		// period.
		delta = UnityEngine.Random.value * ratio;

		if (sprites.Length >= 1)
		{
			spriteRenderer.sprite = sprites [0];
		}
	}

	void Update()
	{
		if (SingletonGlobal.IsPaused ())
		{
			return;
		}

		if (!enabled)
		{
			return;
		}

		if (sprites == null || sprites.Length < 1)
		{
			return;
		}

		this.delta += UnityEngine.Time.deltaTime;

		// The loop catches up after long frames: with ratio 0.3 and delta 0.7, two frames advance
		// and 0.1 carries over.
		while (this.delta > ratio)
		{
			this.IncrementSprite ();
			this.delta -= ratio;
		}
	}

	void IncrementSprite()
	{
		index++;

		if (index >= sprites.Length)
		{
			index -= sprites.Length;
		}

		spriteRenderer.sprite = sprites [index];
	}

	void OnValidate()
	{
		if (spriteRenderer == null)
		{
			spriteRenderer = GetComponent<SpriteRenderer> ();
		}

		if (sprites == null || sprites.Length < 1)
		{
			return;
		}
		spriteRenderer.sprite = sprites [0];
	}
}
