// Stand-in for the Heyzap ads plug-in: it records start-up, banner and fetch state but tells no listener an ad is available, so the game shows none; Show after Fetch only reports "show" then "hide".
using System;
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

	// One full-screen ad kind: available after Fetch (not reported yet), used up by Show.
	class HZAdSlot
	{
		public Action<string, string> listener;
		public bool available;

		public void Fetch()
		{
			available = true;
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
			Notify("hide");
		}

		void Notify(string state)
		{
			if (listener != null) listener(state, "default");
		}
	}

	public class HZInterstitialAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);
		static HZAdSlot slot = new HZAdSlot();
		public static void Fetch() { slot.Fetch(); }
		public static void Show() { slot.Show(); }
		public static void SetDisplayListener(AdDisplayListener listener) { slot.listener = listener == null ? null : new Action<string, string>(listener); }
	}

	public class HZVideoAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);
		static HZAdSlot slot = new HZAdSlot();
		public static void Fetch() { slot.Fetch(); }
		public static void Show() { slot.Show(); }
		public static void SetDisplayListener(AdDisplayListener listener) { slot.listener = listener == null ? null : new Action<string, string>(listener); }
	}

	public class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);
		static HZAdSlot slot = new HZAdSlot();
		public static void Fetch() { slot.Fetch(); }
		public static void Show() { slot.Show(); }
		public static void SetDisplayListener(AdDisplayListener listener) { slot.listener = listener == null ? null : new Action<string, string>(listener); }
	}

	public class HZBannerShowOptions
	{
		public string Position;
	}

	// The banner is never drawn: it has no dimensions and reports nothing to its listener.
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
			return false;
		}
	}
}
