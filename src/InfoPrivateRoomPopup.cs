using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Shows the code of the private room just created; Share announces it in world chat.
/// </summary>
public class InfoPrivateRoomPopup : Popup<InfoPrivateRoomPopup> {

	public Text codeText;

	string code;

	protected override void Back(){
		Hide();
	}

	public void Show(string code){
		this.code = code;
		codeText.text = code;
		StartCoroutine(ShowEffect());
	}

	public void Hide(){
		StartCoroutine(HideEffect());
	}

	public void Share(){
		OnlineController.Instance.ShareToWorld(code);
	}
}
