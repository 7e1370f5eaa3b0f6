/*
 * Lets the player pick two, three or four players before starting an online game, using the same
 * sine scale pop as the other popups. Show records whether Play joins a random room or creates a
 * private one; Hide returns to the home screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SelectPlayerPopup : Singleton<SelectPlayerPopup> {

	public enum CreateType{
		RANDOM,
		FRIEND
	}

	public Toggle twoPlayerToggle;
	public Toggle threePlayerToggle;
	public Toggle fourPlayerToggle;

	public CreateType type;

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

	public void Show(CreateType type){
		StartCoroutine(ShowEffect());
		this.type = type;
	}

	public void Hide(){
		StartCoroutine(HideEffect());
		Singleton<HomeManager>.Instance.Show();
	}

	/// <summary>
	/// The largest toggled count wins, and two is the fallback when neither the four nor the three
	/// toggle is on.
	/// </summary>
	public int SelectedPlayers(){
		if(fourPlayerToggle.isOn)
			return 4;
		else if(threePlayerToggle.isOn)
			return 3;
		else 
			return 2;
	}

	public void Play(){
		GameManager.gameMode = GameManager.GAMEMODE.ONLINE;
		// The same count goes to OnlineController as its room size and to GameManager.
		OnlineController.Instance.currentMaxPlayer = GameManager.numberPlayer = SelectedPlayers();
		if(type == CreateType.RANDOM){
			OnlineController.Instance.UnoJoinRandomRoom();
			Singleton<WaitingPopup>.Instance.Show("Waiting for other player...");
		} else{
			OnlineController.Instance.UnoCreateRoom();
			Singleton<WaitingPopup>.Instance.Show("Creating Private Room...");
		}
		// The board is deactivated directly rather than through Hide, so there is no shrink
		// animation and the home screen is not shown while WaitingPopup takes over.
		firstChild.SetActive(false);

		GameManager.Instance.ServerPrepare();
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
