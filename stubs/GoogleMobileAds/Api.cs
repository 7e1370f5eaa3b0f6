// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): every ad loads at once; Show runs it to its end at once and draws nothing.
#pragma warning disable CS0067 // events the scripts attach that the stand-in never raises (no failure, no leaving the app)
using System;

namespace GoogleMobileAds.Api
{
	public enum AdPosition
	{
		Bottom
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdRequest
	{
		AdRequest()
		{
		}

		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
	}

	public class Reward : EventArgs
	{
	}

	public class BannerView
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		/// <summary>Test-side: whether the banner would be on screen (loaded, not hidden, not destroyed).</summary>
		public bool IsShowing { get; private set; }

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			GoogleMobileAds.Common.MobileAdsStandIn.banners.Add(this);
		}

		/// <summary>Loads at once; a loaded banner shows itself.</summary>
		public void LoadAd(AdRequest request)
		{
			IsShowing = true;
			if (OnAdLoaded != null)
			{
				OnAdLoaded(this, EventArgs.Empty);
			}
		}

		public void Hide()
		{
			IsShowing = false;
		}

		public void Destroy()
		{
			IsShowing = false;
			GoogleMobileAds.Common.MobileAdsStandIn.banners.Remove(this);
		}
	}

	/// <summary>An interstitial or a rewarded video: it loads at once; Show opens it, runs it to its end and closes it at once, and it then needs loading again.</summary>
	public abstract class FullScreenAd
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		protected bool loaded;

		protected void Load()
		{
			loaded = true;
			if (OnAdLoaded != null)
			{
				OnAdLoaded(this, EventArgs.Empty);
			}
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			if (!loaded)
			{
				return;
			}
			loaded = false;
			if (OnAdOpening != null)
			{
				OnAdOpening(this, EventArgs.Empty);
			}
			Run();
			if (OnAdClosed != null)
			{
				OnAdClosed(this, EventArgs.Empty);
			}
		}

		/// <summary>What happens between opening and closing.</summary>
		protected virtual void Run()
		{
		}
	}

	public class InterstitialAd : FullScreenAd
	{
		public InterstitialAd(string adUnitId)
		{
		}

		public void LoadAd(AdRequest request)
		{
			Load();
		}

		public void Destroy()
		{
			loaded = false;
		}
	}

	public class RewardBasedVideoAd : FullScreenAd
	{
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;

		internal static RewardBasedVideoAd instance;

		public static RewardBasedVideoAd Instance
		{
			get { return instance ?? (instance = new RewardBasedVideoAd()); }
		}

		RewardBasedVideoAd()
		{
		}

		public void LoadAd(AdRequest request, string adUnitId)
		{
			Load();
		}

		/// <summary>The video plays to its end: started, then rewarded.</summary>
		protected override void Run()
		{
			if (OnAdStarted != null)
			{
				OnAdStarted(this, EventArgs.Empty);
			}
			if (OnAdRewarded != null)
			{
				OnAdRewarded(this, new Reward());
			}
		}
	}
}
