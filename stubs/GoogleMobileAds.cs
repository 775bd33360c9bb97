// Stand-in for the Google Mobile Ads plugin: no ad network is reached. A load answers on the next frame of
// the engine's clock, and fails with "No fill" when the environment variable ADS_NO_FILL is 1.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class Reward : EventArgs
	{
		public string Type;
		public double Amount;
	}

	public class AdSize
	{
		public AdSize(int width, int height) { }
	}

	public enum AdPosition { Bottom }

	// What the three kinds of ad share: a load that answers later, and a loaded ad that is shown once.
	public class Ad
	{
		readonly string kind;
		internal string adUnitId;
		bool loaded;
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		internal Ad(string kind, string adUnitId)
		{
			this.kind = kind;
			this.adUnitId = adUnitId;
		}

		public bool IsLoaded() => loaded;

		internal void Load()
		{
			Engine.Print($"{kind} load requested ({adUnitId})");
			Engine.After(0, () =>
			{
				loaded = Environment.GetEnvironmentVariable("ADS_NO_FILL") != "1";
				Engine.Print(kind + (loaded ? " loaded" : " failed to load: No fill"));
				if (loaded)
					OnAdLoaded?.Invoke(this, EventArgs.Empty);
				else
					OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
			});
		}

		internal bool Play()
		{
			if (!loaded)
				return false;
			loaded = false;
			Engine.Print(kind + " shown");
			return true;
		}
	}

	public class InterstitialAd : Ad
	{
		public InterstitialAd(string adUnitId) : base("InterstitialAd", adUnitId) { }

		public void LoadAd(AdRequest request) => Load();

		public void Show() => Play();
	}

	public class RewardBasedVideoAd : Ad
	{
		public static RewardBasedVideoAd Instance { get; internal set; } = new RewardBasedVideoAd();
		public event EventHandler<Reward> OnAdRewarded;

		internal RewardBasedVideoAd() : base("RewardBasedVideoAd", null) { }

		public void LoadAd(AdRequest request, string adUnitId)
		{
			this.adUnitId = adUnitId;
			Load();
		}

		// The stand-in's video is watched to its end at once.
		public void Show()
		{
			if (Play())
				OnAdRewarded?.Invoke(this, new Reward { Type = "energy", Amount = 1 });
		}
	}

	public class NativeExpressAdView : Ad
	{
		public NativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position) : base("NativeExpressAdView", adUnitId) { }

		public void LoadAd(AdRequest request) => Load();

		public void Show() => Engine.Print("NativeExpressAdView shown");

		public void Hide() => Engine.Print("NativeExpressAdView hidden");
	}
}
