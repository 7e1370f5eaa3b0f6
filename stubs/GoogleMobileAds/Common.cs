// Stand-in for GoogleMobileAds.Common (the SDK's client layer); here it holds the ads stand-in's test hooks.
using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
	public static class MobileAdsStandIn
	{
		internal static readonly List<BannerView> banners = new List<BannerView>();

		/// <summary>Test-side: the banners made and not destroyed, in order.</summary>
		public static IReadOnlyList<BannerView> Banners
		{
			get { return banners; }
		}

		/// <summary>Test hook: forgets the banners and the reward video singleton (and its handlers).</summary>
		public static void Reset()
		{
			banners.Clear();
			RewardBasedVideoAd.instance = null;
		}
	}
}
