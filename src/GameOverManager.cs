/*
 * Shows the end-of-match results and finishes the match. Show fills up to four place slots from
 * parallel avatar and name lists, arranges them by player count and starts delayed effects.
 * Continue pays any win reward, hides the screen and calls GameManager.Quit. Start caches the
 * canvas and the slot positions, so it must run before either of them. The canvas's enabled state
 * is the visibility flag that IsShowing and the back-key check in Update both read.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms.GameCenter;

public class GameOverManager : Singleton<GameOverManager> {
    public GameObject continueButton;
    public GameObject loseImage;
    public GameObject winnerImage;
    public GameObject first;
    public GameObject firstwinner;
    public GameObject firstwinnerFx;
    public GameObject second;
    public GameObject third;
    public GameObject fourth;

    public Image firstWinnerAvatar;
    public Image firstAvatar;
    public Image secondAvatar;
    public Image thirdAvatar;
    public Image fourthAvatar;

    public Text firstName;
    public Text secondName;
    public Text thirdName;
    public Text fourthName;

    public GameObject secondFx;
    public GameObject thirdFx;
    public GameObject fourFx;

    /// <summary>
    /// Positions are read once in Start, and Show moves slots between them: with two players, slot
    /// two takes slot three's place.
    /// </summary>
    Vector3 vSecondPosition;
    Vector3 vThirdPosition;
    Vector3 vFourthPosition;

    Canvas canvas;

	// Use this for initialization
	void Start () {
        canvas = gameObject.GetComponent<Canvas>();
        canvas.enabled = false;

        vSecondPosition = second.GetComponent<RectTransform>().anchoredPosition;
        vThirdPosition = third.GetComponent<RectTransform>().anchoredPosition;
        vFourthPosition = fourth.GetComponent<RectTransform>().anchoredPosition;
    }

    void Update()
    {
        if (canvas.isActiveAndEnabled
            && Input.GetKeyUp(KeyCode.Escape)
            && Application.platform == RuntimePlatform.Android)
        {
            Continue();
        }
    }

    public void Continue()
    {
        // The first-winner panel is active only after Show was called with winner true, so rewards
        // are paid only for a local win.
        if (firstwinner.activeInHierarchy)
        {
            //add reward
            if (GameManager.gameMode == GameManager.GAMEMODE.ONLINE && !GameManager.isFriendRoom)
            {
                // Online wins outside friend rooms pay by player count, and any other count keeps
                // the value 2.
                int rewardCoin = 2;
                if (GameManager.numberPlayer == 2)
                {
                    rewardCoin = ResourcesManager.Instance.twoWinCoin;
                }
                else if (GameManager.numberPlayer == 3)
                {
                    rewardCoin = ResourcesManager.Instance.threeWinCoin;
                }
                else if (GameManager.numberPlayer == 4)
                {
                    rewardCoin = ResourcesManager.Instance.fourWinCoin;
                }

                GameManager.Instance.AddCoin(rewardCoin, () =>
                {
                    StartCoroutine(HomeManager.Instance.ShowCoinFx());
                });
            }

            // Offline wins return twice the selected bet: a bet of 50 adds 100 coins, and a bet of
            // 0 adds nothing.
            if (GameManager.gameMode == GameManager.GAMEMODE.OFFLINE)
            {
                int bet = BetPopup.Instance.SelectedBet();
                if (bet > 0)
                {
                    GameManager.Instance.AddCoin(bet * 2, () =>
                    {
                        StartCoroutine(HomeManager.Instance.ShowCoinFx());
                    });
                }
            }
        }
        

        // The effects are turned off here because the coroutines only ever turn them on.
        canvas.enabled = false;
        firstwinnerFx.SetActive(false);
        secondFx.SetActive(false);
        thirdFx.SetActive(false);
        fourFx.SetActive(false);

        GameManager.Instance.Quit();
    }

    /// <summary>
    /// A rank of 1, 2 or 3 starts the delayed effect on slot two, three or four, and any other
    /// value starts none.
    /// </summary>
    public void Show(List<Sprite> avatars, List<string> names, bool winner, int rank)
    {
        // Null or empty input shows nothing; names needs an entry for each avatar, or the indexing
        // below throws.
        if (avatars == null || avatars.Count == 0 || names.Count == 0)
            return;


        canvas.enabled = true;

        if (winner)
        {
            first.SetActive(false);
            loseImage.SetActive(false);
            winnerImage.SetActive(true);
            StartCoroutine(ShowFirstWinnerFx());
            firstwinner.SetActive(true);
            firstWinnerAvatar.sprite = avatars[0];
        }
        else
        {
            first.SetActive(true);
            loseImage.SetActive(true);
            winnerImage.SetActive(false);
            firstwinner.SetActive(false);
            firstwinnerFx.SetActive(false);
            firstAvatar.sprite = avatars[0];
            firstName.text = names[0];
        }

        if (avatars.Count > 1)
        {
            secondName.text = names[1];
            secondAvatar.sprite = avatars[1];

            if (rank == 1)
            {
                StartCoroutine(ShowLoseFx( secondFx));
            }
        }

        if (avatars.Count > 2)
        {
            thirdName.text = names[2];
            thirdAvatar.sprite = avatars[2];

            if (rank == 2)
            {
                StartCoroutine(ShowLoseFx(thirdFx));
            }
        }

        if (avatars.Count > 3)
        {
            fourthName.text = names[3];
            fourthAvatar.sprite = avatars[3];

            if (rank == 3)
            {
                StartCoroutine(ShowLoseFx(fourFx));
            }
        }

        // Positions are set again on each call because an earlier call may have moved them. Two
        // players put slot two at slot three's spot and hide three and four, three players move
        // slot three to slot four's spot, and four players restore every saved spot.
        if (avatars.Count == 2)
        {
            second.GetComponent<RectTransform>().anchoredPosition = vThirdPosition;
            third.SetActive(false);
            fourth.SetActive(false);
        }
        else if (avatars.Count == 3)
        {
            second.GetComponent<RectTransform>().anchoredPosition = vSecondPosition;
            third.GetComponent<RectTransform>().anchoredPosition = vFourthPosition;
            third.SetActive(true);
            fourth.SetActive(false);
        }
        else if (avatars.Count == 4)
        {
            second.GetComponent<RectTransform>().anchoredPosition = vSecondPosition;
            third.GetComponent<RectTransform>().anchoredPosition = vThirdPosition;
            fourth.GetComponent<RectTransform>().anchoredPosition = vFourthPosition;
            third.SetActive(true);
            fourth.SetActive(true);
        }
    }

    public bool IsShowing()
    {
        return canvas.enabled;
    }

    /// <summary>
    /// Turns the winner effect on after 0.2 seconds of scaled time.
    /// </summary>
    IEnumerator ShowFirstWinnerFx()
    {
        yield return new WaitForSeconds(0.2f);

        firstwinnerFx.SetActive(true);
    }

    IEnumerator ShowLoseFx(GameObject fx)
    {
        yield return new WaitForSeconds(0.2f);
        fx.SetActive(true);
    }
}
