using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Purchasing;

public class SingletonGlobal : MonoBehaviour
{
	/* PUBLIC FIELD */
	public static SingletonGlobal instance;
	public bool paused;

	/* management of admob */
	private string adUnitIdBanner;
	private string adUnitIdVideo;

	private BannerView bannerView;
	private RewardBasedVideoAd video_ad;

	bool running_video_ad;
	bool video_ad_loaded;
	public bool video_ad_success;

	/* data */
	public DataUser data;

	public List<Character> characters = new List<Character>();

	public int add_to_index = -1;

	[Serializable]
	public class Character
	{
		public string code;
		public string name;
		public bool unlocked_by_default;
		public bool unlocked;
		public bool special_ost;
		public int unlock_cost;
		public Sprite display;
		public List<Sprite> sprites;
		public float sx = 1f, sy = 1f;
	}

	/* STATIC METHOD */
	public static bool IsPaused()
	{
		if (instance == null)
		{
			return false;
		}

		return instance.paused;
	}

	/* UNITY METHOD */
	void Awake ()
	{
		CheckSingleton();
		if (gameObject.activeSelf)
		{
			Setup ();
		}
	}

	void Update ()
	{
		CheckSingleton ();
	}

	/* PUBLIC METHOD */

	public void RequestBanner()
	{
		if (data.premium)
		{
			return;
		}

		if (adUnitIdBanner == null || adUnitIdBanner == string.Empty || adUnitIdBanner == "unused")
		{
			return;
		}

		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();

		// Load the banner with the request.
		bannerView.Hide ();
		bannerView.LoadAd(request);
		bannerView.Show ();
	}

	public void ClearBanner()
	{

		if (adUnitIdBanner == null || adUnitIdBanner == string.Empty || adUnitIdBanner == "unused")
		{
			return;
		}

		bannerView.Hide ();
	}

	public void PrepareVideoAd()
	{
		AdRequest request = new AdRequest.Builder().Build();
		video_ad.LoadAd (request, adUnitIdVideo);
	}

	public IEnumerator RunVideoAd()
	{
		video_ad_success = false;

		if (adUnitIdVideo == null || adUnitIdVideo == string.Empty || adUnitIdVideo == "unused")
		{
			yield break;
		}

		running_video_ad = true;
		video_ad_loaded = false;
		PrepareVideoAd ();

		while (running_video_ad)
		{
			if (! video_ad_loaded)
			{
				if (video_ad.IsLoaded())
				{
					video_ad_loaded = true;
					video_ad.Show ();
				}
			}
			yield return true;
		}
	}

	/* EDITOR */
	void OnValidate()
	{
		if (add_to_index >= 0)
		{
			if (add_to_index < characters.Count)
			{
				characters.Insert (add_to_index, new Character ());
			}

			add_to_index = -1;
		}
	}

	/* INTERNAL METHOD */
	void CheckSingleton()
	{
		if (instance == null)
		{
			instance = this;
		}

		if (instance != null && instance != this)
		{
			gameObject.SetActive (false);
		}
	}

	public void SetupData()
	{
		DataUser.SetupProgressRequired (35, 1.18f, 32000);

		string data_string = PlayerPrefs.GetString ("data", "{}");

		data = JsonUtility.FromJson<DataUser> (data_string);

		SetVolume(data.volume);
		CheckCharacterUnlockStatus ();

		if (data.premium)
		{
			SetPremiumMode ();
		}
	}

	void CheckCharacterUnlockStatus()
	{
		foreach (string unlocked_code in data.unlocked_list)
		{
			Character c = characters.Find (delegate(Character x)
			{
				return x.code == unlocked_code;
			});

			c.unlocked = true;
		}
	}

	public void AddPremiumReward()
	{
		if (! data.premium)
		{
			return;
		}

		if (data.premium_reward_claimed)
		{
			return;
		}

		data.premium_reward_claimed = true;
		data.points += DataUser.PREMIUM_REWARD;
	}

	public void SetPremiumMode()
	{
		data.premium = true;
		AddPremiumReward ();
		SaveData ();
	}

	public void LockPremiumMode()
	{
		data.premium = false;
		SaveData ();

		foreach (Character c in characters)
		{
			c.unlocked = c.unlocked_by_default;
		}
		CheckCharacterUnlockStatus ();
	}

	public void SetVolume(float vol)
	{
		vol = Mathf.Clamp01 (vol);

		AudioListener.volume = vol;
		data.volume = data.muted_volume = vol;
	}

	public void Mute()
	{
		data.muted_volume = data.volume;
		AudioListener.volume = data.volume = 0f;
	}

	public void Unmute()
	{
		data.volume = data.muted_volume;
		AudioListener.volume = data.volume;
	}

	public void UnlockCharacter(string code)
	{
		Character c = characters.Find (delegate(Character x)
			{
				return x.code == code;
			});

		if (c.unlocked) // character already unlocked/purchased
		{
			return;
		}

		if (data.unlocked_list.Contains(code))
		{
			c.unlocked = true;
			return;
		}

		int cost = c.unlock_cost;


		if (cost > data.points) // cant afford it
		{
			return;
		}

		data.points -= cost;
		c.unlocked = true;
		data.unlocked_list.Add (code);

		SaveData ();
	}

	public void Report(int distance)
	{
		data.total_distance += distance;

		distance += data.progress;
		data.progress = 0;

		while (distance > 0 && data.level < DataUser.PROGRESS_REQUIRED.Length)
		{
			int d = DataUser.PROGRESS_REQUIRED [data.level];

			if (distance >= d)
			{
				distance -= d;
				data.level += 1;
				data.points += DataUser.POINT_PER_LEVEL;
			}
			else
			{
				data.progress = distance;
				distance = 0;
			}
		}

		if (data.level >= DataUser.PROGRESS_REQUIRED.Length)
		{
			data.progress = 0;
			data.tmp_progress = 1f;
		}
		else
		{
			data.tmp_progress = (float)data.progress / DataUser.PROGRESS_REQUIRED [data.level];
		}

		SaveData ();
	}

	void SaveData()
	{
		string data_string = JsonUtility.ToJson (data);
		PlayerPrefs.SetString ("data", data_string);
		PlayerPrefs.Save ();
	}

	public void ClearData()
	{
		data = JsonUtility.FromJson<DataUser>("{}");
		SaveData ();

		foreach (Character c in characters)
		{
			c.unlocked = c.unlocked_by_default;
		}

		data.volume = AudioListener.volume;
	}


	void OnApplicationQuit()
	{
		SaveData ();
	}

	/* SETUP */

	void Setup()
	{
	    #if UNITY_ANDROID
		adUnitIdBanner = "ca-app-pub-0000000000000000/0000000000";
		adUnitIdVideo = "ca-app-pub-0000000000000000/1111111111";
		MobileAds.Initialize ("ca-app-pub-0000000000000000~0000000000");
		#else
		adUnitIdBanner = "unused";
		adUnitIdVideo = "unused";
		#endif

		bannerView = new BannerView(adUnitIdBanner, AdSize.Banner, AdPosition.Bottom);
		bannerView.Hide ();

		video_ad = RewardBasedVideoAd.Instance;

		video_ad.OnAdFailedToLoad += delegate(object sender, AdFailedToLoadEventArgs e)
		{
			running_video_ad = false;
		};

		video_ad.OnAdClosed += delegate(object sender, EventArgs e)
		{
			running_video_ad = false;
		};

		video_ad.OnAdRewarded += delegate(object sender, Reward e)
		{
			video_ad_success = true;
			running_video_ad = false;
		};



		SetupData ();
	}
}
