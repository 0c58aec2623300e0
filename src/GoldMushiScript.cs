using UnityEngine;

public class GoldMushiScript : MonoBehaviour
{
	public int rate = 10; // 出現率

	// Use this for initialization
	void Start ()
    {
		// ランダム値で出現の有無決める
		int t = Random.Range (0, 100);
		// The object is kept only when t is below rate, so a rate of 10 gives a 10% chance.
		if (t >= rate) { // レートで指定した以上の値であれば敵を消す
			Destroy (this.gameObject);
		}
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
