using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Profile popup with the player's avatar and name; closing it shows the home screen again.
/// </summary>
public class ProfileManager : Singleton<ProfileManager> {

	public Image avatarImage;
	public Text playernameText;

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
		RefreshAvatar();
		playernameText.text = PlayerPrefs.GetString(GameManager.PLAYERNAME, "Guest-" + OnlineController.GetUniqueID());
		StartCoroutine(ShowEffect());
	}

	public void Hide(){
		StartCoroutine(HideEffect());
		Singleton<HomeManager>.Instance.Show();
	}

	/// <summary>
	/// Marks the game as rated, so GameManager.Quit stops offering the rate popup, and opens the
	/// store page.
	/// </summary>
	public void Rate(){
		PlayerPrefs.SetInt("Rated", 1);
		Application.OpenURL("market://details?id=" + Application.identifier);
	}

	public void RefreshAvatar(){
		avatarImage.sprite = ResourcesManager.Instance.GetCurrentAvatar();
	}

	/// <summary>
	/// Loads the picture the way ResourcesManager does at start: the saved avatar URL, else
	/// player_avatar.png in the persistent data folder.
	/// </summary>
	public IEnumerator StartGetImage(){
		string path = "file://" + System.IO.Path.Combine(Application.persistentDataPath, "player_avatar.png");
		string url = PlayerPrefs.GetString(GameManager.PLAYERAVATARURL, path);
		WWW www = new WWW(url);
		yield return www;
		if(www.texture){
			ResourcesManager.Instance.playerDefaultAvatar = ResourcesManager.Instance.fbAvatar = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0,0));

			Singleton<HomeManager>.Instance.UpdateAvatar();
			RefreshAvatar();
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
