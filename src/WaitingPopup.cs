using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Popup shown while an online room fills; when its timer runs out RefreshPopup opens, and
/// RefreshPopup.Hide resets the timer.
/// </summary>
public class WaitingPopup : Popup<WaitingPopup> {

	public Text messageText;

	/// <summary>
	/// Seconds of waiting before RefreshPopup is offered.
	/// </summary>
	public float waitTime = 30.0f;

	private float fWaitTimer;
	/// <summary>
	/// No back key here: the game screen below it answers back with QuitGamePopup.
	/// </summary>
	protected override void Update () {
		if(firstChild.activeInHierarchy && !Singleton<RefreshPopup>.Instance.IsShowing()){
			fWaitTimer -= Time.deltaTime;
			if(fWaitTimer <= 0){
				Singleton<RefreshPopup>.Instance.Show();
			}
		}
	}

	public void Show(string message){
		messageText.text = message;
		ResetTimer();
		StartCoroutine(ShowEffect());
	}

	public void Hide(){
		StartCoroutine(HideEffect());
	}

	public void ResetTimer(){
		fWaitTimer = waitTime;
	}
}
