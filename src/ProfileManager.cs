using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Profile popup with the player's avatar and name; closing it shows the home screen again.
/// </summary>
public class ProfileManager : Popup<ProfileManager> {

	public Image avatarImage;
	public Text playernameText;

	protected override void Back(){
		Hide();
	}

	public void Show(){
		RefreshAvatar();
		playernameText.text = PlayerPrefs.GetString(GameManager.PLAYERNAME, "Guest-" + OnlineController.GetUniqueID());
		StartCoroutine(ShowEffect());
	}

	public void Hide(){
		StartCoroutine(HideEffect());
		Singleton<HomeManager>.Instance.Show();
	}

	/// <summary>
	/// Marks the game as rated, so GameManager.Quit stops offering the rate popup, and opens the
	/// store page.
	/// </summary>
	public void Rate(){
		PlayerPrefs.SetInt("Rated", 1);
		Application.OpenURL("market://details?id=" + Application.identifier);
	}

	public void RefreshAvatar(){
		avatarImage.sprite = ResourcesManager.Instance.GetCurrentAvatar();
	}

	/// <summary>
	/// Loads the picture as ResourcesManager does at start: the saved avatar URL, else
	/// player_avatar.png in the persistent data folder.
	/// </summary>
	public IEnumerator StartGetImage(){
		return ResourcesManager.Instance.StartGetImage();
	}
}
