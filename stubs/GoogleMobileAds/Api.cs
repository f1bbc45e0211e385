// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): an interstitial and the rewarded video
// singleton. Loading always fills; showing prints `[ad] ...` and raises the ad's events at once.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class Reward : EventArgs
	{
	}

	static class AdEvents
	{
		// Each event comes from the device on its own, so a handler's exception is logged and the next event still
		// comes. Handlers of destroyed behaviours are skipped (a test's engine reset leaves them on the singleton).
		public static void Raise<T>(EventHandler<T> handler, object sender, T args)
		{
			if (handler == null) return;
			foreach (EventHandler<T> h in handler.GetInvocationList())
			{
				if (h.Target is UnityEngine.Object o && !o) continue;
				try { h(sender, args); }
				catch (Exception e) { Engine.LogException(e); }
			}
		}
	}

	public class InterstitialAd
	{
		bool loaded;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			AdEvents.Raise(OnAdLoaded, this, EventArgs.Empty);
		}

		public bool IsLoaded() { return loaded; }

		// An interstitial shows once; a new one must be loaded.
		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Engine.Print("[ad] interstitial");
			AdEvents.Raise(OnAdClosed, this, EventArgs.Empty);
		}

		public void Destroy()
		{
			loaded = false;
			OnAdLoaded = null;
			OnAdFailedToLoad = null;
			OnAdClosed = null;
		}
	}

	public class RewardBasedVideoAd
	{
#pragma warning disable CS0067 // loads never fail and the player never leaves the app here
		static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();
		public static RewardBasedVideoAd Instance { get { return instance; } }
		bool loaded;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

		RewardBasedVideoAd() { }

		public void LoadAd(AdRequest request, string adUnitId)
		{
			loaded = true;
			AdEvents.Raise(OnAdLoaded, this, EventArgs.Empty);
		}

		public bool IsLoaded() { return loaded; }

		// The player watches the video to the end, so the reward is always earned.
		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Engine.Print("[ad] reward video");
			AdEvents.Raise(OnAdOpening, this, EventArgs.Empty);
			AdEvents.Raise(OnAdStarted, this, EventArgs.Empty);
			AdEvents.Raise(OnAdRewarded, this, new Reward());
			AdEvents.Raise(OnAdClosed, this, EventArgs.Empty);
		}
	}
}
