/*
 * Holds the inspector-set cosmetic catalogues, shop items, coin rewards and the player's chosen
 * styles, and survives scene loads as a lazily found singleton. On Awake it reads the chosen
 * indexes from PlayerPrefs. A negative avatar index means the avatar is an image loaded
 * asynchronously from a saved URL or a local file, after which the home and profile screens are
 * told to refresh.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class ResourcesManager : MonoBehaviour {

	public BackgroundPack[] backgrounds;
	public DeskPack[] desks;
	public ChatPack[] chats;
	public EffectPack[] effects;
	public CardDeck[] cardDecks;
	public AvatarPack[] defaultAvatars;
	public string[] defaultNames;
	public Sprite playerDefaultAvatar;

	[Space]
	public int rateBy = 5;
	public int showComputerAdsBy = 60;

	[Space]
	public Sprite redCircle, yellowCircle, greenCircle, blueCircle;

	[Space]
	public GameObject playerPref;

	/// <summary>
	/// Purchaser registers every id here as a consumable product. On purchase it adds value as
	/// coins, unless the id contains "ads", in which case it sets the ads-removed flag instead.
	/// </summary>
	[Space]
	public ShopItem[] shopItems;

	[Space]
	public Sprite[] achievements;
	public Sprite star;

	[Space]
	public int twoWinCoin = 5;
	public int twoOutCoin = 2; 
	public int threeWinCoin = 8;
	public int threeOutCoin = 2;
	public int fourWinCoin = 10;
	public int fourOutCoin = 2;

	[HideInInspector]
	public int currentAvatar, currentDesk, currentCardDeck, currentBackground, currentChat, currentEffect;

	[HideInInspector]
	public Sprite fbAvatar;

	private static ResourcesManager instance;
	public static ResourcesManager Instance{
		get{
			return instance ?? (instance = FindObjectOfType<ResourcesManager>());
		}
	}

	void Awake(){
		DontDestroyOnLoad(gameObject);
		UpdateValue();

		// A negative stored avatar index starts the image load; until it finishes,
		// playerDefaultAvatar is fbAvatar, which may still be unset.
		if(currentAvatar < 0){			
			StartCoroutine(StartGetImage());
		} else {
			playerDefaultAvatar = defaultAvatars[currentAvatar].icon;
		}
	}

	void Start () {

	}

	void Update () {

	}

	void OnDestroy(){
		// Clearing the cache lets Instance find a new ResourcesManager instead of returning the
		// destroyed one.
		instance = null;
	}


	public IEnumerator StartGetImage(){
		
		string path = "file://" + System.IO.Path.Combine(Application.persistentDataPath, "player_avatar.png");
		// A saved URL takes precedence; without one, the image is read from player_avatar.png in
		// persistent data.
		string url = PlayerPrefs.GetString(GameManager.PLAYERAVATARURL, path);
		WWW www = new WWW(url);
		yield return www;
		Texture2D texture = www.texture;
		// On an error or a missing texture nothing changes and the screens are not refreshed.
		if(string.IsNullOrEmpty(www.error) && texture){			
			// The pivot (0,0) is the sprite's bottom-left corner; the new sprite becomes both the
			// current avatar and the loaded avatar.
			playerDefaultAvatar = fbAvatar = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0,0));

			Singleton<HomeManager>.Instance.UpdateAvatar();
			Singleton<ProfileManager>.Instance.RefreshAvatar();
		}
	}

	public CardDeck GetCurrentCardDeck(){
		return cardDecks[currentCardDeck];
	}

	public Sprite GetCurrentDesk(){
		return desks[currentDesk].desk;
	}

	public Sprite GetCurrentBackground(){
		return backgrounds[currentBackground].background;
	}

	public Sprite GetCurrentAvatar(){
		return playerDefaultAvatar;
	}

	public void UpdateValue(){
		// Each index defaults to 0 when unset and is used without a range check, so stored values
		// must lie within their arrays' lengths.
		currentAvatar = PlayerPrefs.GetInt(GameManager.AVATAR, 0);
		currentDesk = PlayerPrefs.GetInt(GameManager.DESKSTYLE, 0);
		currentCardDeck = PlayerPrefs.GetInt(GameManager.UNOSTYLE, 0);
		currentBackground= PlayerPrefs.GetInt(GameManager.BACKGROUNDSTYLE, 0);
		currentChat= PlayerPrefs.GetInt(GameManager.CHATSTYLE, 0);
		currentEffect= PlayerPrefs.GetInt(GameManager.EFFECTSTYLE, 0);

		if(currentAvatar > -1){
			playerDefaultAvatar = defaultAvatars[currentAvatar].icon;
		} else{
			playerDefaultAvatar = fbAvatar;
		}
	}

	public int GetRandomAvatarIndex(){
		// The integer overload excludes the upper bound, so the result runs from 0 to Length − 1.
		return Random.Range(0, defaultAvatars.Length);
	}


}

[System.Serializable]
public class AvatarPack{
	public Sprite icon;

	public int cost;

	public AvatarPack(){

	}
}

[System.Serializable]
public class BackgroundPack{
	public Sprite icon;
	public Sprite background;

	public int cost;

	public BackgroundPack(){

	}
}

[System.Serializable]
public class DeskPack{
	public Sprite icon;
	public Sprite desk;

	public int cost;

	public DeskPack(){

	}
}

[System.Serializable]
public class ChatPack{
	public Sprite icon;
	public Sprite chat;

	public int cost;

	public ChatPack(){

	}
}

[System.Serializable]
public class EffectPack{
	public Sprite icon;
	public Sprite chat;

	public int cost;

	public EffectPack(){

	}
}


[System.Serializable]
public class CardDeck{
	public Sprite icon;
	public Sprite leftSide;

	public CardCollection redrightSideSprites;
	public CardCollection yellowrightSideSprites;
	public CardCollection greenrightSideSprites;
	public CardCollection bluerightSideSprites;

	public int cost;

	public CardDeck(){

	}
}

[System.Serializable]
public class ShopItem{
	public Sprite icon;
	public int value;
	public string cost;
	public string id;
}
