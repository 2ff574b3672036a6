// The MenuScene: the menu's canvas, dialogs, rows and the objects kept for the rest of the game.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;

namespace Player.Scenes
{
	public static partial class Menu
	{
		public static void Build()
		{
			// The store (InAppManager) is the Splash scene's, kept across scenes; the billing glue is the menu's.
			Scenes.Build.Add<UnibillController>("UnibillController");
			Scenes.Build.Obj("EventSystem");

			var globe = Scenes.Build.Add<RotateAround>("Globe");
			globe.rotateAroundSelfCenter = true;
			globe.direction = Vector3.up;
			var camera = Scenes.Build.Obj("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			camera.AddComponent<AudioListener>();
			camera.AddComponent<RotateCamAround>().lookObject = globe.gameObject;

			var canvas = Scenes.Build.Obj("Canvas");
			canvas.AddComponent<RectTransform>().sizeDelta = new Vector2(2560, 1536);
			canvas.AddComponent<CanvasScaler>();
			var menu = canvas.AddComponent<MenuController>();
			Rows(menu, canvas.transform);
			Dialogs(menu, canvas.transform);
		}

		/// <summary>The rows, the preview and the play and free-flight buttons, under PanelMenu (what the dialogs hide).</summary>
		static void Rows(MenuController menu, Transform canvas)
		{
			var panel = UI("PanelMenu", canvas);
			var background = Scenes.Build.Add<RawImage>("BackgroundImage", panel);
			background.gameObject.AddComponent<BackgroundMenuMovement>().background = background;
			var preview = Image("ImageAirplane", panel, 600, 300);
			preview.gameObject.AddComponent<AudioSource>();
			preview.gameObject.AddComponent<FakeAirplaneMovement>();

			Row("AirplaneGroupsContainer", panel).gameObject.AddComponent<MenuContainerAirplaneGroups>();
			Image("ImageAirplanePlus", panel);
			Row("CitiesContainer", panel).gameObject.AddComponent<MenuContainerCities>();
			Image("ImageCityPlus", panel).rectTransform.anchoredPosition = new Vector2(0, -241.2f);
			FreeFlight(panel);
			var freeFlight = Image("ImageFreeFlight", panel, 400, 120).gameObject.AddComponent<ButtonFreeFlight>();
			freeFlight.freeFlightImage = Art("FreeFlight");
			freeFlight.backToMissionsImage = Art("BackToMissions");

			var play = Image("ButtonPlay", panel, 500, 200).gameObject.AddComponent<ButtonPlay>();
			play.ownedSprite = Art("PlayOwned");
			play.downloadSprite = Art("PlayDownload");
			play.buySprite = Art("PlayBuy");
			Text("TextButtonPlay", play.transform);
			Text("TextPlayMission", play.transform);

			var groups = Data<DefinitionAirplaneGroup>("Menu/Data/Airplanes/Airplane_Groups");
			menu.airplaneGroupsTextures = groups.Select(g => Art("package" + g.name)).ToArray();
			menu.airplaneTextures = groups.SelectMany(g => Data<DefinitionAirplane>("Menu/Data/Airplanes/" + g.name + "_airplanes")).Select(a => Art("preview_" + a.name)).ToArray();
			menu.citiesTextures = Data<DefinitionCity>("Menu/Data/Cities/Cities").Select(c => Art("city" + c.name)).ToArray();
			menu.missionNumberSprites = Digits();
			menu.upperOwnedImage = Art("UpperOwned");
			menu.upperBuyImage = Art("UpperBuy");
			menu.upperDownloadImage = Art("UpperDownload");
			menu.lowerOwnedImage = Art("LowerOwned");
			menu.lowerBuyImage = Art("LowerBuy");
			menu.lowerDownloadImage = Art("LowerDownloading");
			menu.lowerToDowloadImage = Art("LowerDownload");
			menu.doneMissionSprite = Art("MissionDone");
			Templates(menu);
		}

		static void FreeFlight(Transform panel)
		{
			// Parked above the screen until ButtonFreeFlight slides it down.
			var container = UI("FreeFlightContainer", panel);
			container.sizeDelta = new Vector2(2560, 420);
			container.anchoredPosition = new Vector2(0, 420);
			var freeFlight = container.gameObject.AddComponent<MenuContainerFreeFlight>();
			foreach (var side in new[] { "From", "To" })
			{
				FreeFlightCity("Image" + side + "City", container);
				FreeFlightItem("Image" + side + "Airport", container);
				FreeFlightItem("Image" + side + "Runway", container);
			}
			Image("ImageMenuLink", container, 100, 60);
			Row("SubMenuScrollable", container);
			using (Loop.Assets())
			{
				freeFlight.cityPrefab = FreeFlightCity("FreeFlightCity", null).gameObject;
				freeFlight.airportPrefab = FreeFlightItem("FreeFlightAirport", null).gameObject;
				freeFlight.runwayPrefab = FreeFlightItem("FreeFlightRunway", null).gameObject;
			}
		}

		static MenuButtonFreeFlightCities FreeFlightCity(string name, Transform parent)
		{
			var city = Image(name, parent, 300, 300);
			Image("ImageOwnedBackground", city.transform);
			Text("TextPrice", Image("ImagePriceBackground", city.transform).transform);
			Caption(city);
			return city.gameObject.AddComponent<MenuButtonFreeFlightCities>();
		}

		static MenuButtonFreeFlightItems FreeFlightItem(string name, Transform parent)
		{
			var item = Image(name, parent, 300, 300);
			Text("Text", item.transform);
			return item.gameObject.AddComponent<MenuButtonFreeFlightItems>();
		}

		/// <summary>The cards the rows instantiate, and the downloader the menu instantiates once.</summary>
		static void Templates(MenuController menu)
		{
			using (Loop.Assets())
			{
				var group = Image("AirplaneGroupButton", null, 420, 420);
				Text("TextAirplanesCount", group.transform);
				Caption(group);
				group.gameObject.AddComponent<MenuButtonAirplaneGroup>();
				menu.airplaneGroupButtonTemplate = group.gameObject;

				var airplane = Image("AirplaneButton", null, 420, 300);
				Image("AirplaneImage", airplane.transform);
				Text("AirplaneName", airplane.transform);
				Image("ImageDownloading", Image("ImageAirplanePriceBackground", airplane.transform).transform);
				airplane.gameObject.AddComponent<MenuButtonAirplane>();
				var airplanes = Row("AirplanesContainer", null).gameObject;
				airplanes.AddComponent<MenuContainerAirplanes>().airplaneTemplate = airplane.gameObject;
				menu.airplanesContainerTemplate = airplanes;

				var city = Image("CityButton", null, 420, 420);
				Text("TextPrice", Image("ImagePriceBackground", city.transform).transform);
				Caption(city);
				city.gameObject.AddComponent<MenuButtonCity>();
				menu.cityButtonTemplate = city.gameObject;

				var mission = UI("MissionButton", null);
				mission.sizeDelta = new Vector2(400, 420);
				Image("AirportImageFrame", mission);
				Text("TextAirportName", mission);
				Image("MissionNumber1", mission);
				Image("MissionNumber2", mission);
				Text("TextICAOs", mission);
				mission.gameObject.AddComponent<MenuButtonMission>();
				var missions = Row("MissionsContainer", null).gameObject;
				missions.AddComponent<MenuContainerMissions>().missionTemplate = mission.gameObject;
				menu.missionsContainerTemplate = missions;

				menu.lockedImagePrefab = Image("LockedImage", null).gameObject;
				menu.downloadsManagerPrefab = Scenes.Build.Add<BundlesDownloader>("DownloadsManager").gameObject;
			}
		}

		/// <summary>The menu's art and prefabs that the scripts load by path, or null for a path that is not the menu's.</summary>
		public static UnityEngine.Object Provide(string path, Type type)
		{
			// The preview's engine sound, named in the airplane's configuration: a blank clip.
			if (type == typeof(UnityEngine.Object) && path.StartsWith("AircraftCreator/Sounds/")) return Loop.Asset(path, typeof(AudioClip));
			return null;
		}

		static List<T> Data<T>(string path) where T : ObjectDefinition, new() { return Scenes.Build.Data<T>(path); }

		static Sprite Art(string name) { return new Sprite { name = name }; }

		static Sprite[] Digits() { return Enumerable.Range(0, 10).Select(i => Art(i.ToString())).ToArray(); }

		static RectTransform UI(string name, Transform parent)
		{
			return Scenes.Build.Obj(name, parent).AddComponent<RectTransform>();
		}

		static Image Image(string name, Transform parent, float width = 100, float height = 100)
		{
			var image = Scenes.Build.Add<Image>(name, parent);
			image.rectTransform.sizeDelta = new Vector2(width, height);
			return image;
		}

		static Text Text(string name, Transform parent, string text = "")
		{
			var t = Scenes.Build.Add<Text>(name, parent);
			t.text = text;
			return t;
		}

		/// <summary>A scrolling row: a scroll view with its Content child.</summary>
		static RectTransform Row(string name, Transform parent)
		{
			var row = UI(name, parent);
			row.sizeDelta = new Vector2(2560, 420);
			var scroll = row.gameObject.AddComponent<ScrollRect>();
			// The content is stretched across the row, as a horizontal scroll view's is: the scripts size it by the width it
			// reaches past the row's right edge (offsetMax) and scroll it from the row's left edge.
			scroll.content = UI("Content", row);
			scroll.content.anchorMin = Vector2.zero;
			scroll.content.anchorMax = new Vector2(1, 1);
			scroll.content.pivot = new Vector2(0, 1);
			scroll.content.sizeDelta = Vector2.zero;
			return row;
		}

		/// <summary>Stands in for a card's art: a caption with its sprite's name, so that `show` tells the cards apart.</summary>
		static void Caption(Image image)
		{
			Text("Caption", image.transform).gameObject.AddComponent<SpriteCaption>().image = image;
		}

		class SpriteCaption : MonoBehaviour
		{
			public Image image;

			void LateUpdate() { GetComponent<Text>().text = image.enabled && image.sprite != null ? image.sprite.name : ""; }
		}
	}
}
