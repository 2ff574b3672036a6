// The MenuScene's dialogs and store parts: fuel, offers, weekly promotion, time and weather, error and quit prompts.
using System.Linq;
using Player.Prefabs;
using UnityEngine;
using UnityEngine.UI;

namespace Player.Scenes
{
	public static partial class Menu
	{
		/// <summary>
		/// Builds the fuel offer, store offers, weekly promotion, time and weather controls, and
		/// the error and quit dialogs, all directly under the canvas.
		/// </summary>
		static void Dialogs(MenuController menu, Transform canvas)
		{
			// Rows must already have made PanelMenu and its ButtonPlay. The dialogs hide this
			// panel while they are open.
			var panel = canvas.Find("PanelMenu").gameObject;

			var fuel = Parts.UI("ImageFuel", canvas).gameObject.AddComponent<ButtonFuel>();
			// The buy-fuel dialog is 1200x800 and lives inside the fuel button's object.
			var buyFuel = Parts.Img("ImageBuyFuel", fuel.transform, 1200, 800);
			var fuelPanel = Parts.UI("ImagePanel", buyFuel.transform);
			var watchVideo = Parts.Img("BtnWatchVideo", fuelPanel, 300, 120);
			watchVideo.gameObject.AddComponent<Button>();
			Parts.Txt("TextWatchVideo", watchVideo.transform, "WATCH VIDEO");
			Parts.Txt("TextBuyFuel", Parts.Img("BtnBuyFuel", fuelPanel).transform, "FULL TANK");
			// The fuel button and the play button both point at this one buy-fuel dialog.
			fuel.fuelOffers = buyFuel.gameObject;
			menu.buttonFuel = fuel;
			panel.GetComponentInChildren<ButtonPlay>().FuelOffer = buyFuel.gameObject;
			// The lit-fuel image is a 24x40 template with no parent, made in the asset scope.
			using (UnityEngine.Host.Loop.Assets()) fuel.litFuelPrefab = Parts.Img("ImageLitFuel", null, 24, 40).gameObject;

			Offers(canvas, panel);
			Promotion(canvas);

			// The weather button is a plain Button, and its click is wired to the weather dialog
			// once that dialog exists.
			var weatherButton = Parts.Img("ButtonWeather", canvas).gameObject.AddComponent<Button>();
			var time = Parts.Img("ButtonTime", canvas).gameObject.AddComponent<ButtonTime>();
			time.dawnImage = Art("TimeDawn");
			time.dayImage = Art("TimeDay");
			time.duskImage = Art("TimeDusk");
			time.nightImage = Art("TimeNight");
			var weather = Weather(canvas, panel);
			weatherButton.onClick.AddListener(weather.OnButtonClicked);

			// Both dialogs are 1200x600. Only the quit text is preset; the error text starts
			// empty.
			Parts.Txt("TextError", Parts.Img("ErrorDialogPanel", canvas, 1200, 600).transform);
			Parts.Txt("TextQuit", Parts.Img("QuitDialogPanel", canvas, 1200, 600).transform, "DO YOU WANT TO QUIT?");
		}

		static void Offers(Transform canvas, GameObject panel)
		{
			// The offers panel is 2400x1400. The button opens it and hides the menu panel listed
			// in gameMenu.
			var button = Parts.Img("ButtonOffers", canvas).gameObject.AddComponent<ButtonOffers>();
			var offers = Parts.Img("PanelOffers", canvas, 2400, 1400);
			var prices = offers.gameObject.AddComponent<OfferPricesController>();
			button.offers = offers.gameObject;
			button.gameMenu = new[] { panel };
			button.OfferPlace = Parts.UI("OfferPlace", offers.transform).gameObject;
			// Each offer: its panel holds the buy button (named after the product) and the items' total; the saving beside it.
			foreach (var product in new[] { InAppManager.IAP_ALL_PRODUCTS, InAppManager.IAP_PACK_COMMERCIAL, InAppManager.IAP_PACK_MILITARY, InAppManager.IAP_PACK_SPECIAL,
				InAppManager.IAP_PACK_CARGO, InAppManager.IAP_PACK_PRIVATE, InAppManager.IAP_PACK_CITIES, InAppManager.IAP_PREMIUM_SUBSCRIBE })
			{
				// Each offer object is named Offer_ plus the product value. Its buy image is named
				// after the product value itself.
				var offer = Parts.UI("Offer_" + product, button.OfferPlace.transform);
				var content = Parts.UI("Panel", offer);
				var buy = Parts.Img(product, content, 300, 120).gameObject.AddComponent<Button>();
				// buy is declared inside the loop, so each listener passes its own offer's button
				// to purchases.
				buy.onClick.AddListener(() => button.purchases(buy));
				// Index 0 is the offer's total text and index 1 is the price on the buy button.
				var texts = new[] { Parts.Txt("TextTotal", content), Parts.Txt("TextPrice", buy.transform) };
				Parts.Img("Purchased", buy.transform);
				var percent = Parts.Txt("TextSaving", offer);
				// The match uses each constant's string value. A value that matches none of the
				// literals goes to default and fills the subscribe fields. A later product going
				// the same way overwrites them.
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
			// WeekPromotion sits at the scene root. Its opening button and panel are on the
			// canvas.
			var promotion = Scenes.Build.Add<WeekPromotion>("WeekPromotion");
			promotion.btnOpenPromotion = Parts.Img("ImageWeekPromotion", canvas).gameObject;
			// The promotion panel is 1600x1000. Its airplane image is 600x300, the same size as
			// the menu preview.
			var panel = Parts.Img("PanelWeekPromotion", canvas, 1600, 1000);
			promotion.panel = panel.gameObject;
			promotion.imageAirplane = Parts.Img("ImagePromotionAirplane", panel.transform, 600, 300).gameObject;
			promotion.txtAircraftName = Parts.Txt("TextAircraftName", panel.transform);
			promotion.txtNormalPrice = Parts.Txt("TextNormalPrice", panel.transform);
			promotion.txtPromotionPrice = Parts.Txt("TextPromotionPrice", panel.transform);
			promotion.txtTimeLeft = Parts.Txt("TextTimeLeft", panel.transform);
			promotion.btnPlay = Parts.Img("ButtonPlayPromotion", panel.transform).gameObject;
			promotion.buttonFind = Parts.Img("ButtonFindPromotion", panel.transform).gameObject;
			Parts.Img("ButtonBuyPromotion", panel.transform);
			promotion.goldenButton = Art("GoldenButton");
			// Gives three sprites in array order, named promotion_fighter_117,
			// promotion_fighter_22 and promotion_fighter_15.
			promotion.airplaneImages = new[] { "fighter_117", "fighter_22", "fighter_15" }.Select(a => Art("promotion_" + a)).ToArray();
		}

		/// <summary>The time and weather dialog: digit displays under HOUR, MINUTE, DAY and YEAR, texts for the rest.</summary>
		static WeatherManager Weather(Transform canvas, GameObject panel)
		{
			// The weather dialog is 2400x1400 and shares the menu's digit sprites 0 to 9 through
			// lstNumbers.
			var dialog = Parts.Img("WeatherManager", canvas, 2400, 1400);
			var weather = dialog.gameObject.AddComponent<WeatherManager>();
			weather.lstNumbers = Digits();
			weather.gameMenu = new[] { panel };
			// The sky images keep the array order Clear, FewClouds, Cloudy, Rain as indexes 0 to
			// 3.
			weather.skyWeather = new[] { "ImageClear", "ImageFewClouds", "ImageCloudy", "ImageRain" }.Select(n => Parts.Img(n, dialog.transform)).ToArray();
			foreach (var field in new[] { "HOUR", "MINUTE", "DAY", "YEAR" })
			{
				// Each field is a group named after it, for example HOUR, holding a Digits child
				// whose WeatherValues reports to the manager.
				var value = Parts.UI("Digits", Parts.UI(field, dialog.transform)).gameObject.AddComponent<WeatherValues>();
				value.manager = weather;
				// Only YEAR gets four digit images. Thousands and hundreds are made before tens
				// and units, so they come first among the siblings. The other fields get two digit
				// images.
				if (field == "YEAR")
				{
					value.milhar = Parts.Img("Milhar", value.transform);
					value.centena = Parts.Img("Centena", value.transform);
				}
				value.dezena = Parts.Img("Dezena", value.transform);
				value.unidade = Parts.Img("Unidade", value.transform);
			}
			foreach (var name in new[] { "AMPM/TextAMPM", "MONTH/TextMonth", "TextVisibility", "TextWindSpeed", "TextWindDirection", "TextTemperature", "TextTurbulence" })
			{
				// A name with a slash makes its group first, so AMPM/TextAMPM becomes a text
				// TextAMPM inside an AMPM group. Names without a slash go straight under the
				// dialog.
				var parent = name.Contains("/") ? Parts.UI(name.Split('/')[0], dialog.transform) : dialog.rectTransform;
				var text = Parts.Txt(name.Split('/').Last(), parent);
				var value = text.gameObject.AddComponent<WeatherValues>();
				value.manager = weather;
				value.texto = text;
			}
			// The caller wires the weather button's click to this manager's OnButtonClicked.
			return weather;
		}
	}
}
