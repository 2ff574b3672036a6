// J12: BundlesDownloader in the free edition, through the Player's MenuScene: the edition's bundles from StreamingAssets,
// a bought airplane through the download link service stand-in, each into the cache; the service stopped, the error dialog.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class DownloadTests : MenuScene, IDisposable
	{
		DownloadService.Server service;

		// The link service as the Player starts it, on an environment that maps no host.
		public DownloadTests()
		{
			Environment.SetEnvironmentVariable("GAME_HOSTS", null);
			service = DownloadService.Server.Serve();
		}

		static BundlesDownloader Downloader { get { return BundlesDownloader.instance; } }

		// bart_g58 is not shipped: owned with its Google Play receipt, as a completed purchase leaves it.
		void OpenMenuWithBoughtBaron()
		{
			OpenMenu(() =>
			{
				Loop.Frame(1f / 60f); // the Splash scene's first frame, where its loader runs
				var id = InAppManager.GetProductBundleId("bart_g58");
				InAppManager.SetProductAsOwned(id);
				PlayerPrefsHelper.SetItemReceipt(id, @"{""Store"":""GooglePlay"",""Payload"":""{\""orderId\"":\""1\"",\""purchaseToken\"":\""token1\""}""}");
			});
		}

		// Downloads run in real time: frames go on until the queue is empty.
		static bool Downloaded()
		{
			var watch = Stopwatch.StartNew();
			while (!(Downloader.isDoneDownloading && Downloader.nextDownloads.Count == 0) && watch.Elapsed.TotalSeconds < 10)
			{
				Loop.Frame(1f / 60f);
				Thread.Sleep(2);
			}
			return Downloader.isDoneDownloading && Downloader.nextDownloads.Count == 0;
		}

		[Fact]
		public void TheEditionsBundlesComeFromStreamingAssetsAndABoughtAirplaneThroughTheLinkService()
		{
			OpenMenuWithBoughtBaron();
			// The Splash scene's loader put every shipped bundle in the cache, those of the unopened military row too.
			Assert.All(Directory.GetFiles(Application.streamingAssetsPath, "*.bytes", SearchOption.AllDirectories), f => Assert.True(Caching.IsVersionCached(f, 1)));
			Assert.True(Downloaded());
			// The private row's included cezna_172 queued itself and its cockpit; New York's button queued the city.
			Assert.True(Downloader.CheckAssetIsCached("cezna_172", 1) && Downloader.CheckAssetIsCached("cockpit_cessna", 1));
			Assert.True(Downloader.CheckAssetIsCached("newyork", 1));
			Assert.Equal("", TextOf("TextButtonPlay"));

			Send("Airplane_bart_g58 OnClick");
			Assert.Equal("DOWNLOAD", TextOf("TextButtonPlay"));
			Assert.False(Downloader.CheckAssetIsCached("bart_g58", 1));
			Send("ButtonPlay Play");
			Assert.True(Downloaded());
			Assert.Contains("DOWNLOAD URL: http://cockpits/cockpit_baron.bytes", Log);
			Assert.Contains("DOWNLOAD URL: http://airplanes/bart_g58.bytes", Log);
			Assert.True(Downloader.CheckAssetIsCached("bart_g58", 1) && Downloader.CheckAssetIsCached("cockpit_baron", 1));
			Assert.Equal("", TextOf("TextButtonPlay"));
			Assert.Equal("PlayOwned", Play.GetComponent<Image>().sprite.name);
			Assert.Empty(Loop.Exceptions);
		}

		[Fact]
		public void WithTheLinkServicesHostPointedElsewhereTheDownloadEndsOnTheErrorDialogAndTheAirplaneOffersItAgain()
		{
			// As GAME_HOSTS=download.example=127.0.0.1:9 in the environment: the Player keeps that mapping, and nothing answers there.
			service.Dispose();
			Environment.SetEnvironmentVariable("GAME_HOSTS", "download.example=127.0.0.1:9");
			service = DownloadService.Server.Serve();
			OpenMenuWithBoughtBaron();
			Send("Airplane_bart_g58 OnClick", "ButtonPlay Play");
			Assert.True(Downloaded());
			Assert.Equal("Error downloading game files. Please try again later or contact us at help@studio.example",
				GameObject.Find("ErrorDialogPanel").GetComponentInChildren<Text>().text);
			Assert.False(Downloader.CheckAssetIsCached("bart_g58", 1));
			Assert.Equal("DOWNLOAD", TextOf("TextButtonPlay"));
			Assert.Empty(Loop.Exceptions);
		}

		[Fact]
		public void TheTestsSceneShowsTheReadyAdsLoadsNewYorkAndTheCessnaFromTheCacheAndDownloadsACity()
		{
			Loop.LoadScene("Tests");
			Loop.Frame(1f / 60f);
			Assert.Equal(new[] { "InterstitialCheckmark: [Checkmark]", "Interstitial: Ready", "VideoCheckmark: [Checkmark]", "Video: Ready",
				"RewardedCheckmark: [Checkmark]", "Rewarded: Ready" }, Show("TGMediationTest"));
			new Player.Commands(Log.Add).Run("TGMediationTest ShowBanner");
			Assert.Equal("Heyzap: banner ad shown", Log.Last());

			// Its bundles came through the cache that the shipped bundles' loader filled; DownloadTest then emptied it and fetched Sydney.
			Assert.NotNull(GameObject.Find("NewYork(Clone)").GetComponent<TerrainScript>());
			Assert.NotNull(GameObject.Find("cezna_172(Clone)").GetComponentInChildren<AirplaneCollisionTest>());
			Assert.False(Caching.IsVersionCached("newyork.bytes", 1));
			for (int i = 0; i < 20; i++) { Loop.Frame(1f / 60f); Thread.Sleep(5); }
			Assert.Equal(new[] { "Error: esse codigo nao deveria existir." }, Log.Where(l => l.StartsWith("Error:")));
			Assert.Empty(Loop.Exceptions);
		}

		void IDisposable.Dispose()
		{
			service.Dispose();
			Dispose();
		}
	}
}
