/*
 * Opens the menu's weather dialog, sends it one change per setting, and checks its labels and the
 * saved settings. Edits stay in the dialog until DoneAndSave writes all twelve WEATHER_ keys and
 * brings the menu panel back.
 */
using System;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

namespace Tests
{
	public class MenuWeatherTests : MenuScene
	{
		[Fact]
		public void TheWeatherDialogChangesItsValuesAndSavesThemOnDone()
		{
			OpenMenu();
			Assert.Equal(12, PlayerPrefs.GetInt("WEATHER_HOUR"));
			Send("ButtonWeather Click");
			Assert.NotNull(GameObject.Find("WeatherManager"));
			Assert.Null(GameObject.Find("PanelMenu"));

			Send("WeatherManager changeHour 1", "WeatherManager changeMinute -1", "WeatherManager changeAMPM 1", "WeatherManager changeMonth -1",
				"WeatherManager changeDay 1", "WeatherManager changeYear 1", "WeatherManager changeWeather 3", "WeatherManager changeVisibility 1",
				"WeatherManager changeVisibility -1", "WeatherManager changeWindSpeed -1", "WeatherManager changeWindDirection 1",
				"WeatherManager changeTemperature -1", "WeatherManager changeTurbulence 1");
			Assert.Equal("PM", TextOf("WeatherManager", "AMPM/TextAMPM"));
			Assert.Equal("DECEMBER", TextOf("WeatherManager", "MONTH/TextMonth"));
			Assert.Equal("49 km", TextOf("WeatherManager", "TextVisibility"));
			Assert.Equal("0 kts", TextOf("WeatherManager", "TextWindSpeed"));
			Assert.Equal("181º", TextOf("WeatherManager", "TextWindDirection"));
			Assert.Equal("Light", TextOf("WeatherManager", "TextTurbulence"));
			Assert.Contains("Unidade: [6]", Show("WeatherManager"));
			// The hour pref is still the 12 read before opening, so the change messages alone save
			// nothing.
			Assert.Equal(12, PlayerPrefs.GetInt("WEATHER_HOUR"));

			Send("WeatherManager DoneAndSave");
			Assert.Null(GameObject.Find("WeatherManager"));
			Assert.NotNull(GameObject.Find("PanelMenu"));
			var saved = new[] { "HOUR", "MINUTE", "AMPM", "MONTH", "DAY", "YEAR", "WEATHER", "VISIBILITY", "WIND_SPEED", "WIND_DIRECTION", "WIND_TEMPERATURE", "WIND_TURBULENCE" };
			// Saved values are in the dialog's own units: month 11 was shown as DECEMBER, and
			// visibility 49 km is stored as 49000.
			Assert.Equal(new[] { 1, 59, 1, 11, 16, 2017, 3, 49000, 0, 181, 14, 1 }, Array.ConvertAll(saved, k => PlayerPrefs.GetInt("WEATHER_" + k)));

			// Local time takes today's date; the time button steps day, dusk, night, dawn.
			Send("ButtonWeather Click", "WeatherManager getLocalTime", "WeatherManager DoneAndSave", "ButtonTime Click");
			Assert.Equal(DateTime.Now.Year, PlayerPrefs.GetInt("WEATHER_YEAR"));
			// The dialog stores months counting from 0, while DateTime.Month counts from 1, so
			// March is saved as 2.
			Assert.Equal(DateTime.Now.Month - 1, PlayerPrefs.GetInt("WEATHER_MONTH"));
			Assert.Equal(18f, GameObject.Find("ButtonTime").GetComponent<ButtonTime>().GetExpectedTime());
			// Any exception raised in a frame fails the test, even if every assertion passed.
			Assert.Empty(Loop.Exceptions);
		}
	}
}
