/*
 * Adds this item's Ex to a shared stage total when the ball touches it, then removes the item.
 */
using UnityEngine;

//ステージで拾うEx
public class ExScript : MonoBehaviour {

	//ステージで拾ったEx
	public static int stageEx;

	//このアイテムのEx
	public int ex = 50;

	void OnTriggerEnter2D(Collider2D collider){
		if(collider.tag == "Ball"){
			stageEx += ex;
			Destroy(this.gameObject);
		}
	}
}
