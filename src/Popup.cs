using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the popups that share the bounce: the first child is the panel, its first child the
/// board that scales in on show and back out on hide.
/// </summary>
public class Popup<T> : Singleton<T> where T : MonoBehaviour {

	protected GameObject firstChild;

	private float fLastTimer = 1;

	protected virtual void Start () {
		firstChild = transform.GetChild(0).gameObject;
		firstChild.SetActive(false);
	}

	/// <summary>
	/// The Android back key runs Back while the popup is shown.
	/// </summary>
	protected virtual void Update () {
		if(firstChild.activeInHierarchy && Input.GetKeyUp(KeyCode.Escape) && Application.platform == RuntimePlatform.Android){
			Back();
		}
	}

	/// <summary>
	/// What the back key does; by default nothing.
	/// </summary>
	protected virtual void Back(){
	}

	/// <summary>
	/// Scale is sin(t) * 1.18 as t goes from 0 to 2.2 at 7 units per second: it overshoots, then
	/// settles, as in the other popups.
	/// </summary>
	protected IEnumerator ShowEffect(){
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

	/// <summary>
	/// Runs the curve back from where showing reached, at 9 units per second.
	/// </summary>
	protected IEnumerator HideEffect(){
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
