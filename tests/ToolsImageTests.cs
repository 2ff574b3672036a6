// J32, the image tools, on the Player's Tools scene: the "Save ScreenShot" button writes the store sizes (SaveScreenShot)
// and the layered capture (SaveScreenShotAvioes) under the relative "ScreenShots/"; ScreenShotGenerator frames each airplane and writes its image.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

namespace Tests
{
	public class ToolsImageTests : Scene
	{
		static (int, int) Size(string png)
		{
			var b = File.ReadAllBytes(png);
			return ((b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19], (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23]);
		}

		[Fact]
		public void TheButtonWritesEveryStoreSizeAndTheLayeredCaptureAndTheGeneratorFramesEachAirplaneInTurn()
		{
			var folder = Directory.GetCurrentDirectory();
			var quality = (QualitySettings.antiAliasing, QualitySettings.shadowCascades, QualitySettings.shadowDistance);
			Directory.SetCurrentDirectory(Application.persistentDataPath);
			try
			{
				Loop.LoadScene("Tools");
				var airplanes = UnityEngine.Object.FindObjectOfType<ScreenShotGenerator>().airplanes.Select(a => a.name + "(Clone)").ToArray();
				var spawned = new List<string>();
				Assert.True(RunUntil(() =>
				{
					foreach (var info in UnityEngine.Object.FindObjectsOfType<AircraftInfo>())
						if (!spawned.Contains(info.name)) spawned.Add(info.name);
					return spawned.Count == airplanes.Length;
				}, 20f));
				Assert.Equal(airplanes, spawned);

				// The last one stays, gear closed, its own camera off, framed for the button image ("AirplaneButtons") on the
				// frame of its capture: a Jato is set off its pivot by (9, 10).
				var last = UnityEngine.Object.FindObjectsOfType<AircraftInfo>().Single().gameObject;
				Assert.True(RunUntil(() => last.transform.position != Vector3.zero, 1f));
				Assert.Equal(new Vector3(-9f, -10f, 0f), last.transform.position);
				Assert.Equal(100f, last.GetComponentInChildren<Animation>()["Gear"].speed);
				Assert.False(last.GetComponentInChildren<GameCamera>(true).gameObject.activeSelf);
				Assert.Equal(CameraClearFlags.Depth, Camera.main.clearFlags);
				Assert.True(Camera.main.GetComponent<AudioListener>().enabled);
				// The generator wrote each airplane's button image, named after it, under its camera's folder.
				var generated = Directory.GetFiles("Assets/Gizmos/Menu/Textures/AirplaneButtons");
				Assert.Equal(airplanes.Select(a => "menu_" + a.Split('(')[0] + ".png").OrderBy(f => f), generated.Select(Path.GetFileName).OrderBy(f => f));
				Assert.Equal((444, 238), Size(generated[0]));

				var screen = (Screen.width, Screen.height);
				Loop.PressGui("Save ScreenShot");
				Loop.Frame(1f / 60f);
				var files = Directory.GetFiles("ScreenShots", "*.png", SearchOption.AllDirectories).Select(f => f.Replace('\\', '/')).ToArray();
				var sizes = new[] { (960, 640), (1136, 640), (1334, 750), (2208, 1242), (2208, 1242), (2048, 1536), (2732, 2048), (2880, 1800), (3840, 2160),
					(1280, 720), (1600, 900), (1920, 1080), (1024, 500), (180, 120), (320, 180) };
				var store = files.Where(f => !f.EndsWith("-0.png")).ToArray();
				Assert.Equal(sizes.OrderBy(s => s), store.Select(Size).OrderBy(s => s));
				Assert.All(store, f => Assert.Matches(@"^ScreenShots/([^/]+)/\1_(\d+)x(\d+)_[\d-]+___[\d-]+\.\d{4}\.png$", f));
				Assert.Equal((3840, 2160), Size(files.Single(f => f.StartsWith("ScreenShots/Apple TV/Apple TV_3840x2160_") && f.EndsWith("-0.png"))));
				Assert.Equal((8, LightShadows.Soft), (QualitySettings.antiAliasing, GameObject.Find("Directional Light").GetComponent<Light>().shadows));
				Assert.Equal(screen, (Screen.width, Screen.height));
				Assert.Empty(Loop.Exceptions);
			}
			finally
			{
				Directory.SetCurrentDirectory(folder);
				(QualitySettings.antiAliasing, QualitySettings.shadowCascades, QualitySettings.shadowDistance) = quality;
			}
		}
	}
}
