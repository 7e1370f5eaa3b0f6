/*
 * Bet-selection popup with four toggles whose labels show configurable values; Show and Hide scale
 * the first child's board with a sine curve. Play sets offline four-player mode, hides the home
 * screen and this popup, and deducts the chosen bet through GameManager.AddCoin with a callback
 * that starts HomeManager's Counting coroutine. Hide also shows the home screen again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BetPopup : Singleton<BetPopup>
{
    public Toggle firstToggle;
    public Toggle secondToggle;
    public Toggle thirdToggle;
    public Toggle fourthToggle;
    public int firstValue;
    public int secondValue = 10;
    public int thirdValue = 15;
    public int fourthValue = 20;
    private GameObject firstChild;

    // Use this for initialization
    void Start()
    {
        firstChild = transform.GetChild(0).gameObject;

        firstChild.SetActive(false);
    }

    private float fLastTimer = 1f;

    // Update is called once per frame
    void Update()
    {
        // The Escape key, which is the back button on Android, closes the popup only while it is
        // visible and only on Android.
        if (firstChild.activeInHierarchy && Input.GetKeyUp(KeyCode.Escape))
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                Hide();
            }
        }
    }

    public void Show()
    {
        firstToggle.transform.Find("Label").GetComponent<Text>().text = firstValue.ToString();
        secondToggle.transform.Find("Label").GetComponent<Text>().text = secondValue.ToString();
        thirdToggle.transform.Find("Label").GetComponent<Text>().text = thirdValue.ToString();
        fourthToggle.transform.Find("Label").GetComponent<Text>().text = fourthValue.ToString();

        StartCoroutine(ShowEffect());
    }

    public void Hide()
    {
        StartCoroutine(HideEffect());
        Singleton<HomeManager>.Instance.Show();
    }

    public int SelectedBet()
    {
        // Toggles are checked from fourth to first, so if several are on, the later one wins; with
        // none on, firstValue is returned, which defaults to 0.
        if (fourthToggle.isOn)
            return fourthValue;

        if (thirdToggle.isOn)
            return thirdValue;

        if (secondToggle.isOn)
            return secondValue;

        return firstValue;
    }

    public void Play()
    {
        GameManager.gameMode = GameManager.GAMEMODE.OFFLINE;
        GameManager.numberPlayer = 4;

        GameManager.Instance.ServerReady();
        Singleton<HomeManager>.Instance.Hide();

        firstChild.SetActive(false);

        int selectedBet = SelectedBet();
        // A zero bet skips both the coin deduction and the counting callback.
        if (selectedBet > 0)
        {
            GameManager.Instance.AddCoin(-selectedBet, () =>
            {
                StartCoroutine(Singleton<HomeManager>.Instance.Counting());
            });
        }
    }

    private IEnumerator ShowEffect()
    {
        firstChild.SetActive(true);

        Transform board = firstChild.transform.GetChild(0);
        float fTimer = 0f;
        while (fTimer < 2.2f)
        {
            // The timer rises by 7 per second, so this takes about 0.31 s; the scale overshoots to
            // 1.18 near π/2 and then settles back to about sin(2.2) × 1.18 ≈ 0.95.
            float scale = Mathf.Sin(fTimer) * 1.18f;
            board.localScale = new Vector2(scale, scale);

            // HideEffect starts from this stored value, so the shrink begins at the scale the
            // board was left at.
            fLastTimer = fTimer;
            fTimer += Time.deltaTime * 7.0f;
            yield return new WaitForFixedUpdate();
        }
    }

    private IEnumerator HideEffect()
    {
        Transform board = firstChild.transform.GetChild(0);
        float fTimer = fLastTimer;
        while (fTimer > 0)
        {
            float scale = Mathf.Sin(fTimer) * 1.18f;
            board.localScale = new Vector2(scale, scale);

            // Counting down from about 2.2 passes π/2, so the board briefly grows back to 1.18
            // before shrinking toward zero, and it does this faster than the show.
            fTimer -= Time.deltaTime * 9.0f;
            yield return new WaitForFixedUpdate();
        }

        firstChild.SetActive(false);
    }
}
