/*
 * Saves the ball image number of the equipped armor, looked up in SoubiServer.bouguStatusList by
 * the saved armor index.
 */
using UnityEngine;
using NCMB;

//ボールのステータス
public class UnitStatus {

	//装備している防具のイメージ番号を保存（BallScriptが読む）
	public void SetImageNumber(){
		int bouguNumber = PlayerPrefs.GetInt("NowBukiNumber_Bougu",0);
		PlayerPrefs.SetInt("BallImageNumber",SoubiServer.bouguStatusList[bouguNumber].imageNumber);
	}
}
