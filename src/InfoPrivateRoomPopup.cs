using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Shows the code of the private room just created; Share announces it in world chat.
/// </summary>
public class InfoPrivateRoomPopup : Singleton<InfoPrivateRoomPopup> {

	public Text codeText;

	private GameObject firstChild;

	private float fLastTimer = 1;
	string code;
	void Start () {
		firstChild = transform.GetChild(0).gameObject;
		firstChild.SetActive(false);
	}

	void Update () {
		if(firstChild.activeInHierarchy && Input.GetKeyUp(KeyCode.Escape) && Application.platform == RuntimePlatform.Android){
			Hide();
		}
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
