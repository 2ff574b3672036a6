// The MenuScene's dialogs and store parts: fuel, offers, weekly promotion, time and weather, error and quit prompts.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Player.Scenes
{
	public static partial class Menu
	{
		static void Dialogs(MenuController menu, Transform canvas)
		{
			var panel = canvas.Find("PanelMenu").gameObject;

			var fuel = UI("ImageFuel", canvas).gameObject.AddComponent<ButtonFuel>();
			var buyFuel = Image("ImageBuyFuel", fuel.transform, 1200, 800);
			var fuelPanel = UI("ImagePanel", buyFuel.transform);
			var watchVideo = Image("BtnWatchVideo", fuelPanel, 300, 120);
			watchVideo.gameObject.AddComponent<Button>();
			Text("TextWatchVideo", watchVideo.transform, "WATCH VIDEO");
			Text("TextBuyFuel", Image("BtnBuyFuel", fuelPanel).transform, "FULL TANK");
			fuel.fuelOffers = buyFuel.gameObject;
			menu.buttonFuel = fuel;
			panel.GetComponentInChildren<ButtonPlay>().FuelOffer = buyFuel.gameObject;
			using (UnityEngine.Host.Loop.Assets()) fuel.litFuelPrefab = Image("ImageLitFuel", null, 24, 40).gameObject;

			Offers(canvas, panel);
			Promotion(canvas);

			var weatherButton = Image("ButtonWeather", canvas).gameObject.AddComponent<Button>();
			var time = Image("ButtonTime", canvas).gameObject.AddComponent<ButtonTime>();
			time.dawnImage = Art("TimeDawn");
			time.dayImage = Art("TimeDay");
			time.duskImage = Art("TimeDusk");
			time.nightImage = Art("TimeNight");
			var weather = Weather(canvas, panel);
			weatherButton.onClick.AddListener(weather.OnButtonClicked);

			Text("TextError", Image("ErrorDialogPanel", canvas, 1200, 600).transform);
			Text("TextQuit", Image("QuitDialogPanel", canvas, 1200, 600).transform, "DO YOU WANT TO QUIT?");
		}

		static void Offers(Transform canvas, GameObject panel)
		{
			var button = Image("ButtonOffers", canvas).gameObject.AddComponent<ButtonOffers>();
			var offers = Image("PanelOffers", canvas, 2400, 1400);
			var prices = offers.gameObject.AddComponent<OfferPricesController>();
			button.offers = offers.gameObject;
			button.gameMenu = new[] { panel };
			button.OfferPlace = UI("OfferPlace", offers.transform).gameObject;
			// Each offer: its panel holds the buy button (named after the product) and the items' total; the saving beside it.
			foreach (var product in new[] { InAppManager.IAP_ALL_PRODUCTS, InAppManager.IAP_PACK_COMMERCIAL, InAppManager.IAP_PACK_MILITARY, InAppManager.IAP_PACK_SPECIAL,
				InAppManager.IAP_PACK_CARGO, InAppManager.IAP_PACK_PRIVATE, InAppManager.IAP_PACK_CITIES, InAppManager.IAP_PREMIUM_SUBSCRIBE })
			{
				var offer = UI("Offer_" + product, button.OfferPlace.transform);
				var content = UI("Panel", offer);
				var buy = Image(product, content, 300, 120).gameObject.AddComponent<Button>();
				buy.onClick.AddListener(() => button.purchases(buy));
				var texts = new[] { Text("TextTotal", content), Text("TextPrice", buy.transform) };
				Image("Purchased", buy.transform);
				var percent = Text("TextSaving", offer);
				switch (product)
				{
					case "packall": prices.FullGameText = texts; prices.PercentTextFullGame = percent; break;
					case "packcommercial": prices.ComercialPackText = texts; prices.PercentTextComercial = percent; break;
					case "packmilitary": prices.MilitaryPackText = texts; prices.PercentTextMilitary = percent; break;
					case "packspecial": prices.SpecialPackText = texts; prices.PercentTextSpecial = percent; break;
					case "packcargo": prices.CargoPackText = texts; prices.PercentTextCargo = percent; break;
					case "packprivate": prices.PrivatePackText = texts; prices.PercentTextPrivate = percent; break;
					case "packcities": prices.AllCityesPackText = texts; prices.PercentTextCityes = percent; break;
					default: prices.SubscribeText = texts; prices.PercentSubscribe = percent; break;
				}
			}
		}

		static void Promotion(Transform canvas)
		{
			var promotion = Scenes.Build.Add<WeekPromotion>("WeekPromotion");
			promotion.btnOpenPromotion = Image("ImageWeekPromotion", canvas).gameObject;
			var panel = Image("PanelWeekPromotion", canvas, 1600, 1000);
			promotion.panel = panel.gameObject;
			promotion.imageAirplane = Image("ImagePromotionAirplane", panel.transform, 600, 300).gameObject;
			promotion.txtAircraftName = Text("TextAircraftName", panel.transform);
			promotion.txtNormalPrice = Text("TextNormalPrice", panel.transform);
			promotion.txtPromotionPrice = Text("TextPromotionPrice", panel.transform);
			promotion.txtTimeLeft = Text("TextTimeLeft", panel.transform);
			promotion.btnPlay = Image("ButtonPlayPromotion", panel.transform).gameObject;
			promotion.buttonFind = Image("ButtonFindPromotion", panel.transform).gameObject;
			Image("ButtonBuyPromotion", panel.transform);
			promotion.goldenButton = Art("GoldenButton");
			promotion.airplaneImages = new[] { "fighter_117", "fighter_22", "fighter_15" }.Select(a => Art("promotion_" + a)).ToArray();
		}

		/// <summary>The time and weather dialog: digit displays under HOUR, MINUTE, DAY and YEAR, texts for the rest.</summary>
		static WeatherManager Weather(Transform canvas, GameObject panel)
		{
			var dialog = Image("WeatherManager", canvas, 2400, 1400);
			var weather = dialog.gameObject.AddComponent<WeatherManager>();
			weather.lstNumbers = Digits();
			weather.gameMenu = new[] { panel };
			weather.skyWeather = new[] { "ImageClear", "ImageFewClouds", "ImageCloudy", "ImageRain" }.Select(n => Image(n, dialog.transform)).ToArray();
			foreach (var field in new[] { "HOUR", "MINUTE", "DAY", "YEAR" })
			{
				var value = UI("Digits", UI(field, dialog.transform)).gameObject.AddComponent<WeatherValues>();
				value.manager = weather;
				if (field == "YEAR")
				{
					value.milhar = Image("Milhar", value.transform);
					value.centena = Image("Centena", value.transform);
				}
				value.dezena = Image("Dezena", value.transform);
				value.unidade = Image("Unidade", value.transform);
			}
			foreach (var name in new[] { "AMPM/TextAMPM", "MONTH/TextMonth", "TextVisibility", "TextWindSpeed", "TextWindDirection", "TextTemperature", "TextTurbulence" })
			{
				var parent = name.Contains("/") ? UI(name.Split('/')[0], dialog.transform) : dialog.rectTransform;
				var text = Text(name.Split('/').Last(), parent);
				var value = text.gameObject.AddComponent<WeatherValues>();
				value.manager = weather;
				value.texto = text;
			}
			return weather;
		}
	}
}
