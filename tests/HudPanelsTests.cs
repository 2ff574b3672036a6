// J24: the panel buttons slide their panels in and out; an extra's button runs the airplane's TGExtra.
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class HudPanelsTests : FlightPhysicsScene
	{
		static float X(string panel) { return GameObject.Find("HUD(Clone)/" + panel).transform.localPosition.x; }

		// Each extra's button on, then, once the buttons take presses again, off.
		void Extras(System.Action on, System.Action off)
		{
			int count = Plane.GetComponents<TGExtra>().Length;
			for (int i = 0; i < count; i++) Send("Extras/Extra" + i + " Click");
			on();
			Assert.True(RunUntil(() => Hud<HUDExtra>().btnExtra.Take(count).All(b => b.interactable), 2f));
			for (int i = 0; i < count; i++) Send("Extras/Extra" + i + " Click");
			off();
		}

		[Fact]
		public void APanelSlidesInFromTheLeftAndTheF15sExtraDoublesAsAirBrake()
		{
			Fly("fighter_15", "military");
			// Each button slides its panel in from off the left (half the 2560 canvas) to the right half; the one before leaves.
			Assert.Equal(-1280f, X("PainelLight"));
			Open("light");
			Loop.Frame(1f / 60f);
			Assert.InRange(X("PainelLight"), -1279f, 1279f);
			string[] buttons = { "camera", "light", "autopilot", "comms", "engine", "controls" }, panels = { "PainelCameras", "PainelLight", "PainelAutoPilot", "PainelComms", "PainelEngine", "PainelControls" };
			for (int i = 0; i < buttons.Length; i++)
			{
				Open(buttons[i]);
				Loop.Run(1f);
				Assert.Equal(1280f, X(panels[i]));
				if (i > 0) Assert.Null(GameObject.Find("HUD(Clone)/" + panels[i - 1]));
			}
			Send("Botoes/controls Click");
			Loop.Run(0.5f);
			Assert.Null(GameObject.Find("HUD(Clone)/PainelControls"));

			var button = GameObject.Find("HUD(Clone)/Extras/Extra0").GetComponent<Toggle>();
			Assert.Null(GameObject.Find("HUD(Clone)/Extras/Extra1"));
			float brake = Plane.aeroBrake;
			Send("Extras/Extra0 Click");
			Assert.Equal(4f * brake, Plane.aeroBrake);
			Assert.True(Plane.aerobrakeon && !button.interactable);
			// The ailerons throw three times as far while the wing's animation plays.
			var aileron = Plane.GetComponentsInChildren<TGControlSurface>().First();
			Assert.Equal((60f, true), (aileron.maxDeflection, Plane.GetComponentInChildren<Animation>()["Wing"].enabled));
			Assert.True(RunUntil(() => button.interactable, 2f));
			Send("Extras/Extra0 Click");
			Assert.Equal((brake, false, 20f), (Plane.aeroBrake, Plane.aerobrakeon, aileron.maxDeflection));
			Assert.Empty(Loop.Exceptions);
		}

		[Fact]
		public void EachAirplanesOwnScriptsAndExtrasDoTheirPart()
		{
			// The SOFIA's and the shuttle's extras hold the ailerons to 80%; the Concorde's view stands 1.4 times as far as theirs.
			float orbit = 0f;
			foreach (var airplane in new[] { "boing_747_sofia", "space_shutler_atantis" })
			{
				Fly(airplane, "special");
				orbit = Object.FindObjectOfType<TGMouseOrbit>().distance;
				var ailerons = Plane.GetComponentsInChildren<TGAileron>().Select(a => a.GetComponent<TGControlSurface>());
				Extras(() => Assert.All(ailerons, a => Assert.Equal(16f, a.maxDeflection)), () => Assert.All(ailerons, a => Assert.Equal(20f, a.maxDeflection)));
			}
			Fly("supersonic_concord", "special");
			Assert.Equal(1.4f * orbit, Object.FindObjectOfType<TGMouseOrbit>().distance, 3);
			Assert.NotNull(GameObject.Find("HUD(Clone)/Extras/Extra0"));
			Fly("boing_747_sac", "special");
			Assert.Equal(Plane.GetComponent<TGAircraftCreator>().materialExtra, GameObject.Find("SPACE01").GetComponent<MeshRenderer>().sharedMaterial);

			// The Me 109's propeller mesh turns with its engine; the Corsair folds its wings; the F-14 sweeps them.
			Fly("me_109", "military");
			var propeller = Plane.GetComponentInChildren<HeliceChangeFade>();
			Assert.Equal(("Object011", propeller.transform), (propeller.renderHelice.name, propeller.renderHelice.transform.parent));
			Fly("corair_fu41_world_war_2", "military");
			var wing = Plane.transform.Find("_aerodynamics").gameObject;
			Extras(() => Assert.False(wing.activeSelf), () => Assert.True(wing.activeSelf));
			Fly("fighter_14", "military");
			var aileron = Plane.GetComponentsInChildren<TGControlSurface>().First();
			Extras(() => Assert.Equal((0.2f, 6f), (Plane.dragOnMachSpeed, aileron.maxDeflection)), () => Assert.Equal((1f, 20f), (Plane.dragOnMachSpeed, aileron.maxDeflection)));

			// The Red Baron's orbit comes in to 15 and its tail wheel, on the centreline, is set at 0.03 on its leg.
			Fly("richtofe_red_baron_war_1", "military");
			Assert.Equal(15f, Object.FindObjectOfType<TGMouseOrbit>().distance);
			Assert.Equal(0.03f, Plane.GetComponent<TGWheelsManager>().wheels[2].transform.localPosition.y);
			Assert.Empty(Loop.Exceptions);
		}
	}
}
