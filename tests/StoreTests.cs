// Fuel, store, weekly promotion and ads (J08–J11) through the Player's MenuScene; the store answers paid only here, by raising its purchase-complete event.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class StoreTests : MenuScene
	{
		/// <summary>
		/// Hidden matches only non-public static members, so the purchase-complete delegate is
		/// found only as a private static field; otherwise GetField returns null and GetValue
		/// throws.
		/// </summary>
		const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Static;

		/// <summary>
		/// Paid stands in for a completed store payment by invoking the store's own
		/// purchase-complete delegate, so every subscribed handler runs just as for a real
		/// purchase; the product name is first mapped to its bundle id, then to the purchasable
		/// item.
		/// </summary>
		static void Paid(string product, string receipt)
		{
			// The store must already have subscribed, which OpenMenu provides; a null delegate
			// would throw when invoked on the next line.
			var complete = (Action<PurchaseEvent>)typeof(Unibiller).GetField("onPurchaseCompleteEvent", Hidden).GetValue(null);
			complete(new PurchaseEvent { PurchasedItem = Unibiller.GetPurchasableItemById(InAppManager.GetProductBundleId(product)), Receipt = receipt });
		}

		static bool Owns(string product) { return InAppManager.instance.CheckOwnsItem(product); }

		/// <summary>
		/// Gauge counts lit fuel segments as the distinct x positions of the ImageLitFuel children
		/// under ImageFuel, so two segments at the same x count once; a gauge showing 8 fuel yields
		/// 8.
		/// </summary>
		static int Gauge()
		{
			return GameObject.Find("ImageFuel").GetComponentsInChildren<RectTransform>().Where(t => t.name.StartsWith("ImageLitFuel"))
				.Select(t => t.anchoredPosition.x).Distinct().Count();
		}

		[Fact]
		public void FuelIsSpentByALaunchAndAddedByARewardedVideoAndByHoursAwayAndTheReminderWaitsForAFullTank()
		{
			OpenMenu(() =>
			{
				Cache("cezna_172", "cockpit_cessna");
				PlayerPrefs.SetInt("REWARDED_INITIALIZED", 1);
				TGMediation.SetRewardCount(5);
				PlayerPrefs.SetInt("PUSHCHECK", 1);
				// PUSHTIME is a FileTime string 3.1 hours in the past, so more than three whole
				// hours have elapsed rather than exactly three.
				PlayerPrefs.SetString("PUSHTIME", DateTime.Now.AddHours(-3.1).ToFileTime().ToString());
			});
			Assert.Equal(8, PlayerPrefsHelper.GetFuel());
			Assert.Equal(8, Gauge());

			Send("ImageFuel rewarded");
			Assert.Equal(9, PlayerPrefsHelper.GetFuel());
			Assert.Equal(9, Gauge());

			Send("ButtonPlay Play");
			Assert.Equal("Loading", Loop.LoadedScene);
			Assert.Equal(8, PlayerPrefsHelper.GetFuel());
			// After the launch the tank holds 8 of 10, so the full-tank reminder waits (10 - 8) *
			// 3600 = 7200 seconds, one hour per missing unit.
			Assert.Equal((10 - 8) * 3600, LocalNotification.scheduled.Single(n => n.id == 1).delay);
			Assert.Empty(Loop.Exceptions);
		}

		[Fact]
		public void AfterAFlightAndTheReturnToTheMenuARewardedVideoAddsOneFuel()
		{
			OpenMenu(() =>
			{
				Cache("cezna_172", "cockpit_cessna", "newyork");
				PlayerPrefs.SetInt("REWARDED_INITIALIZED", 1);
				TGMediation.SetRewardCount(5);
			});
			Send("ButtonPlay Play");
			Assert.True(RunUntil(() => Loop.LoadedScene == "GameScene", 5f));
			Send("wait 1", "InfoMinimap AbrirPause", "PauseMenu BackToMenu", "PauseMenu Yestomenu");
			Assert.True(RunUntil(() => Loop.LoadedScene == "MenuScene", 5f));
			// One fuel spent on the launch, one added by the video: one store, subscribed once.
			Send("wait 4", "ImageFuel rewarded");
			Assert.Equal(5, PlayerPrefsHelper.GetFuel());
			Assert.Empty(Loop.Exceptions);
		}

		[Fact]
		public void AnUnpaidPurchaseOwnsNothingAPaidOneOwnsTheAirplaneAndTheOffersKeepTheirPrices()
		{
			OpenMenu();
			Assert.True(Owns("cezna_172") && Owns("newyork"));
			Send("AirplaneGroupButton_private OnClick", "wait 1", "AirplaneGroupButton_cargo OnClick");
			Assert.True(RunUntil(() => Play.GetSelectedAirplane() == "boing_757_200f_dlh", 2f));
			Assert.Equal("$1.99", TextOf("TextButtonPlay"));

			// Play and restore without a payment leave the cargo jet unowned and the button still
			// showing the buy sprite; only Paid completes a purchase.
			Send("ButtonPlay Play", "ButtonOffers restore");
			Assert.False(Owns("boing_757_200f_dlh"));
			Assert.Equal(Play.buySprite, Play.GetComponent<Image>().sprite);

			Paid("boing_757_200f_dlh", "receipt-1");
			Assert.True(Owns("boing_757_200f_dlh"));
			// The receipt is stored under the full bundle id, not the short product name passed to
			// Paid.
			Assert.Equal("receipt-1", PlayerPrefsHelper.GetItemReceipt("example.studio.game.boing_757_200f_dlh"));
			Assert.Equal("DOWNLOAD", TextOf("TextButtonPlay"));

			// On the first pass offers is null, so shown is compared with itself; the second pass
			// compares it with the first, so the prices must not change when the panel is
			// reopened.
			string[] offers = null;
			for (int i = 0; i < 2; i++)
			{
				Send("ButtonOffers openCloseBtn false", "wait 0.1");
				var shown = GameObject.Find("PanelOffers").GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
				Send("ButtonOffers openCloseBtn true");
				Assert.Equal(offers ?? shown, shown);
				offers = shown;
			}
			Assert.Contains("$33.83", offers);
			Assert.Contains("70%", offers);
			Assert.Empty(Loop.Exceptions);
		}

		[Fact]
		public void AnOffersBuyButtonAsksForItsPackAndAPaidPackOwnsItsAirplanesAndMarksItsOfferAndPremiumFillsTheTankAndRemovesAds()
		{
			OpenMenu();
			Send("ButtonOffers openCloseBtn false", "packcargo Click");
			// An unpaid purchase is logged as failed and must own nothing until Paid raises the
			// completion.
			Assert.Contains("Unibill: purchase of example.studio.game.packcargo failed (unpaid)", Log);
			Assert.False(Owns(InAppManager.IAP_PACK_CARGO));
			Paid(InAppManager.IAP_PACK_CARGO, "receipt-2");
			Assert.True(InAppManager.planesCargo.All(Owns));
			// Each offer is found under OfferPlace by the path Offer_<pack>/Panel/<pack>.
			var cargo = UnityEngine.Object.FindObjectOfType<ButtonOffers>().OfferPlace.transform.Find("Offer_packcargo/Panel/packcargo");
			Assert.True(cargo.Find("Purchased").gameObject.activeSelf);
			Assert.False(cargo.GetComponent<Button>().interactable);

			TGMediation.SetRewardCount(2);
			// The premium purchase fills the tank to 10, stops ads and removes the fuel gauge from
			// the menu.
			Paid(InAppManager.IAP_PREMIUM_SUBSCRIBE, "receipt-3");
			Assert.Equal(10, PlayerPrefsHelper.GetFuel());
			Assert.False(TGMediation.ShouldShowAds());
			Assert.Null(GameObject.Find("ImageFuel"));
			Assert.Empty(Loop.Exceptions);
		}

		[Fact]
		public void ThePromotedJetFollowsTheWeekOfTheYearAndItsOfferHidesOnceOwned()
		{
			OpenMenu(() => { PlayerPrefs.SetInt("firsttime", 1); PlayerPrefs.SetInt("weekpromo", 0); });
			// Integer division gives the week; for example, DayOfYear 40 gives (40 - 5) / 7 = 5,
			// and 5 % 3 = 2, which selects fighter_15.
			int week = ((DateTime.Now.DayOfYear - 5) / 7) % 3;
			string jet = new[] { "fighter_117", "fighter_22", "fighter_15" }[week];
			// Sunday gives 1, Monday (1) gives 7 and Saturday (6) gives 2; the promotion reminder
			// then waits daysLeft * 86400 seconds.
			int daysLeft = DateTime.Now.DayOfWeek == DayOfWeek.Sunday ? 1 : 8 - (int)DateTime.Now.DayOfWeek;
			var promotion = UnityEngine.Object.FindObjectOfType<WeekPromotion>();
			Assert.Equal(jet, promotion.GetPromotedAirplaneName());
			Assert.Equal(new[] { "Fighter 117", "Fighter 22", "Fighter 15" }[week], promotion.txtAircraftName.text);
			Assert.Equal(daysLeft + " DAYS LEFT", promotion.txtTimeLeft.text);
			Assert.Equal(("$0.99", "$1.99"), (promotion.txtPromotionPrice.text, promotion.txtNormalPrice.text));
			Assert.Equal(daysLeft * 86400, LocalNotification.scheduled.Single(n => n.id == 2).delay);

			// Asking to buy keeps the promotion image; only the paid completion hides it.
			Send("WeekPromotion BuyPromotion");
			Assert.NotNull(GameObject.Find("ImageWeekPromotion"));
			Paid(jet + "_promotion", "receipt-4");
			Assert.Null(GameObject.Find("ImageWeekPromotion"));
			Assert.Empty(Loop.Exceptions);
		}

		[Fact]
		public void TheInterstitialAtMenuStartPausesTheGameUntilItEndsUnlessAdsAreRemoved()
		{
			Loop.LoadScene("Splash");
			// The interstitial counter is set between the Splash and MenuScene loads so that the
			// menu's start shows an ad and pauses time and audio.
			PlayerPrefs.SetInt("TGMEDIATION_INTERSTITIAL_COUNT", 1);
			Loop.LoadScene("MenuScene");
			Assert.True(RunUntil(() => Time.timeScale == 0f, 1f));
			Assert.True(AudioListener.pause);
			Assert.Equal("Heyzap: interstitial ad shown", Log.Last());
			// The ad ends after a single 1/60-second frame, which restores the time scale and
			// unpauses audio.
			Loop.Frame(1f / 60f);
			Assert.Equal("Heyzap: interstitial ad hidden", Log.Last());
			Assert.Equal(1f, Time.timeScale);
			Assert.False(AudioListener.pause);
			Assert.True(TGMediation.isReadyInterstitial());

			TGMediation.ShowBanner();
			Assert.Equal("Heyzap: banner ad shown", Log.Last());
			TGMediation.PurchaseRemoveAds();
			Assert.Equal(("Heyzap: banner ad hidden", 0f), (Log.Last(), TGMediation.GetBannerHeight()));
			// Once ads are removed, even a counter of 3 shows no interstitial, so time stays at 1.
			PlayerPrefs.SetInt("TGMEDIATION_INTERSTITIAL_COUNT", 3);
			TGMediation.ShowInterstitial();
			Assert.Equal(1f, Time.timeScale);
			Assert.Empty(Loop.Exceptions);
		}
	}
}
