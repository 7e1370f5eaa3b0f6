/*
 * Shows a text alert at the local origin at full opacity for a set number of seconds, then each
 * frame eases it up toward y 2000 while fading its alpha to zero. Instance finds the component in
 * the scene on first use and caches it, and OnDestroy clears that cache. Show relies on Start
 * having run so that alertText is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertManager : MonoBehaviour
{
    private Text alertText;

    private static AlertManager instance;

    public static AlertManager Instance
    {
        get
        {
            // If the lookup finds nothing, null is cached, so the ?? retries the lookup on the
            // next access.
            return instance ?? (instance = FindObjectOfType<AlertManager>());
        }
    }

    // Use this for initialization
    void Start()
    {
        alertText = GetComponentInChildren<Text>();
    }

    Vector3 vOrg;
    Vector3 vVel;
    float fVel;
    float fRemainingTime;

    // Update is called once per frame
    void Update()
    {
        // fRemainingTime starts at zero, so until Show is called the alert keeps drifting and
        // fading.
        if (fRemainingTime <= 0)
        {
            transform.localPosition = Vector3.SmoothDamp(transform.localPosition, new Vector3(0f, 2000f, 0f), ref vVel, 0.8f);
            Color c = alertText.color;
            c.a = Mathf.SmoothDamp(c.a, 0f, ref fVel, 0.8f);
            alertText.color = c;
        }
        else
            fRemainingTime -= Time.deltaTime;
    }

    public void Show(string text, float showTime = 1.0f)
    {
        alertText.text = text;
        transform.localPosition = Vector3.zero;

        Color c = alertText.color;
        c.a = 1f;
        alertText.color = c;

        fRemainingTime = showTime;
        // Resetting both damping velocities makes the next fade start from rest instead of
        // carrying speed from the previous one.
        vVel = Vector3.zero;
        fVel = 0f;
    }

    void OnDestroy()
    {
        instance = null;
    }
}
