/*
 * Tests of the menu's airplane rows and of the text-format definition reader. The menu tests
 * prepare the cache, the owned products and the saved choices before the menu opens, then read the
 * preview, its sound and the Play button's text and image for owned cached, owned uncached and
 * unowned airplanes. The reader tests load small definition strings, including under a
 * comma-decimal culture, to check field order, defaults, errors and number parsing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class MenuAirplanesTests : MenuScene
	{
		[Fact]
		public void GroupsComeFromTheDataAndEachAirplaneSetsThePreviewAndThePlayButton()
		{
			// The set-up runs after Splash loads and before the menu opens, so the menu sees the
			// cached cockpit bundle and the owned product when it builds its rows.
			OpenMenu(() =>
			{
				Cache("cezna_172", "cockpit_cessna");
				InAppManager.SetProductAsOwned(InAppManager.GetProductBundleId("bart_g58"));
			});
			// Sorting by originalXPosition gives the groups in their on-screen order from left to
			// right.
			var groups = UnityEngine.Object.FindObjectsOfType<MenuButtonAirplaneGroup>().OrderBy(g => g.originalXPosition).ToArray();
			Assert.Equal(new[] { "private", "military", "commercial", "cargo", "special" }, groups.Select(g => g.groupName));
			Assert.Equal(new[] { "+2", "+8", "+1", "+1", "+5" }, groups.Select(g => g.transform.GetChild(0).GetComponent<Text>().text));

			// The first group opens with its first airplane: owned and cached.
			Assert.Equal("ImageAirplane: [preview_cezna_172]", Show("ImageAirplane")[0]);
			Assert.Equal("TG_C172_Stage1", GameObject.Find("ImageAirplane").GetComponent<AudioSource>().clip.name);
			// An airplane that is owned and cached shows no text on Play and uses the PlayOwned
			// image.
			Assert.Equal(("", "PlayOwned"), PlayButton());

			// Owned but not in the cache.
			Send("Airplane_bart_g58 OnClick");
			Assert.Equal("ImageAirplane: [preview_bart_g58]", Show("ImageAirplane")[0]);
			Assert.Equal(("DOWNLOAD", "PlayDownload"), PlayButton());

			// Not owned: its store price.
			Send("AirplaneGroupButton_private OnClick", "wait 1", "AirplaneGroupButton_commercial OnClick");
			// The selection changes over several frames, so it is polled for up to two seconds.
			Assert.True(RunUntil(() => Play.GetSelectedAirplane() == "arbus_318_asiaarways", 2f));
			Assert.Equal(("$1.99", "PlayBuy"), PlayButton());
			Assert.NotNull(GameObject.Find("Airplane_arbus_318_asiaarways"));
			Assert.Empty(Loop.Exceptions);
		}

		[Fact]
		public void ARememberedAirplaneThirdInItsGroupStillShowsItsRow()
		{
			OpenMenu(() => PlayerPrefsHelper.SetLastAirplane("special", "boing_747_sofia"));
			Assert.Equal("boing_747_sofia", Play.GetSelectedAirplane());
			// The cards that `show AirplaneGroupsContainer` prints: the row is scrolled, not pushed out of view.
			Assert.Contains("AirplaneName: Boing 747 SOFIA", Show("AirplaneGroupsContainer"));
			Assert.Empty(Loop.Exceptions);
		}

		/// <summary>
		/// Returns Play's text and its image name. For the lines "ButtonPlay: [PlayBuy]" and
		/// "TextButtonPlay: $1.99" it gives ("$1.99", "PlayBuy").
		/// </summary>
		static (string, string) PlayButton()
		{
			var shown = Show("ButtonPlay");
			return (shown[1].Substring("TextButtonPlay: ".Length), shown[0].Substring("ButtonPlay: ".Length).Trim('[', ']'));
		}

		[Fact]
		public void ObjectDefinitionReadsTheBlocksInOrderAndThrowsOnAnUnknownField()
		{
			var airports = new List<DefinitionAirport>();
			// Each block is an element tag holding lines of the form field="value". A field that
			// is left out keeps its default, so missionEnabled is false in the first block, and
			// "TRUE" reads as true.
			ObjectDefinition.LoadXmlIntoList("<Airport>\n\t<id=\"2\"/>\n\t<name=\"KLGA\"/>\n</Airport>\n<Airport>\n\t<name=\"KJFK\"/>\n\t<missionEnabled=\"TRUE\"/>\n</Airport>\n", airports);
			Assert.Equal(new[] { "KLGA", "KJFK" }, airports.Select(a => a.name));
			Assert.Equal(2, airports[0].id);
			Assert.False(airports[0].missionEnabled);
			Assert.True(airports[1].missionEnabled);

			// A field the type does not declare throws a plain Exception that names the field,
			// while a value that does not parse as a number throws FormatException.
			var e = Assert.Throws<Exception>(() => ObjectDefinition.LoadXmlIntoList("<Airport>\n\t<icao=\"KJFK\"/>\n</Airport>\n", airports));
			Assert.Equal("Variable name : icao not expected.", e.Message);
			Assert.Throws<FormatException>(() => ObjectDefinition.LoadXmlIntoList("<Mission>\n\t<distance=\"far\"/>\n</Mission>\n", new List<DefinitionMission>()));
		}

		[Fact]
		public void OnADeviceWithACommaDecimalLocaleTheDataStillReadsWithAPoint()
		{
			var culture = System.Globalization.CultureInfo.CurrentCulture;
			// de-DE uses a comma as its decimal mark, so a reader that followed the current
			// culture would not read "1500.5" as 1500.5.
			System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try
			{
				var airplanes = new List<DefinitionAirplane>();
				ObjectDefinition.LoadXmlIntoList("<Airplane>\n\t<flyingAltitude=\"1500.5\"/>\n</Airplane>\n", airplanes);
				// The finally block puts the culture back even when an assertion fails, so later
				// tests run under the original culture.
				Assert.Equal(1500.5f, airplanes[0].flyingAltitude);
				// The same for the shipped data: New York's northern bound.
				Assert.Equal(40.88f, Data<DefinitionCity>("Cities/Cities")[0].top);
			}
			finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
		}
	}
}
