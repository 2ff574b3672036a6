// J23: the ATC dialog goes through its stages with the flight, the radio chatter plays, the comms panel rings the seat belt sign.
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class AtcTests : FlightPhysicsScene
	{
		static string[] Dialog() { return Hud<HUDATC>().atcButton.Select(b => b.GetComponentInChildren<Text>().text).ToArray(); }

		[Fact]
		public void TheAtcDialogMovesFromTakeOffClearanceToDepartureAfterTakeOff()
		{
			OpenMenu(() => Cache("cezna_172", "cockpit_cessna", "newyork"));
			Send("ButtonPlay Play");
			Assert.True(RunUntil(() => Object.FindObjectOfType<TGPlaneControl>() != null, 5f));
			Loop.Run(3f);
			Plane = Object.FindObjectOfType<TGPlaneControl>();

			// On the runway, far from KLGA: the take-off clearance slides in; acknowledged, the clearance for runway 04L follows.
			Send("ATC atcOnOff");
			Loop.Run(4f);
			Assert.Equal(new[] { "Ask for take off clearance", "Cezna 172 ready to takeoff" }, Dialog());
			Assert.Equal(0f, Hud<HUDATC>().atcButton[0].localPosition.x);
			Send("ATC decision 0");
			Loop.Run(3.5f);
			Assert.StartsWith("Cezna 172 cleared to takeoff runway 04L", Dialog()[0]);

			// Switched on again above 100 m, the tower hands over to departure.
			Climb(110f);
			Send("ATC atcOnOff", "ATC atcOnOff");
			Loop.Run(3.5f);
			Assert.Equal(new[] { "Cezna 172 contact New York departure at 127.6", "Acknowledge handoff" }, Dialog());
			Send("ATC decision 1");
			Loop.Run(3.5f);
			Assert.Equal("New York departure, Cezna 172 annouce takeoff", Dialog()[0]);

			Assert.NotNull(Object.FindObjectOfType<ATCManager>().GetComponent<AudioSource>().clip);
			Open("comms");
			Send("PainelComms seatBeltOnOff");
			Assert.Contains(Show(Plane.name), l => l.StartsWith(Plane.GetComponent<TGPlaneSoundControl>().SeatBelt.name + ": playing "));
			Assert.Empty(Loop.Exceptions);
		}
	}
}
