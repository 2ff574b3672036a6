using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

namespace Tests
{
	public class StartUpTests : Scene
	{
		[Fact]
		public void SplashLoadsTheSettingsThenLoadingShowsTheNextTipAndAsksForTheMenu()
		{
			PlayerPrefs.SetInt("TIP_INDICE", 3);
			Loop.LoadScene("Splash");
			Assert.Equal(PublishingPlatform.PlatformType.Free, PublishSettingsController.publishingPlatform.platformType);
			Assert.Equal(PublishingPlatform.PlatformFamily.AndroidGooglePlay, PublishSettingsController.publishingPlatform.platformFamily);

			Assert.True(RunUntil(() => Loop.LoadedScene == "Loading", 1f));
			Loop.Frame(1f / 60f);
			Assert.StartsWith("PAPI LIGHTS", GameObject.Find("LoadingScene/Tip").GetComponent<TextMesh>().text);
			Assert.Equal(4, PlayerPrefs.GetInt("TIP_INDICE"));
			Assert.EndsWith("%", GameObject.Find("LoadingScene/Completion").GetComponent<TextMesh>().text);

			Loop.Run(1f);
			Assert.Contains("Scene requested: MenuScene", Log);
			Assert.NotNull(GameObject.Find("TGMediation"));
			Assert.Empty(Loop.Exceptions);
		}
	}
}
