/*
 * Builds the stage list for one area. SelectWindowInit sets the title, works out how many of the
 * area's stages to show from MapMaster.newStageNum, grows the scroll content to fit, and
 * instantiates one StageButton per stage with its number and name; SelfClose destroys those
 * buttons and hides the window. areaNumber must be set before SelectWindowInit runs, and the names
 * come from a list filled in Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SelectWindow : MonoBehaviour {

		//定数
		private const int BUTTON_MARGIN = 10;
		private MapMaster mapMaster;

		//エリアの番号
		[HideInInspector]
		public int areaNumber;
	
		//ステージプレハブ
		public GameObject stageButtonPrefab;
		public GameObject content;
			
		//ダイアログパネル
		public GameObject dialogPanel;
		
		public GameObject titleTextObject;
		
		//コンテンツサイズ
		private float contentWidth;
		private float buttonWidth;
		private float contentHeight;
		private float buttonHeight;
		
		//ステージリスト
		private List<GameObject> stageList;
		
		//ステージの名前リスト
		private List<string> stageNameList;
		

		private void Awake () {
			SetStageName();
		}
		
		// Use this for initialization
		void Start() {

			
		}
		
		//ステージウィンドウの初期化
		public void SelectWindowInit(){
			Debug.Log("ステージウィンドウ初期化");
			
			//タイトルの名前を変更
			SetTitleName();
			
			
			//セレクトボタンリストを初期化
			stageList = new List<GameObject>();
			
			//新規追加ステージ数を取得
			int newStageNum = GameObject.FindObjectOfType<MapMaster>().newStageNum;
			
			//コンテンツサイズを取得
			contentWidth = content.GetComponent<RectTransform>().sizeDelta.x;
			contentHeight = content.GetComponent<RectTransform>().sizeDelta.y;
			Debug.Log(contentHeight);
			
			//ボタンのサイズを取得
			buttonWidth = stageButtonPrefab.GetComponent<RectTransform>().sizeDelta.x;
			buttonHeight = stageButtonPrefab.GetComponent<RectTransform>().sizeDelta.y;
			
			
			// BUTTON_MARGIN serves both as pixel spacing and as the number of stages per area, so
			// area n holds stages 10n−9 to 10n.
			int stageCount = 0;
			//newStageNumがこのエリアの最終ステージ未満なら新規追加ステージ数表示
			if(newStageNum < BUTTON_MARGIN * areaNumber){
				// While the area's last stage is not reached only newStageNum % 10 buttons show:
				// newStageNum 13 in area 2 gives 3 (stages 11–13); at 20 or more all 10 show for
				// replay.
				stageCount = newStageNum % BUTTON_MARGIN;
			}else{
				//再挑戦用
				stageCount = BUTTON_MARGIN;
			}
			//contentサイズに本数 * 間隔をマージンとして加える
			float newContentHeight = stageCount * (buttonHeight + BUTTON_MARGIN) + BUTTON_MARGIN;
			// The content only grows: 3 buttons of height 100 need 3 × 110 + 10 = 340, used only
			// if larger than the current height.
			if(contentHeight < newContentHeight){
				contentHeight = newContentHeight;
				
			}
			// Each button i is then placed at y = −h/2 − 10 − i(h + 10) under the content and
			// numbered (area − 1) × 10 + i + 1, so area 2, i 0 becomes stage 11 labelled "11.Stage
			// 11".
			content.GetComponent<RectTransform>().sizeDelta = new Vector2(contentWidth,contentHeight);
			
			//ステージ登録開始
			for (int i=0;i<stageCount;i++) {
				//ステージプレハブをインスタンス化
				GameObject stageButton = (GameObject)Instantiate(stageButtonPrefab, this.transform.position, Quaternion.identity);
				
				//Parentをcontentに指定
				stageButton.transform.SetParent(content.transform);
				
				//Parent化で小さくなるため大きさ再指定
				stageButton.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
				
				//Contentからの相対Pos
				stageButton.GetComponent<RectTransform>().localPosition = new Vector3(0,(-buttonHeight / 2) - BUTTON_MARGIN - (i * (buttonHeight + BUTTON_MARGIN)),0);

				//Stagenumberを指定
				stageButton.GetComponent<StageButton>().stageNumber = ((this.areaNumber * BUTTON_MARGIN) - BUTTON_MARGIN + i) + 1;
				
				//Stagenameを指定
				stageButton.GetComponent<StageButton>().stageName = ((this.areaNumber * BUTTON_MARGIN) - BUTTON_MARGIN + i) + 1 + "." + stageNameList[i + ((this.areaNumber - 1) * BUTTON_MARGIN)];
				
				
				//ボタン内の値を更新
				stageButton.GetComponent<StageButton>().StageButtonInit();
				
				//リストに追加
				stageList.Add(stageButton);
			}


		}
	
		// Update is called once per frame
		void Update () {
		
		}
		
		//自身を閉じるボタン
		public void SelfClose(){
		SoundManager.Instance.PlaySE(1);
		// stageList is null until SelectWindowInit first runs, so closing before that only hides
		// the window.
		if(stageList != null){
				foreach (GameObject stageButton in stageList) {
					Destroy(stageButton.gameObject);
				}
			}
			this.gameObject.SetActive(false);
		}
		
		
		//タイトルの変更
		private void SetTitleName(){
			// Areas outside 1–5 leave the title and outline colour unchanged.
			if(areaNumber == 1){		
				titleTextObject.GetComponent<Text>().text = "False truth";
				titleTextObject.GetComponent<Outline>().effectColor = new Color32(0,51,204,255);
			}else if(areaNumber == 2){
				titleTextObject.GetComponent<Text>().text = "Existence proof";
				titleTextObject.GetComponent<Outline>().effectColor = new Color32(204,255,51,255);
				
			}else if(areaNumber == 3){
				titleTextObject.GetComponent<Text>().text = "Crime and Punishment";
				titleTextObject.GetComponent<Outline>().effectColor = new Color32(102,153,0,255);
			}else if(areaNumber == 4){
				titleTextObject.GetComponent<Text>().text = "Universe";
				titleTextObject.GetComponent<Outline>().effectColor = new Color32(102,51,153,255);
			}else if(areaNumber == 5){
				titleTextObject.GetComponent<Text>().text = "Metempsychosis";
				titleTextObject.GetComponent<Outline>().effectColor = new Color32(204,0,0,255);
			}
		}
		
		
		
		//ステージの名前設定
		private void SetStageName(){
			stageNameList = new List<string>();
			// Fifty names cover stages 1–50, that is areas 1–5.
			for (int i= 0; i<50;i++){
				stageNameList.Add("Stage " + (i + 1));
			}
		}
		
}
