/*
 * Lets the player spend saved EXP raising four ball stats in a pending session. KisoPanelInit
 * loads EXP, levels and base stats from PlayerPrefs and zeroes the pending counts, each SetUp_
 * method takes its cost from the in-memory ex and raises a count and a level, and DecideButton
 * writes everything back and reloads. Nothing is saved before DecideButton, so cancelling just
 * reloads from PlayerPrefs and the pending purchases vanish. The decide and cancel buttons stay
 * hidden until the first purchase of a session.
 */
using UnityEngine;
using UnityEngine.UI;

public class KisoPanel : MonoBehaviour {
	//レート
	private const int RATE_HP = 8; 
	/// <summary>
	/// Per-level gains (HP gains 8): the saved stat is base + count × rate, so three HP ups on a
	/// base of 10 save 34.
	/// </summary>
	private const int RATE_ATK = 1;
	private const int RATE_DEF = 1; 
	private const int RATE_LUCK = 1; 
	
	
	/// <summary>
	/// HP, ATK and DEF cost COST × current level (level 1 to 2 costs 100, 2 to 3 costs 200); LUCK
	/// costs LUCK_COST × level², so at level 2 it costs 3996.
	/// </summary>
	private const int COST = 100;
	private const int LUCK_COST = 999;
	
	//テキスト
	public GameObject xp_text;
	public GameObject hp_text;
	public GameObject atk_text;
	public GameObject def_text;
	public GameObject luck_text;
	
	public GameObject rate_hpText;
	public GameObject rate_atkText;
	public GameObject rate_defText;
	public GameObject rate_luckText;
	
	public GameObject hp_costText;
	public GameObject atk_costText;
	public GameObject def_costText;
	public GameObject luck_costText;
	
	//ボタン
	public GameObject hpButton;
	public GameObject atkButton;
	public GameObject defButton;
	public GameObject luckButton;
	
	//レベルアップ回数
	private int hpCount;
	/// <summary>
	/// Level-ups bought since the last KisoPanelInit; they only reach the saved stats through
	/// DecideButton.
	/// </summary>
	private int atkCount;
	private int defCount;
	private int luckCount;

	//ユーザーステータスの基本値
	private int hp;
	private int atk;
	private int def;
	private int luck;
	
	//ユーザーステータスのレベル
	private int hpLevel;
	private int atkLevel;
	private int defLevel;
	private int luckLevel;
	
	public GameObject canselButton;
	public GameObject decideButton;
	
	private GameObject statusMaster;
	GameObject headerAndFooter;
	
	//所持しているExの数
	[HideInInspector]
	public int ex;
	
	// Use this for initialization
	void Start () {
		// DecideButton needs both objects, found by name once in Start, so they must exist when
		// the panel starts.
		statusMaster = GameObject.Find("StatusMaster");
		headerAndFooter = GameObject.Find("Canvas/HeaderAndFooter");
		KisoPanelInit();
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Commits the session: reduced ex, raised levels and base + count × rate are saved, then
	/// KisoPanelInit reloads them and resets the counts to 0 so the gain is not added twice, and
	/// the status and header texts are refreshed from the new values.
	/// </summary>
	public void DecideButton(){
		SoundManager.Instance.PlaySE(9);
		//Exを保存
		PlayerPrefs.SetInt("User_EX",ex);
		
		//レベルを保存
		PlayerPrefs.SetInt("Level_HP",hpLevel);
		PlayerPrefs.SetInt("Level_ATK",atkLevel);
		PlayerPrefs.SetInt("Level_DEF",defLevel);
		PlayerPrefs.SetInt("Level_LUCK",luckLevel);
		
		//ステータスを保存
		PlayerPrefs.SetInt("Ball_HP",hp + hpCount * RATE_HP);
		PlayerPrefs.SetInt("Ball_ATK",atk + atkCount * RATE_ATK);
		PlayerPrefs.SetInt("Ball_DEF",def + defCount * RATE_DEF);
		PlayerPrefs.SetInt("Ball_LUCK",luck + luckCount * RATE_LUCK);
		
		KisoPanelInit();
		statusMaster.GetComponent<StatusMaster>().TextInit();
		headerAndFooter.GetComponent<HeaderScript>().HeaderTextInit();
	}
	
	private void ExTextUpDate(){
		//所持Exの表示を更新
		xp_text.GetComponent<Text>().text = ex + " EXP";
	}
	
	//値の初期化
	public void KisoPanelInit(){
		// Hidden again at each reload; AllLevelUpButtonCheck shows them after a purchase.
		decideButton.SetActive(false);
		canselButton.SetActive(false);
		//所持Ex
		ex = PlayerPrefs.GetInt("User_EX",0);
		xp_text.GetComponent<Text>().text = ex + " EXP";
		
		//現在のレベル
		hpLevel = PlayerPrefs.GetInt("Level_HP",1);
		atkLevel = PlayerPrefs.GetInt("Level_ATK",1);
		defLevel = PlayerPrefs.GetInt("Level_DEF",1);
		luckLevel = PlayerPrefs.GetInt("Level_LUCK",1);
		
		
		//レベルアップコストの設定
		hp_costText.GetComponent<Text>().text = "Ex cost:" + COST * hpLevel;
		atk_costText.GetComponent<Text>().text = "Ex cost:" + COST * atkLevel;
		def_costText.GetComponent<Text>().text = "Ex cost:" + COST * defLevel;
		// LUCK cost grows with the square of the level: level 3 shows 999 × 9 = 8991.
		luck_costText.GetComponent<Text>().text = "Ex cost:" + LUCK_COST * luckLevel * luckLevel;
		
		
		//基礎パラメーターの設定
		hp = PlayerPrefs.GetInt("Ball_HP",10);
		// Defaults when nothing is saved: HP 10, ATK 1, DEF 0, LUCK 0; levels default to 1 and EXP
		// to 0.
		atk = PlayerPrefs.GetInt("Ball_ATK",1);
		def = PlayerPrefs.GetInt("Ball_DEF",0);
		luck = PlayerPrefs.GetInt("Ball_LUCK",0);
		
		hp_text.GetComponent<Text>().text = hp + string.Empty;
		atk_text.GetComponent<Text>().text = atk + string.Empty;
		def_text.GetComponent<Text>().text = def + string.Empty;
		luck_text.GetComponent<Text>().text = luck + string.Empty;
		
		//エクスを計算して、遷移レベルアップができるかチェック
		LevelUpButtonCheck(hpLevel,hpButton);
		LevelUpButtonCheck(atkLevel,atkButton);
		LevelUpButtonCheck(defLevel,defButton);
		LevelUpButtonCheck_Luck(luckLevel,luckButton);
		
		//レベルアップ回数を初期化
		hpCount = 0;
		atkCount = 0;
		defCount = 0;
		luckCount= 0;
		
		//レートのテキストは最初は空欄
		rate_hpText.GetComponent<Text>().text = string.Empty;
		rate_atkText.GetComponent<Text>().text =string.Empty;
		rate_defText.GetComponent<Text>().text = string.Empty;
		rate_luckText.GetComponent<Text>().text = string.Empty;
	}
	
	public void KisoUpCanselButton(){
		SoundManager.Instance.PlaySE(1);
		KisoPanelInit();
	}
	
	/// <summary>
	/// Enables the button only when ex covers 999 × level²; at level 2 with 3995 EXP it stays
	/// disabled.
	/// </summary>
	public void LevelUpButtonCheck_Luck(int level,GameObject button){
		if(ex < LUCK_COST * level * level){
			button.GetComponent<Button>().interactable = false;
		}else{
			button.GetComponent<Button>().interactable = true;
		}
	}
	
	/// <summary>
	/// Uses the current level, which may already be raised this session, against the remaining ex.
	/// </summary>
	public void LevelUpButtonCheck(int level,GameObject button){
		if(ex < COST * level){
			button.GetComponent<Button>().interactable = false;
		}else{
			button.GetComponent<Button>().interactable = true;
		}
	}
	
	/// <summary>
	/// Spending ex can make other stats unaffordable, so all four buttons are rechecked after any
	/// purchase, and decide/cancel appear because there are now pending changes.
	/// </summary>
	private void AllLevelUpButtonCheck(){
		LevelUpButtonCheck(hpLevel,hpButton);
		LevelUpButtonCheck(atkLevel,atkButton);
		LevelUpButtonCheck(defLevel,defButton);
		LevelUpButtonCheck_Luck(luckLevel,luckButton);
		decideButton.SetActive(true);
		canselButton.SetActive(true);
	}
	
	public void SetUp_HP(){
		SoundManager.Instance.PlaySE(6);
		// Example: ex 250 at level 2 costs 200, leaving 50 at level 3; the next cost label reads
		// 300 and the gain label "+ 8".
		if(ex >= COST * hpLevel){
			ex -= COST * hpLevel;
			ExTextUpDate();
			hpCount++;
			hpLevel++;
			
			hp_costText.GetComponent<Text>().text = "Ex cost:" + COST * hpLevel;
			rate_hpText.GetComponent<Text>().text ="+ " + hpCount * RATE_HP;
			
			AllLevelUpButtonCheck();
		}
	}

	public void SetUp_ATK(){
		SoundManager.Instance.PlaySE(6);
		if(ex >= COST * atkLevel){
			ex -= COST * atkLevel;
			ExTextUpDate();
			atkCount++;
			atkLevel++;
			
			atk_costText.GetComponent<Text>().text = "Ex cost:" + COST * atkLevel;
			rate_atkText.GetComponent<Text>().text = "+ " + atkCount * RATE_ATK + string.Empty;
			
			AllLevelUpButtonCheck();
		}
	}
	
	public void SetUp_DEF(){
		SoundManager.Instance.PlaySE(6);
		if(ex >= COST * defLevel){
			ex -= COST * defLevel;
			ExTextUpDate();
			defCount++;
			defLevel++;
			
			def_costText.GetComponent<Text>().text = "Ex cost:" + COST * defLevel;
			rate_defText.GetComponent<Text>().text = "+ " + defCount * RATE_DEF + string.Empty;
			
			AllLevelUpButtonCheck();
		}
	}
	
	public void SetUp_LUCK(){
		SoundManager.Instance.PlaySE(6);
		// Same flow as the other stats but with the squared cost; at level 1 with 1500 EXP, ex
		// drops to 501 and the next cost shows 3996.
		if(ex >= LUCK_COST * luckLevel * luckLevel){
			ex -= LUCK_COST * luckLevel * luckLevel;
			ExTextUpDate();
			luckCount++;
			luckLevel++;
			
			luck_costText.GetComponent<Text>().text = "Ex cost:" + LUCK_COST * luckLevel * luckLevel;
			rate_luckText.GetComponent<Text>().text = "+ " + luckCount * RATE_LUCK + string.Empty;
			
			AllLevelUpButtonCheck();
		}
	}
	
	/// <summary>
	/// Hiding neither saves nor clears the pending purchases.
	/// </summary>
	public void SelfClose(){
		SoundManager.Instance.PlaySE(1);
		this.gameObject.SetActive(false);
	}
}
