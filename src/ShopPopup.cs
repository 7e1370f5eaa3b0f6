using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Coin shop popup listing ResourcesManager.shopItems; each item's button buys through Purchaser,
/// and closing the popup shows the home screen again.
/// </summary>
public class ShopPopup : Popup<ShopPopup> {

	/// <summary>
	/// One copy of itemTemplate (children "Icon", "Value" and "Cost") is made here per shop item,
	/// in the order of shopItems.
	/// </summary>
	public Transform itemRoot;
	public GameObject itemTemplate;
	public GameObject completeFx;

	protected override void Start () {
		base.Start();

		ShopItem[] items = ResourcesManager.Instance.shopItems;
		for(int i = 0; i < items.Length; i++){
			GameObject go = Instantiate(itemTemplate);
			go.transform.SetParent(itemRoot, false);
			go.transform.Find("Icon").GetComponent<Image>().sprite = items[i].icon;
			go.transform.Find("Value").GetComponent<Text>().text = items[i].value.ToString();
			go.transform.Find("Cost").GetComponent<Text>().text = items[i].cost;
		}
	}

	protected override void Back(){
		Hide();
	}

	/// <summary>
	/// The shop has a single page of items, so the page asked for only opens it.
	/// </summary>
	public void Show(int page){
		StartCoroutine(ShowEffect());
	}

	public void Hide(){
		StartCoroutine(HideEffect());
		Singleton<HomeManager>.Instance.Show();
	}

	/// <summary>
	/// The button of the index-th listed item.
	/// </summary>
	public void Buy(int index){
		Purchaser.Instance.purchase(ResourcesManager.Instance.shopItems[index].id);
	}

	/// <summary>
	/// Run once the bought coins are added: plays the effect, then the home coin label counts up
	/// to the new total.
	/// </summary>
	public IEnumerator ShowCompleteFX(){
		completeFx.SetActive(false);
		yield return null;

		completeFx.SetActive(true);
		yield return new WaitForSeconds(1.0f);

		completeFx.SetActive(false);
		StartCoroutine(Singleton<HomeManager>.Instance.Counting());
	}
}
