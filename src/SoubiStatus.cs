using UnityEngine;
using NCMB;

public class SoubiStatus {

	//装備の番号
	public int soubiNumber;
	
	//装備のHP
	public int buki_hp = 0;
	//装備のATK
	public int buki_atk = 0;
	//装備のDEF
	public int buki_def = 0;
	//装備のLUCK
	public int buki_luck = 0;
	
	//装備のHP割合値
	public float buki_hp_rate = 1.0f;
	//装備のATK割合
	public float buki_atk_rate = 1.0f;
	//装備のDEF割合
	public float buki_def_rate = 1.0f;
	//装備のLUCK
	public float buki_luck_rate = 1.0f;
	
	//装備名
	public string bukiName = "装備";
	
	//説明文
	public string disc = "説明無し";
	
	//値段
	public int price = 100;
	
	//開放条件系
	//解放レベル
	public int openLevel;
	
	//レア度
	public int rare_rate = 1;

	//武器のタイプ
	public int equipTypeNumber;

	//イメージ、チェンジするなら変更
	public int imageNumber;

	//その他スキル
	public int otherSkill;
	
}
