/*
 * Confirms starting a stage: GameStart loads "Game" + n for stage numbers up to 1000, while above
 * 1000 it charges stageCost in crystals and loads "Gambling" + (n − 1000), so 1002 loads
 * Gambling2.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageDialog : MonoBehaviour {

	public GameObject text;
	
	//挑戦するステージのコスト
	[HideInInspector]
	public int stageCost;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	//テキストを変更する
	public void ChangeText(string s){
		text.GetComponent<Text>().text = s;
	}
	
	//ゲームをスタートさせるボタン
	public void GameStart(){
		SoundManager.Instance.PlaySE(0);
		//ステージナンバーを取得
		int stageNumber = PlayerPrefs.GetInt("NowStageNumber",1);
		if(stageNumber <= 1000){
			Application.LoadLevel("Game" + stageNumber);
		}else if(stageNumber > 1000){
			Soomla.Store.Example.ShopManager.AddCristal(-stageCost);
			Application.LoadLevel ("Gambling" + (stageNumber - 1000));
		} 
	}
	
	//自身を閉じるボタン
	public void SelfClose(){
		SoundManager.Instance.PlaySE(1);
		this.gameObject.SetActive(false);
		
	}
}
