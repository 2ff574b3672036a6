// Stand-in for the Heyzap ads plug-in: after Start, Fetch makes an ad available and tells "available"; Show tells "show", then on a later frame the ad's end ("hide"; a rewarded ad first "incentivized_result_complete"). Nothing is drawn; each ad shown and hidden is logged with its kind.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public static bool Started { get; private set; }

		public static void Start(string publisherId, int options) { Started = true; }
		public static void HideDebugLogs() { }
		public static void HideThirdPartyDebugLogs() { }
	}

	// Runs the ads' ends on a later frame; kept across scenes.
	class HZAdRunner : MonoBehaviour
	{
		readonly List<Action> pending = new List<Action>();

		public static void Later(Action end)
		{
			var runner = FindObjectOfType<HZAdRunner>();
			if (runner == null)
			{
				runner = new GameObject("HeyzapAds").AddComponent<HZAdRunner>();
				DontDestroyOnLoad(runner.gameObject);
			}
			runner.pending.Add(end);
		}

		void Update()
		{
			var ends = pending.ToArray();
			pending.Clear();
			foreach (var end in ends) end();
		}
	}

	// One full-screen ad kind: available after Fetch, used up by Show.
	class HZAdSlot
	{
		public Action<string, string> listener;
		public bool available;
		readonly string kind;
		readonly string[] ends;

		public HZAdSlot(string kind, params string[] ends) { this.kind = kind; this.ends = ends; }

		public void Fetch()
		{
			if (!HeyzapAds.Started)
			{
				Notify("fetch_failed");
				return;
			}
			available = true;
			Notify("available");
		}

		public void Show()
		{
			if (!available)
			{
				Notify("failed");
				return;
			}
			available = false;
			Debug.Log("Heyzap: " + kind + " ad shown");
			Notify("show");
			HZAdRunner.Later(() =>
			{
				Debug.Log("Heyzap: " + kind + " ad hidden");
				foreach (var end in ends) Notify(end);
			});
		}

		void Notify(string state)
		{
			if (listener != null) listener(state, "default");
		}
	}

	public class HZInterstitialAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);
		static HZAdSlot slot = new HZAdSlot("interstitial", "hide");
		public static void Fetch() { slot.Fetch(); }
		public static void Show() { slot.Show(); }
		public static void SetDisplayListener(AdDisplayListener listener) { slot.listener = listener == null ? null : new Action<string, string>(listener); }
	}

	public class HZVideoAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);
		static HZAdSlot slot = new HZAdSlot("video", "hide");
		public static void Fetch() { slot.Fetch(); }
		public static void Show() { slot.Show(); }
		public static void SetDisplayListener(AdDisplayListener listener) { slot.listener = listener == null ? null : new Action<string, string>(listener); }
	}

	public class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);
		static HZAdSlot slot = new HZAdSlot("rewarded", "incentivized_result_complete", "hide");
		public static void Fetch() { slot.Fetch(); }
		public static void Show() { slot.Show(); }
		public static void SetDisplayListener(AdDisplayListener listener) { slot.listener = listener == null ? null : new Action<string, string>(listener); }
	}

	public class HZBannerShowOptions
	{
		public string Position;
	}

	// The banner is not drawn: it keeps whether it is shown and has a phone banner's size.
	public class HZBannerAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);
		public static bool Showing { get; private set; }

		public static void ShowWithOptions(HZBannerShowOptions options) { Shown(true); }
		public static void Hide() { Shown(false); }
		public static void Destroy() { Shown(false); }

		static void Shown(bool showing)
		{
			if (showing != Showing) Debug.Log("Heyzap: banner ad " + (showing ? "shown" : "hidden"));
			Showing = showing;
		}
		public static void SetDisplayListener(AdDisplayListener listener) { }

		public static bool GetCurrentBannerDimensions(ref Rect banner)
		{
			if (!Showing) return false;
			banner = new Rect(0, 0, 320, 50);
			return true;
		}
	}
}
