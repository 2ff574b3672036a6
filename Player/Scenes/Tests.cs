// The test scripts' scene: TGMediationTest with its four checkmarks and the banner's panel under a canvas, over the ad
// mediation and the publishing settings it starts from; the loader of the shipped bundles into the cache, then
// LoadAirplaneBundle, which loads New York and the Cessna from the cache; DownloadTest, which empties the cache and
// fetches a city bundle from cdn.example.
using UnityEngine;
using UnityEngine.UI;

namespace Player.Scenes
{
	public static class Tests
	{
		public static void Build()
		{
			var canvas = Prefabs.Parts.UI("Canvas", null);
			var ads = Scenes.Build.Add<TGMediationTest>("TGMediationTest", canvas.transform);
			ads.bannerPanel = Prefabs.Parts.UI("BannerPanel", ads.transform);
			ads.bannerCheckmark = Checkmark("Banner", ads.transform);
			ads.interstitialCheckmark = Checkmark("Interstitial", ads.transform);
			ads.videoCheckmark = Checkmark("Video", ads.transform);
			ads.rewardedCheckmark = Checkmark("Rewarded", ads.transform);
			Scenes.Build.Add<PublishSettingsController>("PublishSettingsController");
			Scenes.Build.Add<TGMediation>("TGMediation");

			// In this order: the cache is filled before LoadAirplaneBundle reads it, and read before DownloadTest empties it.
			Scenes.Build.Add<SplashStreamingAssetsLoader>("SplashStreamingAssetsLoader");
			Scenes.Build.Add<LoadAirplaneBundle>("LoadAirplaneBundle");
			Scenes.Build.Add<DownloadTest>("DownloadTest");
		}

		/// <summary>A checkmark beside the ad kind's name: a check image with a text "Ready", shown while that ad is ready.</summary>
		static GameObject Checkmark(string kind, Transform parent)
		{
			var checkmark = Scenes.Build.Add<Image>(kind + "Checkmark", parent);
			checkmark.sprite = new Sprite { name = "Checkmark" };
			Scenes.Build.Add<Text>(kind, checkmark.transform).text = "Ready";
			return checkmark.gameObject;
		}
	}
}
