/*
 * One row of an equipment list. SetStatus stores the item's stats and shows its name and price,
 * revealing the stats only for owned items. Pressing the row equips an owned item through its
 * panel, or else hands the item number to the panel and opens a purchase dialog. Ownership and the
 * kind string depend on the panel's number, which indexes SOUBI_KINDS, so buki_content and
 * bukiNumber must be set before SetStatus or a press.
 */
using UnityEngine;
using UnityEngine.UI;

//装備リストの一行
public class SoubiScript : MonoBehaviour {

	//装備の種類（装備パネルの番号順）
	public static readonly string[] SOUBI_KINDS = {"Buki","Bougu","Akuse"};

	//この行がある装備パネル
	[HideInInspector]
	public GameObject buki_content;

	//装備の番号
	[HideInInspector]
	public int bukiNumber;

	//装備のステータス
	[HideInInspector]
	public SoubiStatus soubiStatus;

	//ステータスを設定して、名前と値段を表示
	public void SetStatus(SoubiStatus status){
		soubiStatus = status;
		transform.FindChild("NameText").GetComponent<Text>().text = status.bukiName;
		transform.FindChild("PriceText").GetComponent<Text>().text = "Price:" + status.price;
		transform.FindChild("StatusText").GetComponent<Text>().text = "???";
		//持っている装備だけ値を開示
		if(IsOwned()){
			OpenStatus();
		}
	}

	//装備の値を開示
	public void OpenStatus(){
		transform.FindChild("StatusText").GetComponent<Text>().text = "HP+" + soubiStatus.buki_hp + " ATK+" + soubiStatus.buki_atk + " DEF+" + soubiStatus.buki_def + " LUCK+" + soubiStatus.buki_luck;
	}

	//ボタンが押された際呼ばれる
	public void SoubiButton(){
		SoubiContentPanel panel = buki_content.GetComponent<SoubiContentPanel>();
		if(IsOwned()){
			panel.BukiSet(bukiNumber);
		}else{
			//買う装備の番号をパネルに渡して確認ダイアログ
			panel.nowBukiNumber = bukiNumber;
			panel.ConsumeDialog(soubiStatus.price,soubiStatus.bukiName);
		}
	}

	//装備した値を種類ごとに保存して、ステータスを表示し直す
	public void SaveBuki(){
		// Keys take the kind as a prefix, so a Bougu row writes Bougu_HP and the other Bougu keys,
		// replacing that kind's earlier values; the refresh that follows needs a StatusMaster in
		// the scene.
		string kind = Kind();
		PlayerPrefs.SetInt(kind + "_HP",soubiStatus.buki_hp);
		PlayerPrefs.SetInt(kind + "_ATK",soubiStatus.buki_atk);
		PlayerPrefs.SetInt(kind + "_DEF",soubiStatus.buki_def);
		PlayerPrefs.SetInt(kind + "_LUCK",soubiStatus.buki_luck);
		PlayerPrefs.SetFloat(kind + "_HP_RATE",soubiStatus.buki_hp_rate);
		PlayerPrefs.SetFloat(kind + "_ATK_RATE",soubiStatus.buki_atk_rate);
		PlayerPrefs.SetFloat(kind + "_DEF_RATE",soubiStatus.buki_def_rate);
		PlayerPrefs.SetFloat(kind + "_LUCK_RATE",soubiStatus.buki_luck_rate);
		GameObject.FindObjectOfType<StatusMaster>().TextInit();
	}

	//持っているか（0番は最初から持っている）
	private bool IsOwned(){
		// Item 0 is always owned; item 3 of the Buki panel, for example, counts as owned only when
		// BuyCheck_Buki3 is 1.
		return bukiNumber == 0 || PlayerPrefs.GetInt("BuyCheck_" + Kind() + bukiNumber,0) == 1;
	}

	private string Kind(){
		return SOUBI_KINDS[buki_content.GetComponent<SoubiContentPanel>().soubiPanelNumber];
	}
}
