/*
 * Map screen: at Start it reads the furthest stage reached, unlocks the area buttons up to it and
 * sets up the gambling stage buttons. An area button opens the stage select window for that area.
 */
using UnityEngine;
using UnityEngine.UI;

//マップ画面
public class MapMaster : SceneMaster {

	//到達した最新のステージ
	[HideInInspector]
	public int newStageNum;

	//ステージ選択ウィンドウ
	public GameObject selectWindow;

	//エリアのボタン（エリア1から順に）
	public GameObject[] areaButtons;

	//ギャンブルステージのボタン
	public GameObject[] gamblingStageButtons;

	// Use this for initialization
	new void Start () {
		base.Start();
		newStageNum = PlayerPrefs.GetInt("NewStageNumber",1);

		//到達したエリアのボタンだけ押せる
		for(int i=0;i<areaButtons.Length;i++){
			// With the default stage 1, only area 0 unlocks (1 > 0); with stage 11, areas 0 and 1
			// unlock (11 > 10).
			areaButtons[i].GetComponent<Button>().interactable = newStageNum > i * 10;
		}

		//ギャンブルステージのボタンを初期化
		foreach(GameObject button in gamblingStageButtons){
			button.GetComponent<StageButton>().GamblingStageButtonInit();
		}
	}

	//エリアのボタン
	public void AreaButton(int areaNumber){
		SoundManager.Instance.PlaySE(0);
		SelectWindow window = selectWindow.GetComponent<SelectWindow>();
		window.areaNumber = areaNumber;
		selectWindow.SetActive(true);
		window.SelectWindowInit();
	}
}
