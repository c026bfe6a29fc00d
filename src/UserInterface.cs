/*
 * Runs the game's screen flow as chained coroutines: intro, main menu, character select and
 * unlock, replay, game over and continue. Each step waits for a named clip on the attached
 * Animation to finish, with music fades, sound-pool toggles, banner calls and the SingletonGlobal
 * pause flag set at fixed points between clips. Scores go from SetScore into current_score and are
 * forwarded once by ReportScore.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

[RequireComponent (typeof(Animation))]
public class UserInterface : MonoBehaviour
{
	public IAPFacade iap_facade;

	public Transform purchase_premium_button;

	public AudioSource audio_bgm;
	public AudioSource audio_bgm_ingame;

	float main_bgm_volume = 0.25f;

	/// <summary>
	/// The track that the in-game fades act on; PlayWithCharacter sets it to audio_bgm for
	/// special_ost characters, else audio_bgm_ingame.
	/// </summary>
	public AudioSource current_ingame_bgm;

	/// <summary>
	/// Continues left in the current run; Replay rerolls it and SequenceContinue spends it.
	/// </summary>
	public int continue_count = 1;

	public SoundPool crash_sound;

	public AnimationAddon demo_animation;
	public LevelRunner level_runner;

	public ScreenGameover screen_gameover;
	public ScreenOption screen_option;
	public ScreenIAP screen_iap;
	public ScreenTutorial screen_tutorial;

	[Header ("Select character and unlock character")]
	public SelectCharacterScreen screen_select_character;
	public ScreenPurchaseCharacter screen_purchase_character;

	public bool skipped;

	int current_score;

	public Transform sound_pools_container;
	List<SoundPool> sound_pools = new List<SoundPool>();

	public Text text_difficulty;
	public Text text_score;
	public Text text_final_score;


	// Use this for initialization
	IEnumerator Start ()
	{
		screen_select_character.on_selected = PlayWithCharacter;

		// sound_pools stays empty until this wait ends, so toggles made before then reach no
		// pools.
		yield return new WaitForSeconds (0.5f);
		sound_pools_container.GetComponentsInChildren<SoundPool> (sound_pools);

		if (skipped)
		{
			this.Replay ();
		}
		else
		{
			StartCoroutine (SequenceIntro());
		}
	}

	/// <summary>
	/// Yields each frame until the Animation reports nothing playing, so callers chaining these
	/// with yield return get clips strictly one after another.
	/// </summary>
	IEnumerator Play (string name)
	{
		var anim = GetComponent<Animation>();
		anim.Play (name);

		while (anim.isPlaying)
		{
			yield return true;
		}
	}

	/// <summary>
	/// Only the first pass, before the IAP facade is initialised, runs Init, waits on the IAP
	/// screen and refreshes premium status; later passes return at once.
	/// </summary>
	IEnumerator SequenceCheckForIAP()
	{
		if (iap_facade.IsInitialized ())
		{
			yield break;
		}

		iap_facade.Init ();

		yield return this.screen_iap.CShow ();

		this.CheckPremiumStatus ();
	}

	public void ResetIAP()
	{
		StartCoroutine (SequenceResetIAP());
	}

	public IEnumerator SequenceResetIAP()
	{
		iap_facade.ReInitialize ();

		yield return this.screen_iap.CShow ();
	}

	IEnumerator SequenceIntro()
	{
		yield return Play("CleanUp");
		yield return Play ("BlackBackground");
		yield return Play ("FadeIn");
		demo_animation.Stop ();
		demo_animation.Play (null);

		yield return this.SequenceCheckForIAP ();
		yield return this.TurnupBgm (0.3f);

		yield return Play ("ShowMainMenu");
	}

	IEnumerator SequenceGoToMainmenu()
	{
		SingletonGlobal.instance.ClearBanner ();

		yield return Play("Disable");
		yield return Play ("FadeOut");
		yield return Play ("CleanUp");

		yield return Play ("FadeInToWhite");
		demo_animation.Stop ();
		demo_animation.Play (null);

		yield return this.SequenceCheckForIAP ();
		yield return this.TurnupBgm (0.3f);

		yield return Play ("ShowMainMenu");
	}

	IEnumerator TurnupBgm(float max_volume = 0.3f)
	{
		audio_bgm.Play ();
		audio_bgm.loop = true;
		yield return audio_bgm.TurnTo (0f, max_volume, 0.5f);
	}

	/// <summary>
	/// TurnTo snaps to max_volume before fading, so the fade starts there whatever the current
	/// volume; Stop follows once the track is silent.
	/// </summary>
	IEnumerator TurndownBgm(float max_volume = 0.3f)
	{
		if (audio_bgm.isPlaying)
		{
			yield return audio_bgm.TurnTo (max_volume, 0f, 0.5f);
			audio_bgm.Stop ();
		}
	}

	IEnumerator TurnupIngameBgm(float max_volume = 0.8f)
	{
		current_ingame_bgm.Play ();
		current_ingame_bgm.loop = true;
		yield return current_ingame_bgm.TurnTo (0f, max_volume, 0.5f);
		yield return true;
	}

	IEnumerator TurndownIngameBgm(float max_volume = 0.8f)
	{

		if (current_ingame_bgm.isPlaying)
		{
			yield return current_ingame_bgm.TurnTo (max_volume, 0f, 0.5f);
			current_ingame_bgm.Stop ();
		}
		yield return true;
	}

	public void GoToMainmenu()
	{
		this.ReportScore ();
		StartCoroutine (SequenceGoToMainmenu ());
	}

	/// <summary>
	/// Keeps the score for ReportScore and writes difficulty and metres to the HUD and game-over
	/// texts.
	/// </summary>
	public void SetScore(int difficulty, int score)
	{
		current_score = score;
		text_difficulty.text = difficulty.ToString ();
		text_score.text = score.ToString () + "m";
		text_final_score.text = score.ToString () + "m";
	}

	public void ShowGameover(string ending = null)
	{
		screen_gameover.Setup (current_score, ending);
		StartCoroutine (SequenceShowGameover ());
	}

	/// <summary>
	/// crash_sound is enabled after the loop, so it still plays if it is one of the pools just
	/// disabled. The pause flag is set only once the game-over screen is shown.
	/// </summary>
	IEnumerator SequenceShowGameover()
	{
		foreach (SoundPool s in sound_pools)
		{
			s.Disable ();
		}

		crash_sound.Enable ();
		crash_sound.Play ();

		yield return TurndownIngameBgm ();

		yield return Play ("HideOption");

		yield return screen_gameover.SequenceShow ();
		SingletonGlobal.instance.paused = true;
	}

	public void Continue()
	{
		StartCoroutine (SequenceContinue ());
	}

	IEnumerator SequenceContinue()
	{
		// Without a continue, or when the video ends unrewarded, the game-over menu follows. A
		// reward hides the game-over screen, starts music without waiting for it, re-enables
		// pools, clears the pause and resumes the runner.
		if (continue_count > 0)
		{
			--continue_count;
			yield return SingletonGlobal.instance.RunVideoAd ();

			if (SingletonGlobal.instance.video_ad_success)
			{
				yield return screen_gameover.SequenceHide ();

				StartCoroutine (TurnupIngameBgm ());
				foreach (SoundPool s in sound_pools)
				{
					s.Enable ();
				}

				SingletonGlobal.instance.paused = false;
				level_runner.Continue ();
			}
			else
			{
				yield return screen_gameover.SequenceMenu ();
			}
		}
		else
		{
			yield return screen_gameover.SequenceMenu ();
		}
	}

	public void SelectCharacter()
	{
		StartCoroutine (SequenceSelectCharacter ());
	}

	IEnumerator SequenceSelectCharacter()
	{
		yield return Play ("HideMainmenuNav");
		yield return Play ("ShowMainmenuSelectCharacter");
	}

	void PlayWithCharacter(SingletonGlobal.Character character, SelectCharacterEntry entry)
	{
		if (character.unlocked)
		{
			level_runner.SetCharacter (character);
			current_ingame_bgm = character.special_ost ? audio_bgm : audio_bgm_ingame;
			this.Replay ();
		}
		else
		{
			this.StartCoroutine (SequenceUnlockCharacter(character, entry));
		}
	}

	IEnumerator SequenceUnlockCharacter(SingletonGlobal.Character character, SelectCharacterEntry entry)
	{
		yield return screen_purchase_character.Sequence (character, entry);
	}

	public void Replay ()
	{
		this.ReportScore ();

		// Random.Range(0, 10) gives 0 to 9, so 3 to 9 grant one continue: a 70 percent chance per
		// replay.
		this.continue_count = UnityEngine.Random.Range(0, 10) > 2 ? 1: 0;
		StartCoroutine (SequenceReplay ());
	}

	/// <summary>
	/// Zeroing after the report keeps a later Replay or GoToMainmenu from counting the same run
	/// twice.
	/// </summary>
	public void ReportScore()
	{
		if (current_score <= 0)
		{
			return;
		}

		SingletonGlobal.instance.Report (current_score);
		current_score = 0;
	}

	/// <summary>
	/// The level is reset and unpaused before the banner request and fade-in, and pools are enabled
	/// only after the in-game music has faded up.
	/// </summary>
	IEnumerator SequenceReplay()
	{
		SingletonGlobal.instance.ClearBanner ();

		yield return Play("Disable");

		yield return TurndownBgm ();

		yield return Play ("FadeOut");
		yield return screen_gameover.SequenceHide ();

		yield return Play ("CleanUp");

		yield return Play ("ShowIngameUI");

		level_runner.Reset ();
		SingletonGlobal.instance.paused = false;

		SingletonGlobal.instance.RequestBanner ();
		yield return Play ("FadeIn");

		yield return TurnupIngameBgm ();
		foreach (SoundPool s in sound_pools)
		{
			s.Enable ();
		}

		yield return screen_tutorial.Show ();
	}

	public void ShowOptions()
	{
		StartCoroutine (screen_option.Sequence());
	}

	public void PurchaseFullGame()
	{
		iap_facade.PurchaseFullgame ();
	}

	public void CheckPremiumStatus()
	{
		bool premium_status = SingletonGlobal.instance.data.premium;

		purchase_premium_button.gameObject.SetActive (! premium_status);
		screen_select_character.Reset ();
	}

	public void RestoreTransaction()
	{
		StartCoroutine (SequenceRestoreTransaction ());
	}

	public IEnumerator SequenceRestoreTransaction()
	{
		iap_facade.RestorePurchases ();

		yield return this.screen_iap.CShow ();
	}

	void OnDestroy()
	{
	}
}
