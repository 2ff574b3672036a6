// Stand-in for the Heyzap ads plug-in: after Start, Fetch makes an ad available and tells "available"; Show tells "show", then on a later frame the ad's end ("hide"; a rewarded ad first "incentivized_result_complete"). Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public static string PublisherId { get; private set; }
		public static bool Started { get; private set; }
		public static bool DebugLogsHidden { get; private set; }
		public static bool ThirdPartyDebugLogsHidden { get; private set; }

		public static void Start(string publisherId, int options)
		{
			PublisherId = publisherId;
			Started = true;
		}

		public static void HideDebugLogs() { DebugLogsHidden = true; }
		public static void HideThirdPartyDebugLogs() { ThirdPartyDebugLogsHidden = true; }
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
		readonly string[] ends;

		public HZAdSlot(params string[] ends) { this.ends = ends; }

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
			Notify("show");
			HZAdRunner.Later(() => { foreach (var end in ends) Notify(end); });
		}

		void Notify(string state)
		{
			if (listener != null) listener(state, "default");
		}
	}

	public class HZInterstitialAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);
		static HZAdSlot slot = new HZAdSlot("hide");
		public static void Fetch() { slot.Fetch(); }
		public static void Show() { slot.Show(); }
		public static void SetDisplayListener(AdDisplayListener listener) { slot.listener = listener == null ? null : new Action<string, string>(listener); }
	}

	public class HZVideoAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);
		static HZAdSlot slot = new HZAdSlot("hide");
		public static void Fetch() { slot.Fetch(); }
		public static void Show() { slot.Show(); }
		public static void SetDisplayListener(AdDisplayListener listener) { slot.listener = listener == null ? null : new Action<string, string>(listener); }
	}

	public class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);
		static HZAdSlot slot = new HZAdSlot("incentivized_result_complete", "hide");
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
		public static string Position { get; private set; }

		public static void ShowWithOptions(HZBannerShowOptions options)
		{
			Showing = true;
			Position = options.Position;
		}

		public static void Hide() { Showing = false; }
		public static void Destroy() { Showing = false; }
		public static void SetDisplayListener(AdDisplayListener listener) { }

		public static bool GetCurrentBannerDimensions(ref Rect banner)
		{
			if (!Showing) return false;
			banner = new Rect(0, 0, 320, 50);
			return true;
		}
	}
}
