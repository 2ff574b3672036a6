/*
 * Fronts the one ad network for the game. Awake starts it, unless the publishing platform is
 * Underground or Premium, and keeps this object across scene loads. Show calls check readiness and
 * the saved ad-removal flag. The network's listeners call PauseGame when an ad shows, then
 * InterstitialFinished or RewardedFinished when it ends, which resume the game. PlayerPrefs keeps
 * the purchase flag, an interstitial call counter and a reward counter held between 0 and 10.
 */
using UnityEngine;
using System;

public class TGMediation : MonoBehaviour
{
    #region NETWORK ENUMS

    public enum AdType
    {
        EMPTY_ADTYPE,
        GROUP_BANNER,
        GROUP_INTERSTITIAL,
        GROUP_REWARDED,
    }

    public enum NetworkType
    {
        EMPTY_NETWORK,
        ADCOLONY_INTERSTITIAL,
        ADCOLONY_REWARDED,
        ADMOB_BANNER,
        ADMOB_INTERSTITIAL,
        ADMOB_SMART,
        APPLOVIN_BANNER,
        APPLOVIN_INTERSTITIAL,
        APPLOVIN_REWARDED,
        CHARTBOOST_INTERSTITIAL,
        CHARTBOOST_REWARDED,
        HEYZAP_INTERSTITIAL,
        HEYZAP_REWARDED,
        HEYZAP_VIDEO,
        MOPUB_BANNER,
        MOPUB_INTERSTITIAL,
        UNITYADS_REWARDED,
        UNITYADS_VIDEO,
    }
    #endregion
	
	
	static string REWARDED_COUNT = "REWARDED_COUNT";
	
	static string REWARDED_INITIALIZED = "REWARDED_INITIALIZED";
	
	static int REWARDED_START_COUNT = 10;
	
	static int REWARDED_MAX_COUNT = 10;
	
	public static event Action onRewardedFinish;
	static string REMOVE_ADS_PURCHASED = "REMOVE_ADS_PURCHASED";
	
	void Awake ()
	{
       // Setup fetches ads and shows then hides the banner, so the HideAds call here keeps the
       // banner off until ShowBanner is called.
       if(PublishSettingsController.publishingPlatform.platformType != PublishingPlatform.PlatformType.Underground)
        {
            if(PublishSettingsController.publishingPlatform.platformType != PublishingPlatform.PlatformType.Premium)
            {
                TGHeyZap.Setup();
                TGHeyZap.HideAds();
            }
        }

        DontDestroyOnLoad(gameObject);
	}
	
	public static void PurchaseRemoveAds()
	{
		PlayerPrefs.SetInt(REMOVE_ADS_PURCHASED,1);
		PlayerPrefs.Save();
		HideBanner();
	}
	
	public static bool ShouldShowAds()
	{
		// GetInt gives 0 for a missing key, so ads show until PurchaseRemoveAds stores 1.
		return PlayerPrefs.GetInt(REMOVE_ADS_PURCHASED) == 1 ? false: true;
	}
	
	public static float GetBannerHeight()
	{
        return TGHeyZap.GetBannerHeight();
	}
	public static void RewardedFinished (bool earnedRewarded)
	{
		// The game resumes on every finish, earned or not; the event fires only for an earned
		// reward with at least one subscriber.
		ResumeGame();
		
		if (earnedRewarded && onRewardedFinish != null)			
		{
			onRewardedFinish();			
		}
	}
	
	public static void InterstitialFinished ()
	{
		ResumeGame();
	}
	
	public static void HideBanner ()
	{
        TGHeyZap.HideAds();
	}
	
	public static void ShowBanner ()
	{
		if (ShouldShowAds())
		{
            TGHeyZap.ShowAds();
		}
    }
	
	public static void ShowRewarded ()
	{
        if(TGHeyZap.isReadyRewarded())
        {
            TGHeyZap.ShowRewarded();
        }
	}
	
	public static void ShowInterstitial ()
	{
        // The counter persists across sessions and rises on every call, even when ads are removed.
        // Calls 1, 3, 5 and 7 return; 2, 4 and 6 show an interstitial; 8 resets the counter to 1
        // and tries a video, so the next call makes it 2 again.
        int c = PlayerPrefs.GetInt("TGMEDIATION_INTERSTITIAL_COUNT");
        c++;

        PlayerPrefs.SetInt("TGMEDIATION_INTERSTITIAL_COUNT", c);
        PlayerPrefs.Save();

        if (c == 1)
        {
            return;
        }

        if (c % 2 !=0)
        {
            return;
        }
        

        if (c > 6)
        {
            PlayerPrefs.SetInt("TGMEDIATION_INTERSTITIAL_COUNT", 1);
            PlayerPrefs.Save();
            ShowVideo();
            return;
        }

        if (ShouldShowAds() && TGHeyZap.isReadyInterstitial())
        {
            TGHeyZap.ShowInterstitial();
        }
    }
	
	public static void ShowVideo ()
	{
		if (ShouldShowAds())
		{
            if(TGHeyZap.isReadyVideo())
            {
                TGHeyZap.ShowVideo();
            }
        }
	}

    public static bool isReadyBanner ()
    {
        return TGHeyZap.isReadyBanner();
    }
	
	public static bool isReadyRewarded ()
	{
        if (PublishSettingsController.publishingPlatform.platformType == PublishingPlatform.PlatformType.Underground) return false;        
		return TGHeyZap.isReadyRewarded();
	}		
	
	public static bool isReadyInterstitial ()
	{
        return TGHeyZap.isReadyInterstitial();
    }
	
	public static bool isReadyVideo ()
	{
        return TGHeyZap.isReadyVideo();
    }
	
	public static void PauseGame ()
	{
		Time.timeScale = 0;
		AudioListener.pause = true;		
	}
	
	public static void ResumeGame ()
	{
		Time.timeScale = 1;
		AudioListener.pause = false;
	}
	
	public static void SetRewardCount (int qtd)
	{
		// Clamps to the range 0 to 10, so 15 is stored as 10 and -3 as 0.
		if (qtd > REWARDED_MAX_COUNT)
			qtd = REWARDED_MAX_COUNT;
		if (qtd < 0)
			qtd = 0;
		
		PlayerPrefs.SetInt(REWARDED_COUNT, qtd);
		PlayerPrefs.Save();
	}		
	
	public static int GetRewardCount ()
	{
		return PlayerPrefs.GetInt(REWARDED_COUNT);
	}
	
	public static void AddRewardCount (int qtd)
	{
		// Example: 7 plus 5 is 12, which is stored as 10.
		int currentRewardedCount = GetRewardCount() + qtd;
		if (currentRewardedCount > REWARDED_MAX_COUNT)
			currentRewardedCount = REWARDED_MAX_COUNT;
		if (currentRewardedCount < 0)
			currentRewardedCount = 0;
		
		PlayerPrefs.SetInt(REWARDED_COUNT, currentRewardedCount);
		PlayerPrefs.Save();
	}
	
	public static void SetRewardToMax ()
	{
		// Adding the full 10 to any stored count from 0 to 10 lands on the cap of 10.
		AddRewardCount(REWARDED_MAX_COUNT);
	}
	
	void Start ()
	{
		// Runs once per install: the flag is missing on first launch, so the count starts at 10,
		// and the Save in SetRewardCount also writes the flag.
		if (PlayerPrefs.GetInt(REWARDED_INITIALIZED) == 0 )
		{
			PlayerPrefs.SetInt(REWARDED_INITIALIZED,1);
			SetRewardCount(REWARDED_START_COUNT);
		}		
    }
}
