using System;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Starts the game as the example does: a fresh app launch (the process's statics as a new start
/// leaves them), MainScene, and frames in game time.
/// </summary>
public static class GameScene
{
	public static string DataDir { get; private set; }

	/// <summary>A new launch; prepare runs on the data folder before the scene loads (saved prefs, files).</summary>
	public static void Start (Action<string> prepare = null)
	{
		DataDir = Path.Combine (Path.GetTempPath (), "uno-tests", Guid.NewGuid ().ToString ("N"));
		Directory.CreateDirectory (DataDir);
		if (prepare != null)
		{
			prepare (DataDir);
		}

		PhotonTestServer.Reset ();
		UnityEngine.Purchasing.UnityPurchasing.ResetStandIn ();
		UnityEngine.Advertisements.Advertisement.ResetStandIn ();
		GoogleMobileAds.Common.MobileAdsStandIn.Reset ();
		Facebook.Unity.FB.ResetStandIn ();
		ClearStatic (typeof (Purchaser), "m_StoreController");
		ClearStatic (typeof (Purchaser), "m_StoreExtensionProvider");
		ClearStatic (typeof (Purchaser), "instance");
		ClearStatic (typeof (Immortal), "instance");
		GameManager.gameMode = GameManager.GAMEMODE.OFFLINE;
		GameManager.numberPlayer = 4;
		GameManager.isFriendRoom = GameManager.isFakeName = GameManager.isAdmin = false;

		Engine.Reset (DataDir);
		Engine.LogToStderr = false;
		new GameObject ("MainScene").AddComponent<MainScene> ();
		Engine.Run (1f);
	}

	/// <summary>Saved prefs for the next Start: writes them through PlayerPrefs into the folder.</summary>
	public static Action<string> Prefs (params (string key, object value)[] values)
	{
		return dir =>
		{
			Engine.Reset (dir);
			foreach (var (key, value) in values)
			{
				if (value is int i) PlayerPrefs.SetInt (key, i);
				else if (value is float f) PlayerPrefs.SetFloat (key, f);
				else PlayerPrefs.SetString (key, value.ToString ());
			}
			PlayerPrefs.Save ();
		};
	}

	public static void Run (float seconds)
	{
		Engine.Run (seconds);
	}

	static void ClearStatic (Type type, string field)
	{
		type.GetField (field, BindingFlags.Static | BindingFlags.NonPublic).SetValue (null, null);
	}
}
