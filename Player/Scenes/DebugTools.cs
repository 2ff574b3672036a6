// The debug tools' flight (the Player's start argument Debug: the game from its Splash scene, with this GameScene): the
// flight as Flight builds it, run without shadows (so the airplane keeps its shadow object, which DebugScript switches),
// with each debug script where its code looks for what it uses. TGForcePlay comes first, so that it starts while the
// HUD's game-over dialog is still active, before the flight's manager starts; TGDebugHud is on the flown airplane's
// prefab; DebugScript and its TextDebug text stand beside the HUD; CameraTest and TestToZero on a free camera that P
// brings back over the origin; DebugSceneScript installs a runway light at the origin; TranslateObject slides a marker.
using Player.Prefabs;
using UnityEngine;
using UnityEngine.Host;

namespace Player.Scenes
{
	public static class DebugTools
	{
		public static void Build()
		{
			QualitySettings.shadowDistance = 0f;
			Scenes.Build.Add<TGForcePlay>("TGForcePlay");
			var airplane = (GameObject)Flight.Provide(TGGameManager.currentAirplane.name.Trim(), typeof(GameObject));
			if (airplane.GetComponent<TGDebugHud>() == null)
				using (Loop.Assets()) airplane.AddComponent<TGDebugHud>();
			Flight.Build();

			Parts.Txt("TextDebug", Parts.UI("DebugCanvas", null));
			Scenes.Build.Add<DebugScript>("Debug");
			var free = Scenes.Build.Add<CameraTest>("CameraTest");
			free.gameObject.AddComponent<TestToZero>().objeto = free.gameObject;
			Scenes.Build.Add<DebugSceneScript>("DebugSceneScript").prefabToInstall = CommonItems.RunwayLight();
			Scenes.Build.Add<TranslateObject>("TranslateObject");
		}
	}
}
