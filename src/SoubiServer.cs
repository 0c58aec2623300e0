/*
 * Fills the shared status lists for weapons, armour and accessories from the backend classes Buki,
 * Bougu and Akuse, each sorted by soubiNumber. Each answer replaces its list.
 * soubiLoadedCheckNumber becomes 1 only when all three kinds answer without error. An error sets
 * it to 2, and a later answer in the same round cannot undo that, because the failed kind never
 * raises loadedCount to 3.
 */
using System.Collections.Generic;
using UnityEngine;

namespace NCMB {

	//装備をサーバーから取得する
	public class SoubiServer {

		//装備の種類ごとのステータス（soubiNumber順）
		public static List<SoubiStatus> bukiStatusList = new List<SoubiStatus>();
		public static List<SoubiStatus> bouguStatusList = new List<SoubiStatus>();
		public static List<SoubiStatus> akuseStatusList = new List<SoubiStatus>();

		//0:取得中 1:取得完了 2:エラー
		public static int soubiLoadedCheckNumber;
		public static bool isLoaded;

		//取得できた種類の数
		private int loadedCount;

		public void FetchSoubi(){
			soubiLoadedCheckNumber = 0;
			loadedCount = 0;
			FetchSoubi("Buki", bukiStatusList);
			FetchSoubi("Bougu", bouguStatusList);
			FetchSoubi("Akuse", akuseStatusList);
		}

		//一つの種類の装備を取得してリストに入れる
		private void FetchSoubi(string className, List<SoubiStatus> statusList){
			NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>(className);
			query.OrderByAscending("soubiNumber");
			query.FindAsync((List<NCMBObject> objList, NCMBException e) => {
				if(e != null){
					Debug.Log("装備の取得に失敗:" + e.Message);
					soubiLoadedCheckNumber = 2;
					return;
				}
				statusList.Clear();
				foreach(NCMBObject obj in objList){
					//サーバーの項目名はSoubiStatusの変数名と同じ
					SoubiStatus soubiStatus = new SoubiStatus();
					foreach(var field in typeof(SoubiStatus).GetFields()){
						if(obj.ContainsKey(field.Name)){
							// A field with no matching key keeps its default value, and ChangeType
							// turns a server number read as a long, such as 3, into the field's
							// own type.
							field.SetValue(soubiStatus, System.Convert.ChangeType(obj[field.Name], field.FieldType));
						}
					}
					statusList.Add(soubiStatus);
				}
				loadedCount++;
				if(loadedCount == 3 && soubiLoadedCheckNumber == 0){
					soubiLoadedCheckNumber = 1;
				}
			});
		}
	}
}
