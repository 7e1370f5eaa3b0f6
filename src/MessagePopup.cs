using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Popup with a title, a message and an OK button; OK closes it and runs the callback given to
/// Show, if any.
/// </summary>
public class MessagePopup : Singleton<MessagePopup> {

	public Text titleText;
	public Text messageText;

	private GameObject firstChild;

	private float fLastTimer = 1;
	System.Action callback;
	void Start () {
		firstChild = transform.GetChild(0).gameObject;
		firstChild.SetActive(false);
	}

	void Update () {
		if(firstChild.activeInHierarchy && Input.GetKeyUp(KeyCode.Escape) && Application.platform == RuntimePlatform.Android){
			OK();
		}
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
		}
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
