/*
 * Shows the ball's four stats on the status screen. Each stat is its saved base value plus the
 * bonuses of every equipment kind, multiplied by the product of their rates. Waking starts a new
 * equipment fetch whenever no earlier fetch has reached the finished state 1, which includes one
 * still running or failed.
 */
using UnityEngine;
using UnityEngine.UI;
using NCMB;

//ステータス画面
public class StatusMaster : SceneMaster {

	//テキスト
	public GameObject hp_text;
	public GameObject atk_text;
	public GameObject def_text;
	public GameObject luck_text;

	void Awake () {
		//装備がまだ読み込まれていなければ取得する
		if(SoubiServer.soubiLoadedCheckNumber != 1){
			new SoubiServer().FetchSoubi();
		}
	}

	// Use this for initialization
	new void Start () {
		base.Start();
		TextInit();
	}

	//ボールのステータスを表示
	public void TextInit(){
		hp_text.GetComponent<Text>().text = Status("HP",PlayerPrefs.GetInt("Ball_HP",10)) + string.Empty;
		atk_text.GetComponent<Text>().text = Status("ATK",PlayerPrefs.GetInt("Ball_ATK",1)) + string.Empty;
		def_text.GetComponent<Text>().text = Status("DEF",PlayerPrefs.GetInt("Ball_DEF",0)) + string.Empty;
		luck_text.GetComponent<Text>().text = Status("LUCK",PlayerPrefs.GetInt("Ball_LUCK",0)) + string.Empty;
	}

	//基礎値に装備している武器、防具、アクセの値を足して、割合を掛ける
	private int Status(string statusName,int baseValue){
		float value = baseValue;
		float rate = 1.0f;
		foreach(string kind in SoubiScript.SOUBI_KINDS){
			value += PlayerPrefs.GetInt(kind + "_" + statusName,0);
			rate *= PlayerPrefs.GetFloat(kind + "_" + statusName + "_RATE",1.0f);
		}
		// Example: base HP 10 with bonuses summing to 8 and a combined rate of 1.5 gives (10 + 8)
		// × 1.5 = 27, and the cast drops any fraction.
		return (int)(value * rate);
	}
}
