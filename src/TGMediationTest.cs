/*
 * Test screen that checks TGMediation's readiness flags once a second and turns one checkmark
 * object on or off for each ad kind. Its public methods pass button presses to the matching
 * TGMediation show call, so each press still goes through the same checks and interstitial
 * counter.
 */
using UnityEngine;

public class TGMediationTest : MonoBehaviour
{
    public GameObject bannerCheckmark;
    public GameObject interstitialCheckmark;
    public GameObject videoCheckmark;
    public GameObject rewardedCheckmark;
    public RectTransform bannerPanel;

    void Start()
    {
        // First check runs at once, then every second.
        InvokeRepeating("UpdateCheckmarks", 0f, 1f);
    }

    void UpdateCheckmarks()
    {
        bannerCheckmark.SetActive(TGMediation.isReadyBanner());
        interstitialCheckmark.SetActive(TGMediation.isReadyInterstitial());
        videoCheckmark.SetActive(TGMediation.isReadyVideo());
        rewardedCheckmark.SetActive(TGMediation.isReadyRewarded());
    }

    public void ShowBanner()
    {
        TGMediation.ShowBanner();
    }

    public void ShowInterstitial()
    {
        TGMediation.ShowInterstitial();
    }

    public void ShowVideo()
    {
        TGMediation.ShowVideo();
    }

    public void ShowRewarded()
    {
        TGMediation.ShowRewarded();
    }
}
