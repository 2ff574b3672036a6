using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

namespace Tests
{
	public class StartUpTests : Scene
	{
		[Fact]
		public void SplashLoadsTheSettingsAndChoosesTheQualityThenLoadingShowsTheNextTipAndAsksForTheMenu()
		{
			PlayerPrefs.SetInt("TIP_INDICE", 3);
			Loop.LoadScene("Splash");
			Assert.Equal(PublishingPlatform.PlatformType.Free, PublishSettingsController.publishingPlatform.platformType);
			Assert.Equal(PublishingPlatform.PlatformFamily.AndroidGooglePlay, PublishSettingsController.publishingPlatform.platformFamily);
			// The level starts at "Free choice", so SplashController chooses one from the stand-in's values: shader level 30 gives 3000,
			// four cores and 2048 - 512 MB left double it twice (12000); 1280×720 gives q 31.2, and 12000 passes every slot up to
			// "Fantastic" (320 q = 10000). The version line shows it.
			Loop.Frame(1f / 60f);
			Assert.Equal(("Fantastic", "v1.0.0 (1) Q5"), (QualitySettings.names[QualitySettings.GetQualityLevel()], GameObject.Find("Main Camera/Version").GetComponent<TextMesh>().text));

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
