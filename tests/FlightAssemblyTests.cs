// J14, the aircraft assembly: TGAircraftCreator.install on an airplane of each family, as GameScene loads it.
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

namespace Tests
{
	public class FlightAssemblyTests : MenuScene
	{
		[Fact]
		public void AnAirplaneOfEachFamilyIsAssembledWithThePartsItsTypeGets()
		{
			OpenMenu();
			var families = new[]
			{
				("cezna_172", "private", "ENGINE_HELICE2", new[] { 8f, 1.6f }, 13200f),
				("fighter_15", "military", "ENGINE_JET", new[] { 30f, 30f }, 19000f),
				("boing_757_200f_dlh", "cargo", "ENGINE_TURBINE", new[] { 60f, 15f }, 114000f),
				("foker_dreidcke_1", "military", "ENGINE_HELICE3", new[] { 5.12f, 1.02f }, 7544.1997f),
				("me_109", "military", "ENGINE_HELICE3", new[] { 200f, 100f }, 576300f),
			};
			foreach (var (name, group, engine, areas, aileronForce) in families)
			{
				var definition = Data<DefinitionAirplane>("Airplanes/" + group + "_airplanes").First(a => a.name == name);
				Cache(name, definition.cockpitTexture, "newyork");
				TGGameManager.currentAirplane = definition;
				TGGameManager.currentMission = Data<DefinitionMission>("Missions/" + name + "_newyork_missions")[0];
				Loop.LoadScene("GameScene");
				var plane = TGGameManager.airplane;
				var creator = plane.GetComponent<TGAircraftCreator>();

				// Engines: the family's engine on each engine marker in place of its mesh, with the airplane's sounds.
				Assert.All(creator.lstEnginesVetor, e => Assert.Equal((engine + "(Clone)", false), (e.GetComponentInChildren<TurbineManager>().name, e.GetComponent<MeshRenderer>() != null)));
				Assert.Equal(creator.lstEnginesVetor.Length, creator.lstTurbinesVetor.Length);
				Assert.Equal(creator.Sound_stage1, creator.soundStage1.GetComponent<AudioSource>().clip.name);
				Assert.Equal(creator.Sound_starter, creator.lstTurbinesVetor[0].GetComponent<TurbineManager>().starter.clip.name);

				// Lights: navigation lights with a strobe on the wing tips, one light on each other marker.
				Assert.Equal(new[] { "LIGHT_BLINK", "LIGHT_BLINK", "LIGHT_BLINK", "LIGHT_FAROL", "LIGHT_GREEN", "LIGHT_RED", "LIGHT_TRANSPONDER", "LIGHT_WHITE" },
					plane.GetComponentsInChildren<LightBlinking>(true).Select(l => l.name).OrderBy(n => n, System.StringComparer.Ordinal));

				// Cockpit: each panel carries its instrument, bound to this airplane; the cabin takes the cockpit texture.
				Assert.All(creator.lstCockpitPanelVetor, p =>
				{
					var instrument = p.GetComponentInChildren<PainelCockpit>(true);
					Assert.StartsWith(instrument.name.Replace("(Clone)", ""), p.name);
					Assert.True(instrument.isOnCockpit && instrument.aircraft == plane);
				});
				Assert.Equal(definition.cockpitTexture, creator.materialCabine.mainTexture.name);

				// Materials, shadow, reflection probe, light manager and autopilot.
				Assert.Equal("Aircraft-Metallic-Material", plane.transform.Find("_model/[PIVOT_CENTER_OF_GRAVITY]/Fuselage").GetComponent<Renderer>().sharedMaterial.name);
				Assert.Same(plane.transform.Find("_model/[PIVOT_CENTER_OF_GRAVITY]/Fuselage").GetComponent<Renderer>().sharedMaterial, plane.GetComponent<TGLightManager>().materialAviao);
				Assert.Equal(creator.eixoDistancia * 2.5f, plane.GetComponentInChildren<ShadowManager>().transform.localScale.x);
				Assert.NotNull(plane.transform.Find("Cog/AircraftReflectionProbe(Clone)"));
				Assert.NotNull(plane.GetComponent<TGAutoPilot>());

				// Physics tuned for the family: wing and stabiliser areas, roll force.
				Assert.Equal(areas, new[] { "rightWingAerodynamics", "horizontalStabFixed_left" }.Select(n => GameObject.Find(n).GetComponent<TGAerodynamicElement>().WingArea));
				Assert.Equal(aileronForce, plane.GetComponent<TGPlaneControl>().aileronForce);

				Loop.Run(1f);
				Assert.Empty(Loop.Exceptions);
			}
		}
	}
}
