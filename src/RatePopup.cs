/*
 * Pops a rating board in and out with a sine scale animation and runs an optional callback when it
 * closes. Show stores the callback. Hide runs it, whether Hide is reached by the Escape key on
 * Android or through Rate after ProfileManager's rating call.
 */
using UnityEngine;
using System.Collections;

public class RatePopup : Singleton<RatePopup> {

	private GameObject firstChild;

	private float fLastTimer = 1;
	System.Action callback;
	void Start () {
		firstChild = transform.GetChild(0).gameObject;
		firstChild.SetActive(false);
	}

	void Update () {
		if(firstChild.activeInHierarchy && Input.GetKeyUp(KeyCode.Escape) && Application.platform == RuntimePlatform.Android){
			Hide();
		}
	}

	public void Show(System.Action callback = null){
		StartCoroutine(ShowEffect());

		// Each Show replaces any callback still pending from an earlier Show, so that earlier one
		// never runs.
		if(callback != null){
			this.callback = callback;
		} else {
			this.callback = null;
		}
	}

	/// <summary>
	/// The callback fires immediately, before the hide animation ends, and only once: a later Hide
	/// does not call it again.
	/// </summary>
	public void Hide(){
		StartCoroutine(HideEffect());

		if(callback != null){
			callback();			
			callback = null;
		}
	}

	public void Rate(){
		Singleton<ProfileManager>.Instance.Rate();
		Hide();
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
		// Shrinking starts from the last show time, so a board hidden mid-pop continues from its
		// current scale; before any Show it starts at t = 1, a scale of about 0.99.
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
