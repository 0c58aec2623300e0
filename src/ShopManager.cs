/*
 * Registers the crystal as the store's one virtual currency when it awakes, keeps its object
 * across scenes, and raises or lowers the crystal balance through AddCristal.
 */
using UnityEngine;

namespace Soomla.Store.Example {

	//ストアにクリスタルを登録して、増減させる
	public class ShopManager : MonoBehaviour, IStoreAssets {

		//ゲーム内通貨のクリスタル
		public const string CRISTAL_CURRENCY_ITEM_ID = "cristal_currency";
		public static VirtualCurrency CRISTAL_CURRENCY = new VirtualCurrency("Cristal","",CRISTAL_CURRENCY_ITEM_ID);

		void Awake () {
			DontDestroyOnLoad(this.gameObject);
			SoomlaStore.Initialize(this);
		}

		public VirtualCurrency[] GetCurrencies(){
			return new VirtualCurrency[]{CRISTAL_CURRENCY};
		}

		//クリスタルを増やす（支払いは負の数）
		public static void AddCristal(int count){
			// A positive count is given; anything else is taken as its negation, so -5 takes 5 and
			// 0 takes 0.
			if(count > 0){
				StoreInventory.GiveItem(CRISTAL_CURRENCY_ITEM_ID,count);
			}else{
				StoreInventory.TakeItem(CRISTAL_CURRENCY_ITEM_ID,-count);
			}
		}
	}
}
