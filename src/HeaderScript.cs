/*
 * Fills the header texts at Start with the saved gold and Ex and the store's crystal balance;
 * HeaderTextInit can be called again to refresh them.
 */
using UnityEngine;
using UnityEngine.UI;

//ヘッダーに所持ゴールド、Ex、クリスタルを表示
public class HeaderScript : MonoBehaviour {

	//テキスト
	public GameObject coinText;
	public GameObject exText;
	public GameObject cristalText;

	// Use this for initialization
	void Start () {
		HeaderTextInit();
	}

	public void HeaderTextInit(){
		// With nothing saved, the header shows 1000 Gold and 0 EXP.
		coinText.GetComponent<Text>().text = PlayerPrefs.GetInt("User_COIN",1000) + " Gold";
		exText.GetComponent<Text>().text = PlayerPrefs.GetInt("User_EX",0) + " EXP";
		//クリスタルの所持量
		string itemId = Soomla.Store.StoreInfo.Currencies[0].ItemId;
		cristalText.GetComponent<Text>().text = Soomla.Store.StoreInventory.GetItemBalance(itemId) + " Crystal";
	}
}
