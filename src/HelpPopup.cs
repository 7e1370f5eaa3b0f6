/*
 * Help popup that scales its board in and out: Show runs a sine-curve opening and stores an
 * optional callback, and Hide runs the closing from wherever the opening stopped, then deactivates
 * the first child. Start caches and hides that child.
 */
using UnityEngine;
using System.Collections;

public class HelpPopup : Singleton<HelpPopup>
{
    GameObject firstChild;
    System.Action callback;
    /// <summary>
    /// Holds the phase the opening reached, so the closing starts from it.
    /// </summary>
    float fLastTimer = 1.0f;

    void Start()
    {
        firstChild = transform.GetChild(0).gameObject;
        firstChild.SetActive(false);
    }

    void Update()
    {
        if (firstChild.activeInHierarchy
            && Input.GetKeyUp(KeyCode.Escape)
            && Application.platform == RuntimePlatform.Android)
        {
            Hide();
        }
    }

    public void Show(System.Action callback = null)
    {
        StartCoroutine(ShowEffect());

        if (callback != null)
            this.callback = callback;
        else
            this.callback = null;
    }

    public void Hide()
    {
        StartCoroutine(HideEffect());

        // The callback runs at once, before the closing finishes, and is then cleared so it fires
        // only once.
        if(callback != null)
        {
            callback();
            callback = null;
        }
    }

    IEnumerator ShowEffect()
    {
        firstChild.SetActive(true);

        var board = firstChild.transform.GetChild(0);
        float fTimer = 0.0f;

        // The scale is sin(t)*1.18, with t rising by 7 per second; it peaks near 1.18 and ends at
        // about 0.95 after roughly 0.3 seconds.
        while (fTimer < 2.2f)
        {
            float sin = Mathf.Sin(fTimer) * 1.18f;
            board.localScale = new Vector2(sin, sin);
            fLastTimer = fTimer;

            fTimer += Time.deltaTime *7;
            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator HideEffect()
    {
        var board = firstChild.transform.GetChild(0);
        float fTimer = fLastTimer;

        while (fTimer > 0.0f)
        {
            float sin = Mathf.Sin(fTimer) * 1.18f;
            board.localScale = new Vector2(sin, sin);

            fTimer -= Time.deltaTime *9;
            yield return new WaitForFixedUpdate();
        }

        firstChild.SetActive(false);
    }
}
