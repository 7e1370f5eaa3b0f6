/*
 * Shows and hides a modal board under this object's first child with a sine scale pop, and on
 * Android lets the Escape key close it while it is visible. Quit asks GameManager to quit and then
 * hides; Resume only hides.
 */
using UnityEngine;
using System.Collections;

public class QuitGamePopup : Singleton<QuitGamePopup> {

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

	public void Show(){
		StartCoroutine(ShowEffect());
	}

	public bool IsShowing(){
		return firstChild.activeInHierarchy;
	}

	public void Hide(){
		StartCoroutine(HideEffect());
	}

	public void Quit(){
		GameManager.Instance.Quit();
		Hide();
	}

	public void Resume(){
		Hide();
	}

	IEnumerator ShowEffect(){
		firstChild.SetActive(true);
		Transform board = firstChild.transform.GetChild(0);
		float fTimer = 0;

		// The scale is sin(t) × 1.18 with t advancing by seven times deltaTime, so it overshoots
		// to 1.18 near t ≈ 1.57 and settles near 0.95 as t reaches 2.2; fLastTimer keeps the last
		// t used.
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
