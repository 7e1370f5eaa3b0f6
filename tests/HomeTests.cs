/*
 * Checks the home screen and its popups end to end. Each test launches the game afresh through
 * GameScene.Start and calls the screens' public methods as a button would. It then advances game
 * time with GameScene.Run so that coroutines and fades can finish, and asserts on widget state,
 * saved PlayerPrefs and what Engine recorded: errors, device calls and opened URLs. The helpers
 * treat a popup as open when its first child is active, treat home as shown when its Canvas is
 * enabled, and reach a sound channel through the AudioSource on the active object with a given
 * tag.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HomeTests
{
	/// <summary>
	/// GetChild(0) throws a UnityException when the popup has no children, so this helper only
	/// suits popups built with a child panel.
	/// </summary>
	static bool Open (Component popup) => popup.transform.GetChild (0).gameObject.activeSelf;
	static bool HomeShown () => HomeManager.Instance.GetComponent<Canvas> ().enabled;
	/// <summary>
	/// FindGameObjectWithTag gives null when no active object has the tag, so a missing channel
	/// shows up as a NullReferenceException here.
	/// </summary>
	static AudioSource Source (string tag) => GameObject.FindGameObjectWithTag (tag).GetComponent<AudioSource> ();
	// The part of a PNG the loader reads: the signature, then the IHDR chunk's length, type, width and height.
	static void Png (string dir, int width, int height)
	{
		// The two size fields start at zero; the next two lines write them big-endian at offsets
		// 16 and 20, so Png(dir, 7, 5) gives a header whose width field is 7 and height field is
		// 5.
		byte[] png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 0, 0, 0, 0, 0 };
		BinaryPrimitives.WriteInt32BigEndian (png.AsSpan (16), width);
		BinaryPrimitives.WriteInt32BigEndian (png.AsSpan (20), height);
		File.WriteAllBytes (Path.Combine (dir, "player_avatar.png"), png);
	}

	[Fact]
	public void SoundAndMusicSwitchAreSavedAndRestoredByServerReadyAndHomeShow ()
	{
		GameScene.Start ();
		HomeManager home = HomeManager.Instance;
		GameManager game = GameManager.Instance;

		// Each call saves 0; the GetInt defaults of 1 make the asserts fail if nothing was
		// written.
		home.SoundOff ();
		home.MusicOff ();
		Assert.Equal (0, PlayerPrefs.GetInt ("SoundOn", 1));
		Assert.Equal (0, PlayerPrefs.GetInt ("MusicOn", 1));
		Assert.All (new[] { "Music", "Sound", "CloseSound", "CoinSound" }, tag => Assert.True (Source (tag).mute));
		Assert.True (home.soundOffButton.activeSelf && !home.soundOnButton.activeSelf);
		Assert.True (home.musicOffButton.activeSelf && !home.musicOnButton.activeSelf);

		// Starting a game must carry the saved switches into the game screen's own pair of
		// buttons.
		home.PlayComputer2 ();
		GameScene.Run (0.5f);
		Assert.True (game.soundOffButton.activeSelf && !game.soundOnButton.activeSelf);
		Assert.True (game.musicOffButton.activeSelf && !game.musicOnButton.activeSelf);

		game.SoundOn ();
		// The default is 0 this time, so the assert only passes if SoundOn really saved 1.
		Assert.Equal (1, PlayerPrefs.GetInt ("SoundOn", 0));
		Assert.False (Source ("Sound").mute);
		Assert.True (game.soundOnButton.activeSelf && !game.soundOffButton.activeSelf);

		game.Quit ();
		// Sound and music are separate switches: after Quit, home shows sound on while music stays
		// off, so the effects are unmuted and Music stays muted.
		Assert.True (home.soundOnButton.activeSelf && !home.soundOffButton.activeSelf);
		Assert.True (home.musicOffButton.activeSelf && !home.musicOnButton.activeSelf);
		Assert.False (Source ("CloseSound").mute || Source ("CoinSound").mute);
		Assert.True (Source ("Music").mute);
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void HelpOpensAndHideOrBackClosesItRunningOnlyItsOwnCallback ()
	{
		GameScene.Start ();
		HelpPopup help = HelpPopup.Instance;
		int called = 0;

		// The callback counts closings; Escape must close help and run it exactly once.
		help.Show (() => called++);
		GameScene.Run (0.5f);
		Assert.True (Open (help));
		Engine.PressKey (KeyCode.Escape);
		GameScene.Run (0.5f);
		Assert.False (Open (help));
		Assert.Equal (1, called);

		HomeManager.Instance.Help ();
		GameScene.Run (0.5f);
		Assert.True (Open (help));
		// Help opened from home has its own callback, so closing it leaves the count at 1 and the
		// first callback is not run again.
		help.Hide ();
		GameScene.Run (0.5f);
		Assert.False (Open (help));
		Assert.Equal (1, called);
		Assert.Empty (Engine.Errors);

		// From home, help takes the screen and back only closes it; back on home moves the app back
		Engine.DeviceCalls.Clear ();
		HomeManager.Instance.Help ();
		GameScene.Run (0.5f);
		Assert.False (HomeShown ());
		Engine.PressKey (KeyCode.Escape);
		GameScene.Run (0.5f);
		Assert.False (Open (help));
		Assert.True (HomeShown ());
		// The first Escape was taken by help, so nothing reached the device; the second Escape,
		// with home showing, records one moveTaskToBack.
		Assert.Empty (Engine.DeviceCalls);
		Engine.PressKey (KeyCode.Escape);
		GameScene.Run (0.1f);
		Assert.Equal (new[] { "moveTaskToBack" }, Engine.DeviceCalls);
	}

	[Fact]
	public void ProfileShowsAvatarAndNameInsteadOfHomeAndHideGoesBack ()
	{
		// The name and avatar index are saved before the scene loads, so the profile must read
		// them on start.
		GameScene.Start (GameScene.Prefs ((GameManager.PLAYERNAME, "Ann"), (GameManager.AVATAR, 2)));
		ProfileManager profile = ProfileManager.Instance;

		HomeManager.Instance.ShowProfile ();
		GameScene.Run (0.5f);
		Assert.True (Open (profile));
		Assert.False (HomeShown ());
		// Avatar index 2 selects the icon of defaultAvatars[2] itself, not a copy.
		Assert.Same (ResourcesManager.Instance.defaultAvatars [2].icon, profile.avatarImage.sprite);
		Assert.Equal ("Ann", profile.playernameText.text);

		profile.Hide ();
		GameScene.Run (0.5f);
		Assert.False (Open (profile));
		Assert.True (HomeShown ());
	}

	[Fact]
	public void AvatarBelowZeroLoadsPlayerAvatarPngAndDebugFBAvatarReloadsIt ()
	{
		// One prepare step saves avatar -1 and writes a 7 by 5 header into the same folder before
		// launch.
		GameScene.Start (dir =>
		{
			GameScene.Prefs ((GameManager.AVATAR, -1)) (dir);
			Png (dir, 7, 5);
		});
		Image home = HomeManager.Instance.avatarImage;
		// The texture size comes from the header fields, which proves that the file was loaded.
		Assert.Equal (7, home.sprite.texture.width);
		Assert.Equal (5, home.sprite.texture.height);
		Assert.Same (home.sprite, ProfileManager.Instance.avatarImage.sprite);

		// This overwrites the file in the live data folder with 9 by 3; after DebugFBAvatar, home,
		// profile and GetCurrentAvatar must all share the new sprite.
		Png (GameScene.DataDir, 9, 3);
		GameManager.Instance.DebugFBAvatar ();
		GameScene.Run (0.1f);
		Assert.Equal (9, home.sprite.texture.width);
		Assert.Same (home.sprite, ProfileManager.Instance.avatarImage.sprite);
		Assert.Same (home.sprite, ResourcesManager.Instance.GetCurrentAvatar ());
		Assert.Empty (Engine.Errors);
	}

	/// <summary>
	/// With rateBy set to 2 and not yet rated, the offer comes after game 2 and is dismissed, comes
	/// again after game 4 and is accepted, and saves Rated, so game 6 brings none; with Rated
	/// already 1, no game brings an offer.
	/// </summary>
	[Theory]
	[InlineData (0, new[] { 2, 4 })]
	[InlineData (1, new int[0])]
	public void RateIsOfferedAfterEveryRateByThGameWhileNotRated (int rated, int[] offered)
	{
		GameScene.Start (GameScene.Prefs (("Rated", rated)));
		// This is set after Start, so it counts from the first game.
		ResourcesManager.Instance.rateBy = 2;
		RatePopup rate = RatePopup.Instance;
		var offeredAt = new List<int> ();

		for (int game = 1; game <= 6; game++)
		{
			HomeManager.Instance.PlayComputer2 ();
			GameScene.Run (0.2f);
			GameManager.Instance.Quit ();
			GameScene.Run (0.5f);
			if (Open (rate))
			{
				offeredAt.Add (game);
				Assert.False (HomeShown ());
				// Hide leaves the game unrated, so the offer returns two games later; Rate saves
				// Rated as 1 and opens the store URL once.
				if (offeredAt.Count == 1)
					rate.Hide ();
				else
					rate.Rate ();
				GameScene.Run (0.5f);
				Assert.False (Open (rate));
			}
			Assert.True (HomeShown ());
		}

		Assert.Equal (offered, offeredAt);
		Assert.Equal (1, PlayerPrefs.GetInt ("Rated", 0));
		Assert.Equal (rated == 0 ? new[] { "market://details?id=" + Application.identifier } : new string[0], Engine.OpenedUrls);
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void AlertShowsTextThenFadesAway ()
	{
		GameScene.Start ();
		AlertManager alert = AlertManager.Instance;
		Text text = alert.GetComponentInChildren<Text> ();

		// Half a second in, the text shows fully opaque at height 0; four seconds later it has
		// faded below 0.05 alpha and moved above 1500.
		alert.Show ("Hello", 1f);
		GameScene.Run (0.5f);
		Assert.Equal ("Hello", text.text);
		Assert.Equal (1f, text.color.a);
		Assert.Equal (0f, alert.transform.localPosition.y);

		GameScene.Run (4f);
		Assert.True (text.color.a < 0.05f);
		Assert.True (alert.transform.localPosition.y > 1500f);
	}
}
