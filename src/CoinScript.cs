/*
 * Adds this coin's gold to a shared stage total when the ball touches it, then removes the coin.
 */
using UnityEngine;

//ステージで拾うゴールド
public class CoinScript : MonoBehaviour {

	//ステージで拾ったゴールド
	public static int stageCoin;

	//このコインのゴールド
	public int coin = 10;

	void OnTriggerEnter2D(Collider2D collider){
		if(collider.tag == "Ball"){
			stageCoin += coin;
			Destroy(this.gameObject);
		}
	}
}
