using UnityEngine;

//各画面のマスターの基底クラス
public class SceneMaster : MonoBehaviour {

	// Use this for initialization
	protected void Start () {
		//ステージで拾うゴールドとExは0から
		CoinScript.stageCoin = 0;
		ExScript.stageEx = 0;
	}

	//シーンを切り替える
	public virtual void SceneChanger(string sceneName){
		Application.LoadLevel(sceneName);
	}
}
