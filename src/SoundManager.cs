/*
 * Plays music and sound effects by index from its clip arrays, keeping one instance across scenes.
 * Awake destroys any later copy, keeps the first and gives it two AudioSources, the music one
 * looping. Update copies the volume settings to both sources every frame, so a volume change takes
 * effect on the next frame.
 */
using UnityEngine;

//BGMとSEを鳴らす（シーンをまたいで一つだけ）
public class SoundManager : MonoBehaviour {

	//音量
	[System.Serializable]
	public class SoundVolume {
		public float BGM = 1.0f;
		public float SE = 1.0f;
	}
	public SoundVolume volume = new SoundVolume();

	//番号順のBGMとSE
	public AudioClip[] BGM;
	public AudioClip[] SE;

	private AudioSource bgmSource;
	private AudioSource seSource;

	private static SoundManager instance;
	public static SoundManager Instance {
		get {
			// The instance is looked up on first use, so it is found even before that object's
			// Awake has run.
			if(instance == null){
				instance = FindObjectOfType<SoundManager>();
			}
			return instance;
		}
	}

	void Awake () {
		//二つ目からは消す
		if(this != Instance){
			Destroy(this.gameObject);
			return;
		}
		DontDestroyOnLoad(this.gameObject);
		bgmSource = gameObject.AddComponent<AudioSource>();
		bgmSource.loop = true;
		seSource = gameObject.AddComponent<AudioSource>();
	}

	// Update is called once per frame
	void Update () {
		bgmSource.volume = volume.BGM;
		seSource.volume = volume.SE;
	}

	public void PlayBGM(int index){
		//新しいBGMは元の音量で
		volume.BGM = 1.0f;
		bgmSource.clip = BGM[index];
		bgmSource.Play();
	}

	public void PlaySE(int index){
		seSource.clip = SE[index];
		seSource.Play();
	}
}
