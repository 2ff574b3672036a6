// J29: the saved time and weather reach the sky, the clouds, the rain, the camera fog, the wind, its turbulence and the day/night parts.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
	public class SkyTests : FlightPhysicsScene
	{
		static void Save(string key, int value) { PlayerPrefs.SetInt(WeatherManager.prefixWeather + key, value); }

		// The airplane's velocity, frame by frame, from the same state in the air, with the wind system on or off.
		Vector3[] Drift(bool wind, float seconds)
		{
			GameObject.Find("WindSystem").GetComponent<TGWindSystem>().enabled = wind;
			Body.isKinematic = false;
			Plane.transform.position = new Vector3(0f, 300f, 0f);
			Plane.transform.rotation = Quaternion.identity;
			Body.velocity = new Vector3(0f, 0f, 40f);
			Body.angularVelocity = Vector3.zero;
			var v = new Vector3[Mathf.RoundToInt(seconds * 60f)];
			for (int i = 0; i < v.Length; i++)
			{
				Loop.Frame(1f / 60f);
				v[i] = Body.velocity;
			}
			return v;
		}

		// An object with one TOD_* part and what it switches, on when its light, sound, particles or renderer is on.
		static Func<bool> Part<T>() where T : Component
		{
			var go = new GameObject(typeof(T).Name);
			if (typeof(T).Name.StartsWith("TOD_Render")) go.AddComponent<MeshRenderer>();
			go.AddComponent<T>();
			return () => go.GetComponent<Light>() != null ? go.GetComponent<Light>().enabled : go.GetComponent<AudioSource>() != null ? go.GetComponent<AudioSource>().enabled
				: go.GetComponent<ParticleSystem>() != null ? go.GetComponent<ParticleSystem>().emissionRate > 0f : go.GetComponent<Renderer>().enabled;
		}

		[Fact]
		public void TheSavedEveningStormSetsTheSkyCloudsRainFogAndWindAndTurbulencePushesInBursts()
		{
			Save("HOUR", 7); Save("MINUTE", 30); Save("AMPM", 1); Save("MONTH", 2); Save("DAY", 10); Save("YEAR", 2016);
			Save("WEATHER", 3); Save("WIND_SPEED", 10); Save("WIND_DIRECTION", 90);
			Fly();
			var sky = TOD_Sky.Instance;
			var weather = sky.GetComponent<TOD_WeatherManager>();
			// 7:30 PM on the 10th of March: the weather dialog counts months from 0, the sky from 1.
			Assert.Equal(new DateTime(2016, 3, 10, 19, 30, 0), sky.Cycle.DateTime);
			Assert.Equal((TOD_WeatherManager.CloudType.Overcast, TOD_WeatherManager.AtmosphereType.Storm), (weather.Clouds, weather.Atmosphere));
			var clouds = Object.FindObjectsOfType<TGCloud>();
			Assert.Equal(10, clouds.Length);
			Assert.All(clouds, c => Assert.Equal((Object.FindObjectOfType<TGGameManager>().terrain.transform, 20000f), (c.transform.parent, c.transform.lossyScale.x)));
			var rain = GameObject.Find("Rain(Clone)");
			Assert.Equal((Plane.transform, 80f), (rain.transform.parent, rain.GetComponentInChildren<ParticleSystem>().emissionRate));
			var terrain = GameObject.Find("newyork_terrain_0").GetComponent<Renderer>().sharedMaterial;
			Assert.Equal(1f, terrain.GetFloat("_DayNightTime"));

			// Inside a cloud (above its middle) the camera is fogged and the shadow falls on a cloud's top; out of it, neither.
			var fog = clouds[0].effectOnCamera.gameObject;
			Assert.Equal("Main Camera (3)", fog.transform.parent.name);
			Assert.False(fog.activeSelf);
			Body.isKinematic = true;
			Plane.transform.position = new Vector3(clouds[0].transform.position.x, 1100f, clouds[0].transform.position.z);
			Loop.Run(0.1f);
			Assert.True(fog.activeSelf);
			Assert.Contains(ShadowManager.altitudeShadow, clouds.Select(c => c.transform.position.y + 0.5f));
			Plane.transform.position = new Vector3(100000f, 1000f, 0f);
			Loop.Run(0.1f);
			Assert.False(fog.activeSelf);
			Assert.Equal(0f, ShadowManager.altitudeShadow);

			// Wind 10 at 90°: 10 × 200 N, turned by 270° to +x.
			var push = (Drift(true, 0.5f)[29] - Drift(false, 0.5f)[29]) * Body.mass / 0.5f;
			Assert.InRange(push.x, 1900f, 2100f);
			Assert.InRange(Mathf.Abs(push.y) + Mathf.Abs(push.z), 0f, 100f);

			// The wing-tip trails, made under the wing-tip lights, are let go into the world once the terrain is there.
			foreach (var trail in new[] { GameObject.Find("TRAIL_RIGHT"), GameObject.Find("TRAIL_LEFT") })
				Assert.Equal((null, "WhiteTrail"), (trail.transform.parent, trail.GetComponent<TrailRenderer>().sharedMaterial.name));

			// Clear weather takes the clouds away and the rain fades; the day switches the day/night parts.
			var parts = new[] { Part<TOD_LightAtDay>(), Part<TOD_AudioAtDay>(), Part<TOD_ParticleAtDay>(), Part<TOD_RenderAtDay>(),
				Part<TOD_LightAtNight>(), Part<TOD_AudioAtNight>(), Part<TOD_ParticleAtNight>(), Part<TOD_RenderAtNight>() };
			weather.Clouds = TOD_WeatherManager.CloudType.None;
			weather.Atmosphere = TOD_WeatherManager.AtmosphereType.Clear;
			Loop.Run(1.2f);
			Assert.Equal(new[] { false, false, false, false, true, true, true, true }, parts.Select(p => p()));
			Assert.Empty(Object.FindObjectsOfType<TGCloud>());
			Assert.InRange(rain.GetComponentInChildren<ParticleSystem>().emissionRate, 1f, 79f);
			sky.Cycle.Hour = 12f;
			Loop.Run(1.2f);
			Assert.Equal(new[] { true, true, true, true, false, false, false, false }, parts.Select(p => p()));
			Assert.Equal(0f, terrain.GetFloat("_DayNightTime"));

			// Turbulence level 5 with no wind: bursts of 2000 + 5 × 400 N, a new one every second, in a random direction.
			Save("WIND_SPEED", 0); Save("WIND_TURBULENCE", 5);
			Fly();
			Vector3[] on = Drift(true, 2f), off = Drift(false, 2f);
			float shake = 0f;
			for (int i = 1; i < on.Length; i++)
			{
				var d = on[i] - on[i - 1] - (off[i] - off[i - 1]);
				shake += new Vector2(d.x, d.z).magnitude;
			}
			// At least one whole burst of at least 10 frames: 4000 N / 1100 kg for 1/6 s.
			Assert.True(shake > 0.5f);
			Assert.Empty(Loop.Exceptions);
		}
	}
}
