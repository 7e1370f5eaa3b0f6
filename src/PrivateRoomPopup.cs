using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Private room popup: join a friend's room by its code, or create one; closing it shows the home
/// screen again.
/// </summary>
public class PrivateRoomPopup : Popup<PrivateRoomPopup> {

	public InputField codeInputField;

	protected override void Back(){
		Hide();
	}

	public void Show(){
		StartCoroutine(ShowEffect());
	}

	public void Hide(){
		StartCoroutine(HideEffect());
		Singleton<HomeManager>.Instance.Show();
	}

	/// <summary>
	/// Joins the room of the typed code; the player count comes from the room once joined, and a
	/// room that cannot be joined ends in OnlineController's "Oops!!" message.
	/// </summary>
	public void Join(){
		GameManager.gameMode = GameManager.GAMEMODE.ONLINE;
		OnlineController.Instance.UnoJoinRoom(codeInputField.text);
		Singleton<WaitingPopup>.Instance.Show("Joining Private Room...");
		firstChild.SetActive(false);

		GameManager.Instance.ServerPrepare();
	}

	/// <summary>
	/// SelectPlayerPopup takes over, so home is not shown here.
	/// </summary>
	public void Create(){
		StartCoroutine(HideEffect());
		Singleton<SelectPlayerPopup>.Instance.Show(SelectPlayerPopup.CreateType.FRIEND);
	}
}
