/*
 * Builds the scrollable list for one equipment category, marks the equipped item and handles
 * buying. soubiPanelNumber (0, 1 or 2) selects which shared list on NCMB.SoubiServer is used and
 * which PlayerPrefs keys are read and written. Start creates a SoubiScript row for each item whose
 * openLevel is within the saved stage number, then restores the saved selection through BukiSet.
 * ConsumeDialog picks crystal or gold payment and prepares the dialog, and Buy charges, marks the
 * item owned and equips it, using the gold balance ConsumeDialog read, so ConsumeDialog must run
 * first. Indices passed to BukiSet and Buy are positions in bukiList.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SoubiContentPanel : MonoBehaviour {

	//---定数---//
	private const int SOUBI_MARGIN = 20;
	//---定数---//
	
	//装備パネルの番号
	public int soubiPanelNumber;
	
	private GameObject statusMaster;
	
	//装備のプレハブ
	public GameObject soubiPrefab;
	
	//エリアのサイズ
	private float contentWidth;
	private float contentHeight;
	
	//武器のサイズ
	private float soubiContentWidth;
	private float soubiContentHeight;
	
	//今選択している武器番号
	public int nowBukiNumber;
	
	//確認ダイアログ
	public GameObject consumeDialog;
	
	//武器オブジェクトのリスト
	private List<GameObject> bukiList;

	private int kariMount = 10;
	
	/// <summary>
	/// Gold balance captured by ConsumeDialog; Buy subtracts the price from this value instead of
	/// reading it again.
	/// </summary>
	private int userCoin;

	private List<SoubiStatus> soubiStatusList;
	
	// Use this for initialization
	void Start () {
		statusMaster = GameObject.Find("StatusMaster");
		//確認ダイアログをまず非表示
		consumeDialog.SetActive(false);

		//武器リストを初期化
		bukiList = new List<GameObject>();
		
		//Contentのサイズを取得
		contentWidth = GetComponent<RectTransform>().sizeDelta.x;
		contentHeight = GetComponent<RectTransform>().sizeDelta.y;

		//ステータスリストを取得
		if(soubiPanelNumber == 0){
			// Panel numbers 0, 1 and 2 each share one list from NCMB.SoubiServer with other users
			// of that class.
			soubiStatusList = NCMB.SoubiServer.bukiStatusList;
		}else if(soubiPanelNumber == 1){
			soubiStatusList = NCMB.SoubiServer.bouguStatusList;
		}else if(soubiPanelNumber == 2){
			soubiStatusList = NCMB.SoubiServer.akuseStatusList;
		}

		//武器のサイズを取得
		soubiContentHeight = soubiPrefab.GetComponent<RectTransform>().sizeDelta.y;
		
		//現在プレイするステージナンバー
		int nowStageNumber = PlayerPrefs.GetInt("NewStageNumber",1);
		//ステージナンバーで分岐して保有してある武器数を変える
		int usableBukiCount = 0;
		// An item is shown when its openLevel is at most the saved stage number, which defaults to
		// 1.
		for(int i=0;i < soubiStatusList.Count;i++){
			if(soubiStatusList[i].openLevel <= nowStageNumber){
				usableBukiCount++;
			}
		}
		//Contentサイズを変更、新規追加分武器 * 武器の高さ + マージンを足してContentサイズに足す
		float newContentHeight = usableBukiCount * (soubiContentHeight + SOUBI_MARGIN) + SOUBI_MARGIN;
		// Content never shrinks below its design size; 4 items of height 80 need 4 × 100 + 20 =
		// 420.
		if(contentHeight > newContentHeight){
			newContentHeight = contentHeight;
		}
		GetComponent<RectTransform>().sizeDelta = new Vector2(contentWidth,newContentHeight);
		
		//武器リストを生成開始
		for(int i=0;i <  soubiStatusList.Count;i++){
			
			// Rows are placed by i, the index in the full status list, while bukiList holds only
			// the shown rows in order.
			if(soubiStatusList[i].openLevel <= nowStageNumber){
				
				
				
				
				//Prefabをインスタンス化
				GameObject newSoubi = (GameObject)Instantiate(soubiPrefab,transform.position,Quaternion.identity);
				//Parentに入れる
				newSoubi.transform.SetParent(this.transform);
				//Parent化で小さくなるので、Scaleを１にしておく
				newSoubi.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
				//Viewに合わせて表示位置決定
				newSoubi.GetComponent<RectTransform>().localPosition = new Vector3(0,(-soubiContentHeight / 2) - SOUBI_MARGIN - (i * (soubiContentHeight + SOUBI_MARGIN)),0);
				
				//武器の背景色を設定
				newSoubi.GetComponent<Image>().color = new Color32(255,255,255,255);
				
				
				// Each row gets this panel and its soubiNumber before SetStatus fills it from the
				// status entry.
				newSoubi.GetComponent<SoubiScript>().buki_content = this.gameObject;
				
				//武器の番号を設定
				newSoubi.GetComponent<SoubiScript>().bukiNumber = soubiStatusList[i].soubiNumber;
				
				//武器リストに現在のオブジェクトを入れる
				bukiList.Add(newSoubi);
				//Bukiscriptに値を反映する
				newSoubi.GetComponent<SoubiScript>().SetStatus(soubiStatusList[i]);

			}

		}
				Debug.Log(contentWidth);
		//武器パネルから渡された、番号の装備を装着する
		
		//装備番号は保存されているので、そこから読み出し
		if(soubiPanelNumber == 0){
			// The saved selection per category defaults to 0, the first shown row.
			nowBukiNumber = PlayerPrefs.GetInt("NowBukiNumber_Buki",0);
		}else if(soubiPanelNumber == 1){
			nowBukiNumber = PlayerPrefs.GetInt("NowBukiNumber_Bougu",0);
		}else if(soubiPanelNumber == 2){
			nowBukiNumber = PlayerPrefs.GetInt("NowBukiNumber_Akuse",0);
		}
		// Restoring through BukiSet also re-saves the selection and refreshes the ball image.
		BukiSet(nowBukiNumber);
	}
	
	private void LoadBukiStatus(){
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	//装備を選択した際に呼ばれる
	public void BukiSet(int num){
		// The previously saved index is read first so its highlight can be cleared before the new
		// row is coloured.
		int bukiPrefsNumber = 0;
		//得ているBukiのステータスの状態によって値を変更して保存する。
		if(soubiPanelNumber == 0){
			bukiPrefsNumber = PlayerPrefs.GetInt("NowBukiNumber_Buki",0);
		}else if(soubiPanelNumber == 1){
			bukiPrefsNumber = PlayerPrefs.GetInt("NowBukiNumber_Bougu",0);
		}else if(soubiPanelNumber == 2){
			bukiPrefsNumber = PlayerPrefs.GetInt("NowBukiNumber_Akuse",0);
		}
		//前の装備の色を元に戻す
		bukiList[bukiPrefsNumber].GetComponent<Image>().color = new Color32(255,255,255,255);
		
		//武器の背景色を設定
		bukiList[num].GetComponent<Image>().color = new Color32(204,255,153,255);
		
		//合っている項目を設定
		nowBukiNumber = num;
		
		
		//得ているBukiのステータスの状態によって値を変更して保存する。
		if(soubiPanelNumber == 0){
			PlayerPrefs.SetInt("NowBukiNumber_Buki",nowBukiNumber);
		}else if(soubiPanelNumber == 1){
			// Only category 1 changes the ball look: it calls UnitStatus.SetImageNumber after
			// saving, then reloads the image of the object named "StatusBall".
			PlayerPrefs.SetInt("NowBukiNumber_Bougu",nowBukiNumber);
			
			//画像なども変更する
			UnitStatus u = new UnitStatus();
			u.SetImageNumber();
			
			//ステータススクリーンのボールも変更する
			GameObject.Find("StatusBall").GetComponent<BallScript>().SetBallImage();
			
		}else if(soubiPanelNumber == 2){
			PlayerPrefs.SetInt("NowBukiNumber_Akuse",nowBukiNumber);
		}
		
		//ステータス計算も始める
		bukiList[num].GetComponent<SoubiScript>().SaveBuki();
		
		//ボールの画像も変更
		GameObject.FindObjectOfType<BallScript>().SetBallImage();
	}
	
	//ダイアログで購入確認
	public void ConsumeDialog(int price,string name){
		SoundManager.Instance.PlaySE(0);
		//ユーザーの持金を取得
		userCoin = PlayerPrefs.GetInt("User_COIN",1000);
        //クリスタルの所持量表示
        string itemId = Soomla.Store.StoreInfo.Currencies[0].ItemId;
        // Gold defaults to 1000 when nothing is saved; crystals are the balance of the first
        // currency in the Soomla store.
        int cristalBalance = Soomla.Store.StoreInventory.GetItemBalance(itemId);


        /*1000未満かつ10の倍数でないPriceはクリスタルで支払う*/
        if (price < 1000 && price % 10 != 0) {
            // Prices below 1000 that are not multiples of 10 are crystal prices: 95 and 999 are
            // crystal, 150 and 1000 are gold.
            if (cristalBalance < price)
            {
                //お金が足りない場合は警告を出すだけ。
                consumeDialog.transform.FindChild("Text").GetComponent<Text>().text = "Crystal is not enough...";
                // When short, the dialog shows only the OK button in place of Yes and No.
                consumeDialog.transform.FindChild("YesButton").gameObject.SetActive(false);
                consumeDialog.transform.FindChild("NoButton").gameObject.SetActive(false);
                consumeDialog.transform.FindChild("OKButton").gameObject.SetActive(true);
            }
            else
            {
                //ダイアログのテキストに入れる
                consumeDialog.transform.FindChild("Text").GetComponent<Text>().text = name + "\n" + price + "Crystal.";
                consumeDialog.transform.FindChild("YesButton").gameObject.SetActive(true);
                consumeDialog.transform.FindChild("NoButton").gameObject.SetActive(true);
                consumeDialog.transform.FindChild("OKButton").gameObject.SetActive(false);
            }
        } else {
            /*それ以外のPriceはゴールドで支払うので、ゴールドによって判定する*/
            if (userCoin < price)
            {
                //お金が足りない場合は警告を出すだけ。
                consumeDialog.transform.FindChild("Text").GetComponent<Text>().text = "Gold is not enough...";
                consumeDialog.transform.FindChild("YesButton").gameObject.SetActive(false);
                consumeDialog.transform.FindChild("NoButton").gameObject.SetActive(false);
                consumeDialog.transform.FindChild("OKButton").gameObject.SetActive(true);
            }
            else
            {
                //ダイアログのテキストに入れる
                consumeDialog.transform.FindChild("Text").GetComponent<Text>().text = name + "\n" + price + "Gold.";
                consumeDialog.transform.FindChild("YesButton").gameObject.SetActive(true);
                consumeDialog.transform.FindChild("NoButton").gameObject.SetActive(true);
                consumeDialog.transform.FindChild("OKButton").gameObject.SetActive(false);
            }
        }

		//組み込みが完了できたらダイアログを表示
		consumeDialog.SetActive(true);
	}
	
	
	//武器を買う
	public void Buy(){
		// Buys the row at nowBukiNumber, so it must point at the item being bought; the price is
		// read again from that row and classified by the same rule as ConsumeDialog.
		SoundManager.Instance.PlaySE(0);
		//値段を取得
		int price = bukiList[nowBukiNumber].GetComponent<SoubiScript>().soubiStatus.price;
		Debug.Log("購入したのときのなうぶきなんばー"+nowBukiNumber+"値段は"+price);
        if (price < 1000 && price % 10 != 0) {
            // Crystals are taken by adding a negative amount; gold is written back as the userCoin
            // read in ConsumeDialog minus the price.
            Soomla.Store.Example.ShopManager.AddCristal(-price);
            GameObject.FindObjectOfType<HeaderScript>().HeaderTextInit();
        } else {
            //お金を差し引く処理を追加する
            PlayerPrefs.SetInt("User_COIN",userCoin - price);
        }
		
		//ヘッダーに反映する
		GameObject.FindObjectOfType<HeaderScript>().HeaderTextInit();

		consumeDialog.SetActive(false);
		
		//所持フラグをオンにする
		if(soubiPanelNumber == 0){
			// Ownership is stored per category and index, e.g. BuyCheck_Buki3 = 1.
			PlayerPrefs.SetInt("BuyCheck_Buki" + nowBukiNumber,1);
		}else if(soubiPanelNumber == 1){
			PlayerPrefs.SetInt("BuyCheck_Bougu" + nowBukiNumber,1);
		}else if(soubiPanelNumber == 2){
			PlayerPrefs.SetInt("BuyCheck_Akuse" + nowBukiNumber,1);
		}
		
		//武器を開示
		bukiList[nowBukiNumber].GetComponent<SoubiScript>().OpenStatus();
	
		//武器を装着する
		BukiSet(nowBukiNumber);
	}
	
	public void CloseDialog(){
		SoundManager.Instance.PlaySE(1);
		consumeDialog.SetActive(false);
	}
}
