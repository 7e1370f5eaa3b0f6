using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Popup shown while an online room fills; when its timer runs out RefreshPopup opens, and
/// RefreshPopup.Hide resets the timer.
/// </summary>
public class WaitingPopup : Singleton<WaitingPopup> {

	public Text messageText;

	/// <summary>
	/// Seconds of waiting before RefreshPopup is offered.
	/// </summary>
	public float waitTime = 30.0f;

	private GameObject firstChild;

	private float fLastTimer = 1;
	private float fWaitTimer;
	void Start () {
		firstChild = transform.GetChild(0).gameObject;
		firstChild.SetActive(false);
	}

	/// <summary>
	/// No back key here: the game screen below it answers back with QuitGamePopup.
	/// </summary>
	void Update () {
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

	IEnumerator ShowEffect(){
		firstChild.SetActive(true);
		Transform board = firstChild.transform.GetChild(0);
		float fTimer = 0;

		while(fTimer < 2.2f){
			float fValue = Mathf.Sin(fTimer) * 1.18f;
			board.localScale = new Vector2(fValue, fValue);
			fLastTimer = fTimer;
			fTimer += Time.deltaTime * 7;
			yield return new WaitForFixedUpdate();
		}	
	}

	IEnumerator HideEffect(){
		Transform board = firstChild.transform.GetChild(0);
		float fTimer = fLastTimer;

		while(fTimer > 0){
			float fValue = Mathf.Sin(fTimer) * 1.18f;
			board.localScale = new Vector2(fValue, fValue);
			fTimer -= Time.deltaTime * 9;
			yield return new WaitForFixedUpdate();
		}	

		firstChild.SetActive(false);
	}
}
