using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Private room popup: join a friend's room by its code, or create one; closing it shows the home
/// screen again.
/// </summary>
public class PrivateRoomPopup : Singleton<PrivateRoomPopup> {

	public InputField codeInputField;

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
