/*
 * Launches once with 42 coins, music off, sound on and avatar 1 saved, then checks that Home and
 * the game screen reflect these settings. It also checks that Photon, ads, Facebook and the store
 * have started with the shop's products.
 */
using System.Linq;
using System.Reflection;
using Facebook.Unity;
using GoogleMobileAds.Common;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartShowsHomeWithGuestNameSavedCoinsAndSettingsAndStartsAdsFacebookAndStore ()
	{
		GameScene.Start (GameScene.Prefs ((GameManager.COIN, 42), ("MusicOn", 0), ("SoundOn", 1), (GameManager.AVATAR, 1)));
		HomeManager home = HomeManager.Instance;

		Assert.StartsWith ("Guest-", home.playernameText.text);
		Assert.Equal ("42", home.coinText.text);
		// The name starts with "Guest-".
		Assert.True (PhotonNetwork.connected);
		Assert.Same (ResourcesManager.Instance.defaultAvatars [1].icon, home.avatarImage.sprite);
		Assert.True (home.musicOffButton.activeSelf && !home.musicOnButton.activeSelf);
		Assert.True (home.soundOnButton.activeSelf && !home.soundOffButton.activeSelf);
		Assert.True (GameManager.Instance.musicOffButton.activeSelf && !GameManager.Instance.musicOnButton.activeSelf);
		Assert.True (GameObject.FindGameObjectWithTag ("Music").GetComponent<AudioSource> ().mute);
		Assert.False (GameObject.FindGameObjectWithTag ("Sound").GetComponent<AudioSource> ().mute);

		Assert.True (Advertisement.isInitialized);
		Assert.True (FB.IsInitialized);
		Assert.Single (MobileAdsStandIn.Banners, b => b.IsShowing);
		// The static, non-public m_StoreController is read through reflection; its products must
		// list the shop items' ids in order.
		var store = (IStoreController)typeof (Purchaser).GetField ("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).GetValue (null);
		Assert.Equal (ResourcesManager.Instance.shopItems.Select (i => i.id), store.products.all.Select (p => p.definition.id));
		Assert.Empty (Engine.Errors);
	}
}
