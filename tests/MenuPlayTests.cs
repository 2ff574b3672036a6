/*
 * Tests what the menu's Play button does: with an owned, cached airplane it spends fuel, saves the
 * choice, hands the airplane and mission to the game and loads it. An unowned airplane instead
 * starts a purchase or opens the weekly offer, and a Play sent before the saved airplane is
 * selected is ignored.
 */
using UnityEngine;
using UnityEngine.Host;
using Xunit;

namespace Tests
{
	public class MenuPlayTests : MenuScene
	{
		[Fact]
		public void PlayWithAnOwnedCachedAirplaneAndFuelHandsTheMissionToTheGameAndLoadsIt()
		{
			OpenMenu(() => Cache("cezna_172", "cockpit_cessna"));
			// Play uses one unit of fuel, taking the starting 10 down to 9 by the check after it.
			Assert.Equal(10, PlayerPrefsHelper.GetFuel());
			Send("ButtonPlay Play");
			Assert.Equal("Loading", Loop.LoadedScene);
			Assert.Equal("cezna_172", TGGameManager.currentAirplane.name);
			Assert.Equal(("Mission_01_newyork", "KJFK 04L", "KLGA 04"), (TGGameManager.currentMission.name, TGGameManager.currentMission.originRunway, TGGameManager.currentMission.destRunway));
			Assert.Equal(9, PlayerPrefsHelper.GetFuel());
			Assert.Equal(("private", "cezna_172", "newyork"), (PlayerPrefsHelper.GetLastAirplaneGroup(), PlayerPrefsHelper.GetLastAirplane(), PlayerPrefsHelper.GetLastCity()));
			// The Loading scene then requests GameScene within three seconds.
			Assert.True(RunUntil(() => Log.Contains("Scene requested: GameScene"), 3f));
		}

		[Fact]
		public void PlayStartsAPurchaseOrThePromotionOfferForAnAirplaneNotOwnedAndOffersFuelWhenTheTankIsEmpty()
		{
			OpenMenu(() => Cache("cezna_172", "cockpit_cessna"));
			Send("AirplaneGroupButton_private OnClick", "wait 1", "AirplaneGroupButton_cargo OnClick");
			Assert.True(RunUntil(() => Play.GetSelectedAirplane() == "boing_757_200f_dlh", 2f));
			Send("ButtonPlay Play");
			Assert.Contains("Unibill: purchase of example.studio.game.boing_757_200f_dlh failed (unpaid)", Log);
			// The purchase fails, so the menu scene stays loaded.
			Assert.Equal("MenuScene", Loop.LoadedScene);

			// The week's promoted jet, not owned, opens its offer.
			Send("AirplaneGroupButton_cargo OnClick", "wait 1", "AirplaneGroupButton_military OnClick");
			Assert.True(RunUntil(() => Play.GetSelectedAirplane() == "fighter_15", 2f));
			// The promoted airplane's row is clicked by the name WeekPromotion reports, then Play
			// opens the offer panel instead of loading.
			Send("Airplane_" + Object.FindObjectOfType<WeekPromotion>().GetPromotedAirplaneName() + " OnClick", "ButtonPlay Play");
			Assert.NotNull(GameObject.Find("PanelWeekPromotion"));
			Assert.Equal("MenuScene", Loop.LoadedScene);

			// Escape closes the offer panel before the group switch back to the private airplanes.
			Send("key Escape", "AirplaneGroupButton_military OnClick", "wait 1", "AirplaneGroupButton_private OnClick");
			Assert.True(RunUntil(() => Play.GetSelectedAirplane() == "cezna_172", 2f));
			TGMediation.SetRewardCount(0);
			Assert.Null(GameObject.Find("ImageBuyFuel"));
			Send("ButtonPlay Play");
			// After SetRewardCount(0), Play opens the fuel image and does not load a scene.
			Assert.NotNull(GameObject.Find("ImageBuyFuel"));
			Assert.Equal("MenuScene", Loop.LoadedScene);
			Assert.Empty(Loop.Exceptions);
		}

		[Fact]
		public void PlayBeforeTheSavedAirplaneIsSelectedDoesNothing()
		{
			// Splash and MenuScene are loaded directly, without the settling time OpenMenu adds,
			// so Play arrives 0.1 s in, before the saved fighter is selected.
			Loop.LoadScene("Splash");
			PlayerPrefsHelper.SetLastAirplane("military", "fighter_15");
			Loop.LoadScene("MenuScene");
			Send("wait 0.1", "ButtonPlay Play");
			// The early Play throws nothing, the saved selection still arrives within three
			// seconds, and the menu stays loaded.
			Assert.Empty(Loop.Exceptions);
			Assert.True(RunUntil(() => Play.GetSelectedAirplane() == "fighter_15", 3f));
			Assert.Equal("MenuScene", Loop.LoadedScene);
		}
	}
}
