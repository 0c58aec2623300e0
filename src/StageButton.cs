/*
 * Fills a stage button's labels from its public fields and saved best time, and on press opens the
 * SelectWindow's dialog, saving the stage number and passing the cost. The fields must be set
 * before either Init method runs; the gambling variant shows no time and disables the button when
 * crystals run short.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

//ステージボタンを生成して、端末に保存してある
//ステージごとのタイムをボタンに表示する。

public class StageButton : MonoBehaviour {
	//ステージ番号
	public int stageNumber;
	//コスト
	public int stageCost;
	
	//ステージの名前
	public string stageName;

	// Use this for initialization
	void Start (){

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	//ボタンのタイム表示を更新する
	public void StageButtonInit(){
		//ステージ名
		this.transform.FindChild("StageName").GetComponent<Text>().text = stageName;
		
		//ステージのコストが0の場合はテキストの表示を空文字
		if(stageCost != 0){
			this.transform.FindChild("CostText").GetComponent<Text>().text = "COST:" + stageCost + "Crystal";
		}else{
			this.transform.FindChild("CostText").GetComponent<Text>().text = string.Empty;
		}
		
		//ステージナンバーから、保存してあるTimeを取得する
		float time = PlayerPrefs.GetFloat("StageTime" + stageNumber,0);
		// Time is in seconds, and 0 means not cleared; 3725.25 shows 01:02:05:25: hours, minutes,
		// seconds, then the fraction × 99.
		if(time != 0){
			this.transform.FindChild("TimeText").GetComponent<Text>().text = "Best Time:" + String.Format("{0:00}:{1:00}:{2:00}:{3:00}",Math.Floor(time / 3600) , Math.Floor(time / 60 % 60), Math.Floor(time % 60), time % 1 *99);
		}else{
			this.transform.FindChild("TimeText").GetComponent<Text>().text = "Not Clear";
		}
	}
	
	public void GamblingStageButtonInit(){
		//ステージ名
		this.transform.FindChild("StageName").GetComponent<Text>().text = stageName;
		
		//ステージのコストが0の場合はテキストの表示を空文字
		if(stageCost != 0){
			this.transform.FindChild("CostText").GetComponent<Text>().text = "COST:" + stageCost + "Crystal";
		}else{
			this.transform.FindChild("CostText").GetComponent<Text>().text = string.Empty;
		}
		
		//クリスタルの所持量が足りなければボタンを押せなくする
		string itemId = Soomla.Store.StoreInfo.Currencies[0].ItemId;
		int cristalBalance = Soomla.Store.StoreInventory.GetItemBalance(itemId);
        // This only disables; it never re-enables the button.
        if (stageCost > cristalBalance) {
            this.GetComponent<Button>().interactable = false;
        }
	}
	

		
		
	
	//ボタンが押された際呼ばれる。
	public void DialogPanelOpen(){	
		SoundManager.Instance.PlaySE(0);
		//ダイアログパネルを見つけ、アクティブにする。
		GameObject dialogPanel = GameObject.FindObjectOfType<SelectWindow>().dialogPanel;
		dialogPanel.SetActive(true);
		
		//テキストを変更する
		dialogPanel.GetComponent<StageDialog>().ChangeText("Do you want to challenge?\n[ " + stageName + " ]");
		
		//PlayerPrefsが保存するStagenumberを変える
		PlayerPrefs.SetInt("NowStageNumber",stageNumber);
		//コストはゲーム開始時に払う
		dialogPanel.GetComponent<StageDialog>().stageCost = stageCost;
	}
}
