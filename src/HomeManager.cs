/*
 * Runs the main menu. Start finds the tagged audio sources, applies the stored music and sound
 * switches, and loads the avatar, name and coin count; Show repeats the switch and name setup when
 * other screens return here. Menu buttons start games or open popups, and they hide this canvas.
 * The on-screen coin number is the float currentCoin: Update draws it each frame, and Counting
 * eases it toward the stored total after ShowCoinFx flies a coin to the counter. fAdsTimer counts
 * down in Update and limits how often PlayComputer shows an interstitial.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class HomeManager : Singleton<HomeManager>
{
    public Image avatarImage;
    public Text playernameText;
    public Text versionText;
    public Text coinText;

    public GameObject soundOnButton;
    public GameObject soundOffButton;
    public GameObject musicOnButton;
    public GameObject musicOffButton;

    public Canvas profileCanvas;
    public SpriteRenderer backgroundRenderer;

    public GameObject title;
    public GameObject coinFx;

    /// <summary>
    /// The sound switches mute these three effect sources together, while the music switches mute
    /// only musicSource.
    /// </summary>
    AudioSource musicSource;
    AudioSource soundSource;
    AudioSource closeSource;
    AudioSource coinSource;

    Color playernameColor;
    Canvas canvas;

    /// <summary>
    /// The displayed coins are kept as a float so Counting can ease them; fVel holds SmoothDamp's
    /// velocity between steps.
    /// </summary>
    float currentCoin;
    float fVel;

    /// <summary>
    /// Seconds left until PlayComputer may show an ad; it is reset from ResourcesManager in Start
    /// and after each ad attempt.
    /// </summary>
    public float fAdsTimer = 60.0f;

    void Start()
    {
        musicSource = GameObject.FindGameObjectWithTag("Music").GetComponent<AudioSource>();
        soundSource = GameObject.FindGameObjectWithTag("Sound").GetComponent<AudioSource>();
        closeSource = GameObject.FindGameObjectWithTag("CloseSound").GetComponent<AudioSource>();
        coinSource = GameObject.FindGameObjectWithTag("CoinSound").GetComponent<AudioSource>();

        // Missing keys default to 1, so music and sound start switched on.
        if (PlayerPrefs.GetInt("MusicOn", 1) == 1)
        {
            musicOnButton.SetActive(true);
            musicOffButton.SetActive(false);
            musicSource.mute = false;
        }
        else
        {
            musicOnButton.SetActive(false);
            musicOffButton.SetActive(true);
            musicSource.mute = true;
        }

        if (PlayerPrefs.GetInt("SoundOn", 1) == 1)
        {
            soundOnButton.SetActive(true);
            soundOffButton.SetActive(false);
            soundSource.mute = false;
            closeSource.mute = false;
            coinSource.mute = false;
        }
        else
        {
            soundOnButton.SetActive(false);
            soundOffButton.SetActive(true);
            soundSource.mute = true;
            closeSource.mute = true;
            coinSource.mute = true;
        }

        canvas = GetComponent<Canvas>();
        avatarImage.sprite = ResourcesManager.Instance.playerDefaultAvatar;
        playernameColor = playernameText.color;
        ChangeColor();

        // The display starts at the stored total, so no counting runs at launch.
        currentCoin = PlayerPrefs.GetInt(GameManager.COIN, 0);

        fAdsTimer = ResourcesManager.Instance.showComputerAdsBy;

        UpdateName();
    }

    void Update()
    {
        // Rounds to the nearest whole number: 99.6 shows as 100.
        coinText.text = ((int)(currentCoin + 0.5f)).ToString();

        if (canvas.isActiveAndEnabled 
            && Input.GetKeyUp(KeyCode.Escape) 
            && Application.platform == RuntimePlatform.Android)
        {
            // On Android, the back key moves the app to the background through the current
            // activity instead of quitting.
            AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call<bool>("moveTaskToBack", true);
        }

        // Counting stops once the timer reaches zero or below.
        if (fAdsTimer > 0.0f)
        {
            fAdsTimer -= Time.deltaTime;
        }
    }

    public void ShowProfile()
    {
        ProfileManager.Instance.Show();
        Hide();
    }

    public void SoundOn()
    {
        PlayerPrefs.SetInt("SoundOn", 1);
        soundOnButton.SetActive(true);
        soundOffButton.SetActive(false);
        soundSource.mute = false;
        closeSource.mute = false;
        coinSource.mute = false;
    }

    public void SoundOff()
    {
        PlayerPrefs.SetInt("SoundOn", 0);
        soundOnButton.SetActive(false);
        soundOffButton.SetActive(true);
        soundSource.mute = true;
        closeSource.mute = true;
        coinSource.mute = true;
    }

    public void MusicOn()
    {
        PlayerPrefs.SetInt("MusicOn", 1);
        musicOnButton.SetActive(true);
        musicOffButton.SetActive(false);
        musicSource.mute = false;
    }

    public void MusicOff()
    {
        PlayerPrefs.SetInt("MusicOn", 0);
        musicOnButton.SetActive(false);
        musicOffButton.SetActive(true);
        musicSource.mute = true;
    }

    public void PlayComputer()
    {
        // An ad is shown only when ads are not removed and the timer has run out. The offline
        // four-player game then starts in the ad's callback, which ShowUnityInterstitialAd runs
        // when the ad ends, or at once if no ad is ready. The timer restarts right after the
        // request.
        if(PlayerPrefs.GetInt(GameManager.ADSREMOVED, 0) == 0 && fAdsTimer <= 0.0f)
        {
            Immortal.Instance.ShowUnityInterstitialAd( () =>
            {
                GameManager.gameMode = GameManager.GAMEMODE.OFFLINE;
                GameManager.numberPlayer = 4;
                GameManager.Instance.ServerReady();

                Hide();
            });

            fAdsTimer = ResourcesManager.Instance.showComputerAdsBy;
        }
        else
        {
            GameManager.gameMode = GameManager.GAMEMODE.OFFLINE;
            GameManager.numberPlayer = 4;
            GameManager.Instance.ServerReady();

            Hide();
        }
        
    }

    /// <summary>
    /// Starts the same offline four-player game with no ad check.
    /// </summary>
    public void PlayComputer2()
    {
        GameManager.gameMode = GameManager.GAMEMODE.OFFLINE;
        GameManager.numberPlayer = 4;
        GameManager.Instance.ServerReady();

        Hide();
    }

    public void ShowSelectPlayerPopup()
    {
        SelectPlayerPopup.Instance.Show(SelectPlayerPopup.CreateType.RANDOM);
        Hide();

        // GameOverManager pays online win rewards only when this flag is false.
        GameManager.isFriendRoom = false;
    }

    public void ShowPrivateRoomPopup()
    {
        PrivateRoomPopup.Instance.Show();
        Hide();

        GameManager.isFriendRoom = true;
    }

    public void ShowShop()
    {
        ShopPopup.Instance.Show(0);
        Hide();
    }

    public void FreeCoin()
    {
        Immortal.Instance.ShowUnityRewardedAd();
    }

    public void Help()
    {
        // Show is passed as the callback, so closing help brings this menu back.
        HelpPopup.Instance.Show(Show);
        Hide();
    }

    public void Show()
    {
        canvas.enabled = true;
        title.SetActive(true);

        // The stored switches are applied again each time the menu is shown.
        if (PlayerPrefs.GetInt("MusicOn", 1) == 1)
        {
            musicOnButton.SetActive(true);
            musicOffButton.SetActive(false);
            musicSource.mute = false;
        }
        else
        {
            musicOnButton.SetActive(false);
            musicOffButton.SetActive(true);
            musicSource.mute = true;
        }

        if (PlayerPrefs.GetInt("SoundOn", 1) == 1)
        {
            soundOnButton.SetActive(true);
            soundOffButton.SetActive(false);
            soundSource.mute = false;
            closeSource.mute = false;
            coinSource.mute = false;
        }
        else
        {
            soundOnButton.SetActive(false);
            soundOffButton.SetActive(true);
            soundSource.mute = true;
            closeSource.mute = true;
            coinSource.mute = true;
        }

        UpdateName();
    }

    public void Hide()
    {
        canvas.enabled = false;
        title.SetActive(false);
    }

    public void UpdateBackground()
    {
        // The renderer is looked up by tag on first use when it was not set in the scene.
        if (backgroundRenderer == null)
        {
            backgroundRenderer = GameObject.FindGameObjectWithTag("Background").GetComponent<SpriteRenderer>();
        }

        backgroundRenderer.sprite = ResourcesManager.Instance.GetCurrentBackground();
    }

    public void UpdateAvatar()
    {
        avatarImage.sprite = ResourcesManager.Instance.GetCurrentAvatar();
    }

    public void UpdateName()
    {
        // With no stored name, this shows Guest- followed by OnlineController.GetUniqueID().
        playernameText.text = PlayerPrefs.GetString(GameManager.PLAYERNAME, "Guest-" + OnlineController.GetUniqueID());
    }

    public void PlayButtonSound()
    {
        soundSource.Play();
    }

    public void ChangeColor()
    {
        // The admin flag takes precedence over the fake-name flag; otherwise the colour captured
        // in Start is restored.
        if (GameManager.isAdmin)
        {
            playernameText.color = Color.red;
        }
        else if (GameManager.isFakeName)
        {
            playernameText.color = Color.magenta;
        }
        else
        {
            playernameText.color = playernameColor;
        }
    }

    /// <summary>
    /// Resets the effect to the screen centre, then moves it with SmoothDamp toward the coin
    /// counter until it is within 10 units. It then swaps child 0 for child 1 for half a second,
    /// hides the effect and starts Counting.
    /// </summary>
    public IEnumerator ShowCoinFx()
    {
        coinSource.Play();
        coinFx.SetActive(false);
        coinFx.transform.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0.0f);
        coinFx.transform.GetChild(0).gameObject.SetActive(false);
        coinFx.transform.GetChild(1).gameObject.SetActive(false);

        yield return null;

        coinFx.SetActive(true);
        coinFx.transform.GetChild(0).gameObject.SetActive(true);

        Vector3 target = coinText.transform.position;
        Vector3 vVel = Vector3.zero;

        while ((target - coinFx.transform.position).magnitude > 10.0f)
        {
            coinFx.transform.position = Vector3.SmoothDamp(coinFx.transform.position, target, ref vVel, 0.3f);
            yield return new WaitForFixedUpdate();
        }

        coinFx.transform.GetChild(0).gameObject.SetActive(false);
        coinFx.transform.GetChild(1).gameObject.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        coinFx.SetActive(false);
        StartCoroutine(Counting());
    }

    /// <summary>
    /// Eases currentCoin upward with a 0.5 second smooth time, rereading the stored total each step
    /// so new rewards are included. If the stored total is lower, the loop is skipped and the
    /// number jumps straight to it.
    /// </summary>
    public IEnumerator Counting()
    {
        int target = PlayerPrefs.GetInt(GameManager.COIN, 0);

        while (target - currentCoin > 0.01f)
        {
            currentCoin = Mathf.SmoothDamp(currentCoin, target, ref fVel, 0.5f);

            yield return new WaitForFixedUpdate();
            target = PlayerPrefs.GetInt(GameManager.COIN, 0);
        }

        currentCoin = target;
    }
}
