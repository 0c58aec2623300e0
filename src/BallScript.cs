/*
 * Shows the equipped ball either as a sprite on the child "2DImage" or as a material on its own
 * mesh, chosen by the saved image number (100 and above is 2D), and spins it every frame; other
 * scripts call SetBallImage after the saved number changes.
 */
using UnityEngine;


public class BallScript : MonoBehaviour {
	
	int posx;
	int posy;
	int posz;

	bool is2DBall;

	// Use this for initialization
	void Start () {
		//装備してあるボールのイメージを設定
		SetBallImage();




	}

	public void SetBallImage(){
		//装備してあるボールのイメージナンバー
		int imageNumber = PlayerPrefs.GetInt("BallImageNumber",0);
		Debug.Log("ボールイメージは" + imageNumber);
		//装備してあるボールのイメージナンバー
		if(imageNumber >= 100){
			is2DBall = true;
			transform.FindChild("2DImage").gameObject.SetActive(true);
			this.GetComponent<MeshRenderer>().enabled = false;
			//イメージナンバーの通常画像を割り当てる

			//２D
			transform.FindChild("2DImage").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("BallImage/image" + imageNumber);
		
		}else{
			is2DBall = false;
			GetComponent<MeshRenderer>().enabled = true;
			transform.FindChild("2DImage").gameObject.SetActive(false);

			//３D
			gameObject.renderer.material = (Material)Resources.Load("BallImage/image" + imageNumber);
		}
	}
	// Update is called once per frame
	void Update () {
	
		
		posx += 1;

		if(is2DBall){
			transform.rotation = Quaternion.Euler(new Vector3(0, 0 , posx));
		}else{

			
			// Rotation advances per frame, not per second; in 3D the yaw gains one degree per ten
			// frames of pitch, so after 30 frames the angles are (30, 3, 0).
			if(posx % 10 == 0){
				posy += 1;
			}
		
			transform.rotation = Quaternion.Euler(new Vector3(posx, posy, posz));
			
		}
	}
}
