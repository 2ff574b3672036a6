// The Splash scene: the publishing settings, the ad mediation, the store, the splash controller, the loader of
// the shipped bundles into the cache and the screen fade.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Player.Scenes
{
	public static class Splash
	{
		public static void Build()
		{
			Scenes.Build.Add<PublishSettingsController>("PublishSettingsController");
			Scenes.Build.Add<TGMediation>("TGMediation");
			// The store, made once and kept across scenes (its Awake subscribes it to the rewarded videos); MenuController.Awake
			// has it own the edition's products. Its edition lists, as the inspector holds them: the free edition owns its
			// starters and New York; the fighters it ships are the weekly promotion's.
			var inApps = Scenes.Build.Add<InAppManager>("InAppManager");
			inApps.includedOnFree = new[] { "cezna_172", "foker_dreidcke_1", "newyork" };
			inApps.includedOnPaid = inApps.includedOnFree.Concat(PublishSettingsController.paidAirplanesToCopy).ToArray();
			inApps.includedOnPremium = inApps.includedOnPaid.Concat(PublishSettingsController.premiumAirplanesToCopy).Concat(InAppManager.Cities).Distinct().ToArray();
			Scenes.Build.Add<SplashController>("SplashController");
			Scenes.Build.Add<SplashStreamingAssetsLoader>("SplashStreamingAssetsLoader");

			var fade = Prefabs.Parts.Obj("ScreenFade");
			var screenFade = fade.AddComponent<ScreenFade>();
			screenFade.currentGUITexture = fade.AddComponent<GUITexture>();
			screenFade.currentCamera = fade.AddComponent<Camera>();

			var camera = Prefabs.Parts.Obj("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			camera.AddComponent<AudioListener>();
			Scenes.Build.Add<TextMesh>("Version", camera.transform).gameObject.AddComponent<VersionDisplay>();

			var canvas = Prefabs.Parts.Obj("Canvas");
			Scenes.Build.Add<Image>("Logo", canvas.transform).gameObject.AddComponent<TGFadeOut>();
		}
	}
}
