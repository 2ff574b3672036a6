// J28: the pause menu stops game time, shows the map, switches the control mode, resumes and goes back to the menu.
using UnityEngine;
using UnityEngine.Host;
using Xunit;

namespace Tests
{
	public class MissionPauseTests : FlightPhysicsScene
	{
		static Vector2 On(GameObject icon) { return icon.GetComponent<RectTransform>().anchoredPosition; }
		static void Near(Vector2 expected, Vector2 actual) { Assert.InRange(Vector2.Distance(expected, actual), 0f, 0.5f); }

		[Fact]
		public void PauseStopsTimeShowsTheMapSwitchesToTheStickResumesAndLeavesForTheMenu()
		{
			Fly(mission: "Mission_01_newyork");
			TakeOff(2f);
			Send("InfoMinimap addTime");
			Assert.Equal(2f, Time.timeScale);
			Send("key Escape");
			var pause = Object.FindObjectOfType<PauseScript>();
			Assert.Equal(0f, Time.timeScale);
			var at = OnTerrain;
			Loop.Run(1f);
			Assert.Equal(at, OnTerrain);

			// The map (the 40 km city on 6250 units, three times that zoomed in): the airplane's and LaGuardia's places,
			// the map scrolled to the airplane and the line from it to the destination.
			var airport = GameObject.Find("KLGA").transform.localPosition;
			foreach (float scale in new[] { 40000f / 6250f, 40000f / 18750f })
			{
				if (scale < 6f) Send("PauseMenu PlusMap");
				Near(new Vector2(at.x, at.z) / scale, On(pause.maphelicopter));
				Near(new Vector2(airport.x, airport.z) / scale, On(pause.mapwaypoint));
				Near(-On(pause.maphelicopter), On(pause.MinimapImage));
				Assert.Equal(Vector2.Distance(On(pause.maphelicopter), On(pause.mapwaypoint)), pause.lineAtoB.sizeDelta.x, 1);
			}

			// Tilt (the default) to the on-screen stick, saved.
			Send("PauseMenu ControlsActivatePanel");
			Assert.True(pause.controlChangePanel.activeSelf && JoystickManche.usingAccelerometer && !pause.manche.activeSelf);
			Send("PauseMenu JoystickEnabled");
			Assert.True(pause.manche.activeSelf && !JoystickManche.usingAccelerometer);

			Send("key Escape");
			Assert.False(pause.gameObject.activeSelf);
			Assert.Equal(2f, Time.timeScale);
			Loop.Run(0.5f);
			Assert.NotEqual(at, OnTerrain);

			Send("InfoMinimap AbrirPause", "PauseMenu BackToMenu");
			Assert.True(pause.leavepanel.activeSelf);
			Send("PauseMenu Yestomenu");
			Assert.True(RunUntil(() => Loop.LoadedScene == "MenuScene", 5f));
			Assert.Equal((1f, 1), (Time.timeScale, PlayerPrefs.GetInt("Control")));
			Assert.Empty(Loop.Exceptions);
		}
	}
}
