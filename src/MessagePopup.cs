using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Popup with a title, a message and an OK button; OK closes it and runs the callback given to
/// Show, if any.
/// </summary>
public class MessagePopup : Popup<MessagePopup> {

	public Text titleText;
	public Text messageText;

	System.Action callback;

	protected override void Back(){
		OK();
	}

	/// <summary>
	/// Each Show replaces the callback; null leaves OK only closing the popup.
	/// </summary>
	public void Show(string title, string message, System.Action callback){
		titleText.text = title;
		messageText.text = message;
		this.callback = callback;
		StartCoroutine(ShowEffect());
	}

	public void OK(){
		StartCoroutine(HideEffect());

		if(callback != null){
			callback();
			callback = null;
		}
	}
}
