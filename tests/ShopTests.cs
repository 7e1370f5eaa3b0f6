using System;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// The alert's message is the text of the first Text component found under AlertManager.
	/// </summary>
	static string Alert => AlertManager.Instance.GetComponentInChildren<Text> ().text;
	/// <summary>
	/// Reads the saved balance, which is 0 when no coin key was saved.
	/// </summary>
	static int Coins => PlayerPrefs.GetInt (GameManager.COIN, 0);
	/// <summary>
	/// True while any banner made through MobileAdsStandIn is showing.
	/// </summary>
	static bool BannerShowing => MobileAdsStandIn.Banners.Any (b => b.IsShowing);
	/// <summary>
	/// A screen counts as shown while its Canvas is enabled, so Home can be hidden without
	/// deactivating its object.
	/// </summary>
	static bool Shown (Behaviour screen) => screen.GetComponent<Canvas> ().enabled;

	[Fact]
	public void ShopListsItemsAndAnApprovedCoinPackAddsItsValue ()
	{
		GameScene.Start (GameScene.Prefs ((GameManager.COIN, 10)));
		ShopPopup shop = ShopPopup.Instance;
		ShopItem[] items = ResourcesManager.Instance.shopItems;

		HomeManager.Instance.ShowShop ();
		GameScene.Run (0.5f);
		// The popup's first child holds its visible content.
		Assert.True (shop.transform.GetChild (0).gameObject.activeSelf);
		Assert.False (Shown (HomeManager.Instance));
		// One row per shop item, in the same order, so row i is checked against items[i].
		Assert.Equal (items.Length, shop.itemRoot.childCount);
		for (int i = 0; i < items.Length; i++)
		{
			Transform row = shop.itemRoot.GetChild (i);
			Assert.Same (items [i].icon, row.Find ("Icon").GetComponent<Image> ().sprite);
			Assert.Equal (items [i].value.ToString (), row.Find ("Value").GetComponent<Text> ().text);
			Assert.Equal (items [i].cost, row.Find ("Cost").GetComponent<Text> ().text);
		}

		// The approval must come before Buy; without it the purchase fails as in the unpaid case
		// below.
		UnityPurchasing.ApprovePurchase (items [1].id);
		shop.Buy (1);
		// With 10 saved coins, the balance becomes 10 plus item 1's value.
		Assert.Equal (10 + items [1].value, Coins);
		Assert.Equal ("Purchase Complete.", Alert);
		GameScene.Run (0.1f);
		Assert.True (shop.completeFx.activeSelf);
		GameScene.Run (4f);
		Assert.False (shop.completeFx.activeSelf);
		Assert.Equal ((10 + items [1].value).ToString (), HomeManager.Instance.coinText.text);

		shop.Hide ();
		GameScene.Run (0.5f);
		Assert.False (shop.transform.GetChild (0).gameObject.activeSelf);
		Assert.True (Shown (HomeManager.Instance));
		Assert.Empty (Engine.Errors);
	}

	[Theory]
	[InlineData ("unpaid")]
	[InlineData ("unknown")]
	public void PurchaseFailsUnpaidOrForAnIdTheStoreDoesNotSell (string what)
	{
		GameScene.Start (GameScene.Prefs ((GameManager.COIN, 10)));
		// The unknown id is approved, so its failure comes from the store not selling it rather
		// than from a missing approval.
		if (what != "unpaid")
		{
			UnityPurchasing.ApprovePurchase (what);
		}

		// The unpaid case buys the first listed item without any approval.
		Purchaser.Instance.purchase (what == "unpaid" ? ResourcesManager.Instance.shopItems [0].id : what);

		Assert.Equal ("Purchase Failed.", Alert);
		Assert.Equal (10, Coins);
	}

	[Fact]
	public void AReceiptTheStoreDidNotIssueIsRejectedAndPaysNothing ()
	{
		GameScene.Start (GameScene.Prefs ((GameManager.COIN, 10)));
		// Product and PurchaseEventArgs have non-public constructors, so reflection builds a
		// purchase of item 2 that carries a receipt the store never issued.
		const BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;
		var product = (Product)Activator.CreateInstance (typeof (Product), hidden, null,
			new object[] { new ProductDefinition (ResourcesManager.Instance.shopItems [2].id, ProductType.Consumable) }, null);
		typeof (Product).GetProperty ("receipt").SetValue (product, "forged-token");
		var args = (PurchaseEventArgs)Activator.CreateInstance (typeof (PurchaseEventArgs), hidden, null, new object[] { product }, null);

		// The purchase is still reported as Complete, while the alert says it failed and no coins
		// are added.
		Assert.Equal (PurchaseProcessingResult.Complete, Purchaser.Instance.ProcessPurchase (args));
		Assert.Equal ("Purchase Failed.", Alert);
		Assert.Equal (10, Coins);
	}

	[Fact]
	public void AnApprovedAdsItemRemovesAdsAndHidesTheBanner ()
	{
		GameScene.Start ();
		// The ads-removing item is the first whose id contains "ads".
		string id = ResourcesManager.Instance.shopItems.First (i => i.id.Contains ("ads")).id;
		Assert.True (BannerShowing);

		UnityPurchasing.ApprovePurchase (id);
		Purchaser.Instance.purchase (id);
		Assert.Equal (1, PlayerPrefs.GetInt (GameManager.ADSREMOVED, 0));
		Assert.False (BannerShowing);
		Assert.Equal ("Purchase Complete.", Alert);
	}

	[Theory]
	[InlineData (RuntimePlatform.Android, 0)]
	[InlineData (RuntimePlatform.OSXPlayer, 1)]
	public void RestorePurchasesAsksTheStoreOnApplePlatformsOnly (RuntimePlatform platform, int asked)
	{
		GameScene.Start ();
		// Passing Store as both controller and extension provider makes GetExtension hand back the
		// same object as IAppleExtensions, which counts restores.
		var store = new Store ();
		Purchaser.Instance.OnInitialized (store, store);
		// The platform is set after initialisation, so only RestorePurchases sees it.
		Engine.Platform = platform;

		Purchaser.Instance.RestorePurchases ();
		Assert.Equal (asked, store.Restores);
	}

	[Fact]
	public void FreeCoinPlaysARewardedAdAndPaysFiveWithTheCoinEffect ()
	{
		GameScene.Start (GameScene.Prefs ((GameManager.COIN, 3)));
		HomeManager home = HomeManager.Instance;

		home.FreeCoin ();
		Assert.Equal (new[] { "rewardedVideo" }, Advertisement.ShownPlacements);
		// 3 saved coins plus the reward of 5 gives 8.
		Assert.Equal (8, Coins);
		GameScene.Run (0.1f);
		Assert.True (home.coinFx.activeSelf);
		GameScene.Run (4f);
		Assert.False (home.coinFx.activeSelf);
		Assert.Equal ("8", home.coinText.text);
		Assert.Empty (Engine.Errors);
	}

	[Theory]
	[InlineData (0)]
	[InlineData (1)]
	public void BannerAndOfflineInterstitialFollowAdsRemovedAndTheAdTimer (int removed)
	{
		GameScene.Start (GameScene.Prefs ((GameManager.ADSREMOVED, removed)));
		HomeManager home = HomeManager.Instance;
		// A banner shows only when ADSREMOVED is 0.
		Assert.Equal (removed == 0, BannerShowing);

		home.PlayComputer ();
		GameScene.Run (0.5f);
		// The first offline game right after launch shows no interstitial.
		Assert.Empty (Advertisement.ShownPlacements);
		Assert.True (Shown (GameManager.Instance));
		Immortal.Instance.HideBanner ();
		GameManager.Instance.Quit ();
		// Quitting the game shows the banner again unless ads were removed.
		Assert.Equal (removed == 0, BannerShowing);

		// Waiting showComputerAdsBy seconds lets the ad timer run out, so the next offline game
		// shows one interstitial unless ads were removed, and it still opens.
		GameScene.Run (ResourcesManager.Instance.showComputerAdsBy);
		home.PlayComputer ();
		Assert.Equal (removed == 0 ? 1 : 0, Advertisement.ShownPlacements.Count);
		Assert.True (Shown (GameManager.Instance));
		Assert.False (Shown (home));
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void ImmortalHidesTheBannerShowsAdsAndTheRewardBasedVideoPaysFive ()
	{
		GameScene.Start (GameScene.Prefs ((GameManager.COIN, 3)));
		Immortal ads = Immortal.Instance;

		ads.HideBanner ();
		Assert.False (BannerShowing);
		// The private interstitial field is read through reflection.
		var interstitial = (InterstitialAd)typeof (Immortal).GetField ("interstitial", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (ads);
		Assert.True (interstitial.IsLoaded ());
		ads.ShowInterstitial ();
		Assert.False (interstitial.IsLoaded ());   // shown: it needs loading again
		ads.ShowRewardBasedVideo ();
		// 3 plus 5 again.
		Assert.Equal (8, Coins);
		Assert.Empty (Engine.Errors);
	}

	/// <summary>A store that only counts the Apple restores asked of it.</summary>
	class Store : IStoreController, IExtensionProvider, IAppleExtensions
	{
		/// <summary>
		/// Counts the RestoreTransactions calls.
		/// </summary>
		public int Restores;
		public ProductCollection products => null;
		public void InitiatePurchase (Product product) { }
		/// <summary>
		/// Returns this object for whichever extension is asked, which only works for the
		/// interfaces Store implements.
		/// </summary>
		public T GetExtension<T> () where T : IStoreExtension => (T)(object)this;
		/// <summary>
		/// Reports success to the callback at once.
		/// </summary>
		public void RestoreTransactions (Action<bool> callback) { Restores++; callback (true); }
	}
}
