// The instrument prefabs of AircraftCreator/CommonItens (BOEING_*, CSA_*, LEARJET_*): a UI rect with its PainelCockpit
// script and the needles, tapes and labels the script moves. install lays them on the cockpit panels and the HUD shows three.
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;

namespace Player.Prefabs
{
	/// <summary>
	/// Builds cockpit instruments from code: each one is a UI rect carrying a PainelCockpit script,
	/// with its moving parts made as child rects, images and texts and wired into the script's
	/// fields.
	/// </summary>
	static class Instruments
	{
		/// <summary>
		/// Returns the root GameObject of the instrument named by name, or null for a name the
		/// switch does not know; each call builds a new object.
		/// </summary>
		public static GameObject Prefab(string name)
		{
			using (Loop.Assets())
			{
				// The root is 300x300 and has no parent. Every part below is parented to it
				// through t.
				var rect = Parts.UI(name, null, 300f, 300f);
				var t = rect.transform;
				// Both helpers capture t, so each needle, tape or label becomes a direct child of
				// the root: r makes 200x200 rects, and text makes 200x40 texts through Parts.Txt.
				System.Func<string, RectTransform> r = n => Parts.UI(n, t, 200f, 200f);
				System.Func<string, Text> text = n => Parts.Txt(n, t);
				switch (name)
				{
					case "BOEING_ALT_SPEED":
					{
						var p = rect.gameObject.AddComponent<BOEINGAltSpeed>();
						p.speedRect = r("SpeedTape"); p.altimeterRect = r("AltitudeTape");
						// Parts.Many calls the maker with 0 to 4, so the labels are named Speed0
						// to Speed4 and Altitude0 to Altitude4, in that array order.
						p.labelSpeed = Parts.Many(5, i => text("Speed" + i)); p.labelAltitude = Parts.Many(5, i => text("Altitude" + i));
						p.altimeter = text("Altimeter"); p.speed = text("Speed"); p.compass = r("Compass"); p.imageInclinometer = r("Inclinometer");
						break;
					}
					case "LEARJET_ALT_SPEED":
					{
						// Built the same way as BOEING_ALT_SPEED, with the same parts, plus a
						// Heading text in compLabel.
						var p = rect.gameObject.AddComponent<LEARJETAltSpeed>();
						p.speedRect = r("SpeedTape"); p.altimeterRect = r("AltitudeTape");
						p.labelSpeed = Parts.Many(5, i => text("Speed" + i)); p.labelAltitude = Parts.Many(5, i => text("Altitude" + i));
						p.altimeter = text("Altimeter"); p.speed = text("Speed"); p.compass = r("Compass"); p.imageInclinometer = r("Inclinometer");
						p.compLabel = text("Heading");
						break;
					}
					case "BOEING_COMPASS":
					{
						var p = rect.gameObject.AddComponent<BOEINGCompass>();
						p.compass = r("Compass"); p.direction = text("Direction");
						break;
					}
					case "BOEING_ENGINE":
					{
						var p = rect.gameObject.AddComponent<BOEINGEngine>();
						p.trottle = r("Throttle"); p.pressionEPR = r("EPR"); p.pressionN1 = r("N1"); p.pressionEGT = r("EGT");
						p.imageEPR = Parts.Img("ImageEPR", t); p.imageN1 = Parts.Img("ImageN1", t); p.imageEGT = Parts.Img("ImageEGT", t);
						p.gearBlocker = r("GearBlocker"); p.gearStatus = text("GearStatus");
						// The label arrays hold two texts each, for example LabelEPR0 and
						// LabelEPR1.
						p.labelEPG = Parts.Many(2, i => text("LabelEPR" + i)); p.labelN1 = Parts.Many(2, i => text("LabelN1" + i)); p.labelEGT = Parts.Many(2, i => text("LabelEGT" + i));
						p.flap = r("Flap"); p.flapNumber = text("FlapNumber");
						break;
					}
					case "BOEING_RADIO":
					{
						var p = rect.gameObject.AddComponent<BOEINGRadio>();
						p.img0 = Parts.Img("Radio0", t); p.img1 = Parts.Img("Radio1", t);
						break;
					}
					case "CSA_ALTIMETER":
					{
						var p = rect.gameObject.AddComponent<CSAAltimeter>();
						p.imgNeedleUnit = r("NeedleUnit"); p.imgNeedleHundreds = r("NeedleHundreds");
						break;
					}
					case "CSA_COMPASS": rect.gameObject.AddComponent<CSACompass>().compass = r("Compass"); break;
					case "CSA_COMPASS_MINI":
					{
						var p = rect.gameObject.AddComponent<CSACompassMini>();
						p.compass0 = r("Compass0"); p.compass1 = r("Compass1"); p.compass2 = r("Compass2");
						break;
					}
					case "CSA_VERTICAL": rect.gameObject.AddComponent<CSAVertical>().imgNeedle = r("Needle"); break;
					case "CSA_INC": rect.gameObject.AddComponent<CSAInclinometer>().imageBackground = r("Background"); break;
					case "CSA_ROLL":
					{
						var p = rect.gameObject.AddComponent<CSARoll>();
						// Only CSA_ROLL sets numbers here, 30 for maxRollZ and 40 for maxBallX.
						// The other cases set only parts.
						p.needle = r("Needle"); p.ball = r("Ball"); p.maxRollZ = 30f; p.maxBallX = 40f;
						break;
					}
					case "CSA_SPEED": rect.gameObject.AddComponent<CSASpeed>().imgNeedle = r("Needle"); break;
					case "LEARJET_GPS_ENGINE":
					{
						var p = rect.gameObject.AddComponent<LEARJETEngine>();
						// Unlike BOEING_ENGINE, the throttle and EPR parts are two-element arrays
						// (Throttle0, Throttle1, EPR0, EPR1), while the three labels are single
						// texts.
						p.trottle = Parts.Many(2, i => r("Throttle" + i)); p.pressionEPR = Parts.Many(2, i => r("EPR" + i));
						p.labelEPG = text("LabelEPR"); p.labelN1 = text("LabelN1"); p.labelEGT = text("LabelEGT");
						p.compass = r("Compass"); p.compassLabel = text("Heading");
						break;
					}
					// Adds the base script with no parts wired.
					case "BOEING_DIGITAL": rect.gameObject.AddComponent<PainelCockpit>(); break;
					default:
						// The rect was already made inside the Loop.Assets scope, so an unknown
						// name destroys it at once rather than leaving a bare object behind.
						Object.DestroyImmediate(rect.gameObject);
						return null;
				}
				return rect.gameObject;
			}
		}
	}
}
