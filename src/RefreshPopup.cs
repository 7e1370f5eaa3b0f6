/*
 * A popup shown alongside the waiting screen, using the same sine scale pop as the other popups.
 * Every Hide, including Escape on Android and Refresh, resets WaitingPopup's timer; Repick instead
 * calls GameManager.QuitnShow and closes WaitingPopup as well.
 */
using UnityEngine;
using System.Collections;

public class RefreshPopup : Singleton<RefreshPopup> {

	private GameObject firstChild;

	private float fLastTimer = 1;
	void Start () {
		firstChild = transform.GetChild(0).gameObject;
		firstChild.SetActive(false);
	}

	void Update () {
		if(firstChild.activeInHierarchy && Input.GetKeyUp(KeyCode.Escape) && Application.platform == RuntimePlatform.Android){
			Hide();
		}
	}

	/// <summary>
	/// Refresh leaves WaitingPopup open; its only effect beyond closing this popup is the timer
	/// reset done in Hide.
	/// </summary>
	public void Refresh(){
		Hide();
	}

	public void Repick(){
		GameManager.Instance.QuitnShow();		
		Hide();
		Singleton<WaitingPopup>.Instance.Hide();
	}

	public bool IsShowing(){
		return firstChild.activeInHierarchy;
	}

	public void Show(){	
		StartCoroutine(ShowEffect());
	}

	public void Hide(){
		StartCoroutine(HideEffect());
		Singleton<WaitingPopup>.Instance.ResetTimer();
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
