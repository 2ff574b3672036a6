// The Splash scene: the publishing settings, the ad mediation, the splash controller and the screen fade.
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
			Scenes.Build.Add<SplashController>("SplashController");

			var fade = Scenes.Build.Obj("ScreenFade");
			var screenFade = fade.AddComponent<ScreenFade>();
			screenFade.currentGUITexture = fade.AddComponent<GUITexture>();
			screenFade.currentCamera = fade.AddComponent<Camera>();

			var camera = Scenes.Build.Obj("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			camera.AddComponent<AudioListener>();
			Scenes.Build.Add<TextMesh>("Version", camera.transform).gameObject.AddComponent<VersionDisplay>();

			var canvas = Scenes.Build.Obj("Canvas");
			Scenes.Build.Add<Image>("Logo", canvas.transform).gameObject.AddComponent<TGFadeOut>();
		}
	}
}
