// The MenuScene: the menu's canvas, dialogs, rows and the objects kept for the rest of the game.
using System;
using System.Collections.Generic;
using System.Linq;
using Player.Prefabs;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;

namespace Player.Scenes
{
	public static partial class Menu
	{
		/// <summary>
		/// The store glue, event system, a rotating globe with a camera circling it, and the menu
		/// canvas with its MenuController.
		/// </summary>
		public static void Build()
		{
			// The store (InAppManager) is the Splash scene's, kept across scenes; the billing glue is the menu's.
			Scenes.Build.Add<UnibillController>("UnibillController");
			Prefabs.Parts.Obj("EventSystem");

			var globe = Scenes.Build.Add<RotateAround>("Globe");
			globe.rotateAroundSelfCenter = true;
			globe.direction = Vector3.up;
			var camera = Prefabs.Parts.Obj("Main Camera");
			// The MainCamera tag is what Camera.main looks up.
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			camera.AddComponent<AudioListener>();
			// RotateCamAround gets the globe as lookObject. RotateAround turns the globe about its
			// own center on the up axis.
			camera.AddComponent<RotateCamAround>().lookObject = globe.gameObject;

			var canvas = Prefabs.Parts.Obj("Canvas");
			// 2560x1536 is the canvas size. Rows are made 2560 wide, which is the full canvas
			// width.
			canvas.AddComponent<RectTransform>().sizeDelta = new Vector2(2560, 1536);
			canvas.AddComponent<CanvasScaler>();
			var menu = canvas.AddComponent<MenuController>();
			// Rows must run before Dialogs. Dialogs finds PanelMenu by name and takes its
			// ButtonPlay, so in the other order canvas.Find returns null and Dialogs throws.
			Rows(menu, canvas.transform);
			Dialogs(menu, canvas.transform);
		}

		/// <summary>The rows, the preview and the play and free-flight buttons, under PanelMenu (what the dialogs hide).</summary>
		static void Rows(MenuController menu, Transform canvas)
		{
			var panel = Parts.UI("PanelMenu", canvas);
			var background = Scenes.Build.Add<RawImage>("BackgroundImage", panel);
			// The background script is handed its own RawImage.
			background.gameObject.AddComponent<BackgroundMenuMovement>().background = background;
			var preview = Parts.Img("ImageAirplane", panel, 600, 300);
			preview.gameObject.AddComponent<AudioSource>();
			preview.gameObject.AddComponent<FakeAirplaneMovement>();

			Row("AirplaneGroupsContainer", panel).gameObject.AddComponent<MenuContainerAirplaneGroups>();
			Parts.Img("ImageAirplanePlus", panel);
			Row("CitiesContainer", panel).gameObject.AddComponent<MenuContainerCities>();
			// Only the city plus image is moved. The airplane plus image stays at the default
			// position.
			Parts.Img("ImageCityPlus", panel).rectTransform.anchoredPosition = new Vector2(0, -241.2f);
			FreeFlight(panel);
			var freeFlight = Parts.Img("ImageFreeFlight", panel, 400, 120).gameObject.AddComponent<ButtonFreeFlight>();
			freeFlight.freeFlightImage = Art("FreeFlight");
			freeFlight.backToMissionsImage = Art("BackToMissions");

			var play = Parts.Img("ButtonPlay", panel, 500, 200).gameObject.AddComponent<ButtonPlay>();
			play.ownedSprite = Art("PlayOwned");
			play.downloadSprite = Art("PlayDownload");
			play.buySprite = Art("PlayBuy");
			Parts.Txt("TextButtonPlay", play.transform);
			Parts.Txt("TextPlayMission", play.transform);

			// The menu's texture arrays follow the data files' order. For a group named X, the
			// card art is packageX.
			var groups = Data<DefinitionAirplaneGroup>("Menu/Data/Airplanes/Airplane_Groups");
			menu.airplaneGroupsTextures = groups.Select(g => Art("package" + g.name)).ToArray();
			// The airplane previews are flattened group by group, in file order, and named
			// preview_ plus the airplane name. A missing data file yields an empty list, so that
			// group adds no entries.
			menu.airplaneTextures = groups.SelectMany(g => Data<DefinitionAirplane>("Menu/Data/Airplanes/" + g.name + "_airplanes")).Select(a => Art("preview_" + a.name)).ToArray();
			menu.citiesTextures = Data<DefinitionCity>("Menu/Data/Cities/Cities").Select(c => Art("city" + c.name)).ToArray();
			// Digits gives ten sprites named 0 to 9, so a digit value is also its index.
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
			var container = Parts.UI("FreeFlightContainer", panel);
			container.sizeDelta = new Vector2(2560, 420);
			container.anchoredPosition = new Vector2(0, 420);
			var freeFlight = container.gameObject.AddComponent<MenuContainerFreeFlight>();
			// Makes ImageFromCity, ImageFromAirport and ImageFromRunway, then the same three for
			// To.
			foreach (var side in new[] { "From", "To" })
			{
				FreeFlightCity("Image" + side + "City", container);
				FreeFlightItem("Image" + side + "Airport", container);
				FreeFlightItem("Image" + side + "Runway", container);
			}
			Parts.Img("ImageMenuLink", container, 100, 60);
			Row("SubMenuScrollable", container);
			using (Loop.Assets())
			{
				// The templates have a null parent and are made inside the Loop.Assets scope, like
				// the other prefabs built in code.
				freeFlight.cityPrefab = FreeFlightCity("FreeFlightCity", null).gameObject;
				freeFlight.airportPrefab = FreeFlightItem("FreeFlightAirport", null).gameObject;
				freeFlight.runwayPrefab = FreeFlightItem("FreeFlightRunway", null).gameObject;
			}
		}

		static MenuButtonFreeFlightCities FreeFlightCity(string name, Transform parent)
		{
			// Each city button is a 300x300 image with an owned background, and a price text
			// nested inside its price background.
			var city = Parts.Img(name, parent, 300, 300);
			Parts.Img("ImageOwnedBackground", city.transform);
			Parts.Txt("TextPrice", Parts.Img("ImagePriceBackground", city.transform).transform);
			// Returns the added script, and the caller takes .gameObject from it for the prefab
			// fields.
			return city.gameObject.AddComponent<MenuButtonFreeFlightCities>();
		}

		static MenuButtonFreeFlightItems FreeFlightItem(string name, Transform parent)
		{
			var item = Parts.Img(name, parent, 300, 300);
			Parts.Txt("Text", item.transform);
			return item.gameObject.AddComponent<MenuButtonFreeFlightItems>();
		}

		/// <summary>The cards the rows instantiate, and the downloader the menu instantiates once.</summary>
		static void Templates(MenuController menu)
		{
			using (Loop.Assets())
			{
				// All templates have no parent. The rows copy them rather than showing them.
				var group = Parts.Img("AirplaneGroupButton", null, 420, 420);
				Parts.Txt("TextAirplanesCount", group.transform);
				group.gameObject.AddComponent<MenuButtonAirplaneGroup>();
				menu.airplaneGroupButtonTemplate = group.gameObject;

				var airplane = Parts.Img("AirplaneButton", null, 420, 300);
				Parts.Img("AirplaneImage", airplane.transform);
				Parts.Txt("AirplaneName", airplane.transform);
				// ImageDownloading sits inside the price background, not directly on the card.
				Parts.Img("ImageDownloading", Parts.Img("ImageAirplanePriceBackground", airplane.transform).transform);
				airplane.gameObject.AddComponent<MenuButtonAirplane>();
				var airplanes = Row("AirplanesContainer", null).gameObject;
				// The airplanes row template carries its own card template, so each copy of the
				// row can make airplane cards.
				airplanes.AddComponent<MenuContainerAirplanes>().airplaneTemplate = airplane.gameObject;
				menu.airplanesContainerTemplate = airplanes;

				var city = Parts.Img("CityButton", null, 420, 420);
				Parts.Txt("TextPrice", Parts.Img("ImagePriceBackground", city.transform).transform);
				city.gameObject.AddComponent<MenuButtonCity>();
				menu.cityButtonTemplate = city.gameObject;

				var mission = Parts.UI("MissionButton", null);
				// The mission card is a bare rect resized to 400x420, not an Image like the other
				// cards.
				mission.sizeDelta = new Vector2(400, 420);
				Parts.Img("AirportImageFrame", mission);
				Parts.Txt("TextAirportName", mission);
				Parts.Img("MissionNumber1", mission);
				Parts.Img("MissionNumber2", mission);
				Parts.Txt("TextICAOs", mission);
				mission.gameObject.AddComponent<MenuButtonMission>();
				var missions = Row("MissionsContainer", null).gameObject;
				missions.AddComponent<MenuContainerMissions>().missionTemplate = mission.gameObject;
				menu.missionsContainerTemplate = missions;

				menu.lockedImagePrefab = Parts.Img("LockedImage", null).gameObject;
				// Build.Add makes the downloader at the root within the asset scope, and the menu
				// keeps only its GameObject.
				menu.downloadsManagerPrefab = Scenes.Build.Add<BundlesDownloader>("DownloadsManager").gameObject;
			}
		}

		/// <summary>The menu's art and prefabs that the scripts load by path, or null for a path that is not the menu's.</summary>
		public static UnityEngine.Object Provide(string path, Type type)
		{
			// The preview's engine sound, named in the airplane's configuration: a blank clip.
			if (type == typeof(UnityEngine.Object) && path.StartsWith("AircraftCreator/Sounds/")) return Loop.Asset(path, typeof(AudioClip));
			// Null tells the caller the menu has no asset for that path. A Sounds path requested
			// with any type other than Object also lands here.
			return null;
		}

		static List<T> Data<T>(string path) where T : ObjectDefinition, new() { return Scenes.Build.Data<T>(path); }

		/// <summary>
		/// Each call makes a new Sprite with only a name, so two calls with the same name give two
		/// separate objects.
		/// </summary>
		static Sprite Art(string name) { return new Sprite { name = name }; }

		static Sprite[] Digits() { return Enumerable.Range(0, 10).Select(i => Art(i.ToString())).ToArray(); }

		/// <summary>A scrolling row: a scroll view with its Content child.</summary>
		static RectTransform Row(string name, Transform parent)
		{
			var row = Parts.UI(name, parent);
			// Each row spans the canvas width of 2560 and is 420 high.
			row.sizeDelta = new Vector2(2560, 420);
			var scroll = row.gameObject.AddComponent<ScrollRect>();
			// The content is stretched across the row, as a horizontal scroll view's is: the scripts size it by the width it
			// reaches past the row's right edge (offsetMax) and scroll it from the row's left edge.
			scroll.content = Parts.UI("Content", row);
			scroll.content.anchorMin = Vector2.zero;
			scroll.content.anchorMax = new Vector2(1, 1);
			scroll.content.pivot = new Vector2(0, 1);
			// With stretched anchors, a zero sizeDelta makes the content exactly the row's size.
			// For example, an offsetMax.x of 840 widens it to 2560 + 840 = 3400.
			scroll.content.sizeDelta = Vector2.zero;
			return row;
		}
	}
}
