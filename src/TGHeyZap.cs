using UnityEngine;
using System;
using Heyzap;

public class TGHeyZap : MonoBehaviour
{
	public static bool initialized = false;
	
	
    static bool _isReadyBanner;
    static bool _isReadyInterstitial;
    static bool _isReadyRewarded;
    static bool _isReadyVideo;

    static bool _shouldShowBanner;

    public static void Setup()
    {
        if(initialized == false)
        {
            initialized = true;

            HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", 0);

           
            //start listening gameobject
            GameObject listener = new GameObject("TGHeyZapListener");
			
			#if UNITY_EDITOR
			#else
            if (!Debug.isDebugBuild)
            {
                HeyzapAds.HideDebugLogs();
                HeyzapAds.HideThirdPartyDebugLogs();                
            }
			#endif
			
            DontDestroyOnLoad(listener);
            listener.AddComponent<TGHeyZap>();

            SetupVideo();
            SetupInterstitial();
            SetupRewarded();

            ShowAds();
            HideAds();
        }
    }
	

    public static void SetupVideo()
    {
        HZVideoAd.Fetch();
    }

    public static void SetupInterstitial()
    {
        HZInterstitialAd.Fetch();
    }

    public static void SetupRewarded()
    {
        HZIncentivizedAd.Fetch();
    }

    void Awake()
    {
        SetInterstitialListeners();
        SetRewardedListeners();
        SetVideoListeners();
        SetAdListeners();
    }

    public static void ShowAds()
    {       
		HZBannerAd.Destroy();
        HZBannerAd.ShowWithOptions(new HZBannerShowOptions
            {
                Position = "top"
            });

        _shouldShowBanner = true;
    }
	
    public static void HideAds()
    {
        HZBannerAd.Hide();
        _shouldShowBanner = false;
    }

    public static float GetBannerHeight()
    {
        var dim = new Rect(0, 0, 0, 0);
        if (HZBannerAd.GetCurrentBannerDimensions(ref dim))
        {
            return dim.height;
        }
        return 0f;
    }
	
	public void SetAdListeners() {
		// Define the listener.
		HZBannerAd.AdDisplayListener listener = delegate(string adState, string adTag) {
            if ( adState.Equals("show")){
                _isReadyBanner = true;
            }
            if ( adState.Equals("hide") ){
                
            }
            if ( adState.Equals("click") ) {
                
            }
            if ( adState.Equals("failed") ){
                _isReadyBanner = false;
            }
            if ( adState.Equals("available") ){
                _isReadyBanner = true;
            }
            if  ( adState.Equals("fetch_failed") ){
                _isReadyBanner = false;
            }
            if  ( adState.Equals("audio_starting") ){
                
            }
            if  ( adState.Equals("audio_finished") ){
                
            }
			
		};
		
		// Set the listener for any banner shows, clicks and hides that happen.
		HZBannerAd.SetDisplayListener(listener);
		
		if (!_shouldShowBanner){
			HideAds();
		}
		else if ( isReadyBanner()){
			ShowAds();
		}
	}
	
	public void SetVideoListeners ()
	{
		// Define the listener.
		HZVideoAd.AdDisplayListener listener = delegate(string adState, string adTag) {
			if ( adState.Equals("show")){
                _isReadyVideo = false;
                HZVideoAd.Fetch();
                TGMediation.PauseGame();
            }
            if ( adState.Equals("hide") ){
                TGMediation.InterstitialFinished();
            }
            if ( adState.Equals("click") ) {
                TGMediation.InterstitialFinished();
            }
            if ( adState.Equals("failed") ){
                _isReadyVideo = false;
                TGMediation.InterstitialFinished();
            }
            if ( adState.Equals("available") ){
                _isReadyVideo = true;
            }
            if  ( adState.Equals("fetch_failed") ){
                _isReadyVideo = false;
                TGMediation.ResumeGame();
            }
            if  ( adState.Equals("audio_starting") ){
                AudioListener.pause = true;
            }
            if  ( adState.Equals("audio_finished") ){
                AudioListener.pause = false;
            }
			
		};
		
		// Set the listener for any video shows, clicks and hides that happen.
		HZVideoAd.SetDisplayListener(listener);
	}
	
	public void SetInterstitialListeners ()
	{
		// Define the listener.
		HZInterstitialAd.AdDisplayListener listener = delegate(string adState, string adTag) {
            if ( adState.Equals("show")){
                _isReadyInterstitial = false;
                HZInterstitialAd.Fetch();
                TGMediation.PauseGame();
            }
            if ( adState.Equals("hide") ){
                TGMediation.InterstitialFinished();
            }
            if ( adState.Equals("click") ) {
                TGMediation.InterstitialFinished();
            }
            if ( adState.Equals("failed") ){
                _isReadyInterstitial = false;
                TGMediation.InterstitialFinished();
            }
            if ( adState.Equals("available") ){
                _isReadyInterstitial = true;
            }
            if  ( adState.Equals("fetch_failed") ){
                _isReadyInterstitial = false;
                TGMediation.ResumeGame();
            }
            if  ( adState.Equals("audio_starting") ){
                AudioListener.pause = true;
            }
            if  ( adState.Equals("audio_finished") ){
                AudioListener.pause = false;
            }
			
		};
		
		// Set the listener for any interstitial shows, clicks and hides that happen.
		HZInterstitialAd.SetDisplayListener(listener);
	}
	public void SetRewardedListeners ()
	{
		// Define the listener.
		HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag) {
			
            if ( adState.Equals("show")){
                _isReadyRewarded = false;
                HZIncentivizedAd.Fetch();
                TGMediation.PauseGame();
            }
            if ( adState.Equals("hide") ){
               TGMediation.RewardedFinished(false);
            }
            if ( adState.Equals("click") ) {
                TGMediation.RewardedFinished(false);
            }
            if ( adState.Equals("failed") ){
                
                TGMediation.RewardedFinished(false);
            }
            if ( adState.Equals("available") ){
                _isReadyRewarded = true;
            }
            if  ( adState.Equals("fetch_failed") ){
                _isReadyRewarded = false;
            }
			
            if ( adState.Equals("incentivized_result_complete")){
                TGMediation.RewardedFinished(true);
            }
            if ( adState.Equals("incentivized_result_incomplete")){
                TGMediation.RewardedFinished(false);
            }
		};
		
		// Set the listener for any rewarded shows, clicks and hides that happen.
		HZIncentivizedAd.SetDisplayListener(listener);
	}

    public static bool isReadyBanner()
    {
        return _isReadyBanner;
    }

    public static bool isReadyInterstitial()
    {
        return _isReadyInterstitial;
    }

    public static bool isReadyRewarded()
    {
        return _isReadyRewarded;
    }

    public static bool isReadyVideo()
    {
        return _isReadyVideo;
    }
	

    public static void ShowInterstitial()
    {
        HZInterstitialAd.Show();
    }

    public static void ShowRewarded()
    {
        HZIncentivizedAd.Show();
    }

    public static void ShowVideo()
    {
        HZVideoAd.Show();
    }
}
