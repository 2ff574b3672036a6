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

		// The airplanes the data files lack, made of a present one's prefab with those scripts and the parts they look for.
		static void Equip(string airplane, System.Action<GameObject, Transform> add)
		{
			var prefab = (GameObject)Player.Scenes.Flight.Provide(airplane, typeof(GameObject));
			using (Loop.Assets()) add(prefab, prefab.transform.Find("_model/[PIVOT_CENTER_OF_GRAVITY]"));
		}

		static void Part(string name, Transform parent)
		{
			var go = new GameObject(name);
			go.transform.parent = parent;
			go.AddComponent<MeshRenderer>().sharedMaterial = (Material)Loop.Asset(name, typeof(Material));
		}

		// Each extra's button on, then, once all are unlocked, off.
		void Extras(System.Action on, System.Action off)
		{
			int count = Plane.GetComponents<TGExtra>().Length;
			for (int i = 0; i < count; i++) Send("Extras clicked " + i);
			on();
			Assert.True(RunUntil(() => Plane.GetComponents<TGExtra>().All(e => !e.isLocked), 2f));
			for (int i = 0; i < count; i++) Send("Extras clicked " + i);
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
			GameObject.Find("Botoes/controls").GetComponent<Toggle>().isOn = false;
			Send("Botoes clicked controls");
			Loop.Run(0.5f);
			Assert.Null(GameObject.Find("HUD(Clone)/PainelControls"));

			var button = GameObject.Find("HUD(Clone)/Extras/Extra0").GetComponent<Toggle>();
			Assert.Null(GameObject.Find("HUD(Clone)/Extras/Extra1"));
			float brake = Plane.aeroBrake;
			Send("Extras clicked 0");
			Assert.Equal(4f * brake, Plane.aeroBrake);
			Assert.True(Plane.aerobrakeon && !button.interactable);
			// The ailerons throw three times as far while the wing's animation plays.
			var aileron = Plane.GetComponentsInChildren<TGControlSurface>().First();
			Assert.Equal((60f, true), (aileron.maxDeflection, Plane.GetComponentInChildren<Animation>()["Wing"].enabled));
			Assert.True(RunUntil(() => button.interactable, 2f));
			Send("Extras clicked 0");
			Assert.Equal((brake, false, 20f), (Plane.aeroBrake, Plane.aerobrakeon, aileron.maxDeflection));
			Assert.Empty(Loop.Exceptions);
		}

		[Fact]
		public void TheOtherAirplanesScriptsAndExtrasDoTheirPart()
		{
			float orbit = 0f;
			Loop.LoadScene("Splash");
			Equip("boing_747_vc25_united_states_of_america", (p, pivot) =>
			{
				p.AddComponent<TGBoeingSophia>(); p.AddComponent<TGSpaceShuttle>(); p.AddComponent<TGConcordeExtra>();
				p.AddComponent<TGConcorde>(); p.AddComponent<TG747SCATexture>();
				Part("SPACE01", pivot);
				orbit = 1.4f * p.GetComponentInChildren<TGMouseOrbit>().distance;
			});
			Equip("cezna_172", (p, pivot) =>
			{
				p.AddComponent<TGME109>(); p.AddComponent<TGCorsairWing>(); p.AddComponent<TGWingAnimated>();
				Part("Object011", pivot);
				Part("_aerodynamics", p.transform);
			});
			Equip("foker_dreidcke_1", (p, pivot) => p.AddComponent<TGRedBaron>());

			Fly("boing_747_vc25_united_states_of_america", "special");
			var ailerons = Plane.GetComponentsInChildren<TGControlSurface>();
			Assert.Equal(orbit, Object.FindObjectOfType<TGMouseOrbit>().distance);
			Assert.Equal(Plane.GetComponent<TGAircraftCreator>().materialExtra, GameObject.Find("SPACE01").GetComponent<MeshRenderer>().sharedMaterial);
			Extras(() => Assert.All(ailerons, a => Assert.Equal(16f, a.maxDeflection)), () => Assert.All(ailerons, a => Assert.Equal(20f, a.maxDeflection)));

			Fly();
			var propeller = Plane.GetComponentInChildren<HeliceChangeFade>();
			Assert.Equal(("Object011", propeller.transform), (propeller.renderHelice.name, propeller.renderHelice.transform.parent));
			var wing = Plane.transform.Find("_aerodynamics").gameObject;
			Extras(() => Assert.False(wing.activeSelf || Plane.dragOnMachSpeed != 0.2f), () => Assert.True(wing.activeSelf && Plane.dragOnMachSpeed == 1f));

			// The triplane's orbit comes in to 15 and its wheels on the centreline, after the first, are set at 0.03.
			Fly("foker_dreidcke_1", "military");
			Assert.Equal(15f, Object.FindObjectOfType<TGMouseOrbit>().distance);
			Assert.Equal(0.03f, Plane.GetComponent<TGWheelsManager>().wheels[2].transform.localPosition.y);
			Assert.Empty(Loop.Exceptions);
		}
	}
}
