/*
 * Controls a regular stage: it picks music from the stage number, runs the on-screen clock,
 * handles pausing and settles the result. When resultNumber is 1, Win adds the stage gold and
 * experience to the saved totals, unlocks the next stage and keeps the best clear time. When it is
 * 2, Lose shows zeros and saves nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GameMaster : SceneMaster  {

    /// <summary>
    /// Last stage; clearing it unlocks nothing further.
    /// </summary>
    const int MAX_STAGE = 40;

    float timer;
    [SerializeField]
    public GameObject TimeText;


    [SerializeField]
    public GameObject stopPanel;
    [SerializeField]
    public GameObject resultPanel;
    [SerializeField]
    public GameObject[] resultTextArray;
    [SerializeField]
    public GameObject loseLogo;

    [SerializeField]
    public float jointPower = 1f;

    [SerializeField]
    public int resultNumber;

    [HideInInspector]
    public int nowStageNumber;
    int newStageNumber;

    int userCoin;
    int userEx;

    string timeText;

    bool isGameEnd;

    void Awake()
    {
        // Read in Awake so the values are set before Start picks the music.
        nowStageNumber = PlayerPrefs.GetInt("NowStageNumber",1);
        newStageNumber = PlayerPrefs.GetInt("NewStageNumber",1);
    }

    void Start () 
    {
        base.Start();
        Application.targetFrameRate = 30;
        // Every tenth stage is a boss: stage 10 plays BGM 7 and stage 20 plays 8. Other stages
        // play 4 below 20 and 3 from 20 on, so stage 15 plays 4. Stage numbers from 1000 up change
        // no music.
        if (nowStageNumber % 10 == 0 && nowStageNumber <1000)//最終BOSS
        {
            if(nowStageNumber < 11)
            {
                SoundManager.Instance.PlayBGM(7);
            }
            else
            {
                SoundManager.Instance.PlayBGM(8);
            }
        }
        else if(nowStageNumber % 10 != 0 && nowStageNumber < 1000)//雑魚ステージ
        {
            if (nowStageNumber < 20)
            {
                SoundManager.Instance.PlayBGM(4);
            }
            else
            {
                SoundManager.Instance.PlayBGM(3);
            }
        }
        Time.timeScale = 1;
    }
	
	// Update is called once per frame
	void Update ()
    {
		if(isGameEnd==false)
        {
            timer += Time.deltaTime;
            // Shows hours, total minutes, seconds within the minute, and the fraction scaled to
            // 0–99: 75.25 seconds shows 00:01:15:25.
            timeText = string.Format("{0:00}:{1:00}:{2:00}:{3:00}", Math.Floor(timer/3600f), Math.Floor(timer / 60f), Math.Floor(timer % 60f), (timer % 1)*99);
            TimeText.GetComponent<Text>().text = timeText;
        }
	}

    public void GameStop()
    {
        Time.timeScale = 0;
        stopPanel.SetActive(true);

        SoundManager.Instance.volume.BGM = 0.3f;
        SoundManager.Instance.PlaySE(11);
    }

    public void ResultPanelOpen()
    {
        Time.timeScale = 0;
        resultPanel.SetActive(true);

        // Any other value opens the panel with no result filled in.
        if(resultNumber==1)//勝利
        {
            Win();
        }
        else if (resultNumber == 2)//敗北
        {
            Lose();
        }
    }

    void Win()
    {
        SoundManager.Instance.volume.BGM = 0.3f;
        SoundManager.Instance.PlaySE(7);
        // Stops the clock in Update so the shown time stays at the clear time.
        isGameEnd = true;
        resultTextArray[1].GetComponent<Text>().text = "Gold:"+ CoinScript.stageCoin;
        resultTextArray[2].GetComponent<Text>().text = "Exp" + ExScript.stageEx;
        resultTextArray[3].GetComponent<Text>().text = "";

        timeText = string.Format("{0:00}:{1:00}:{2:00}:{3:00}", Math.Floor(timer / 3600f), Math.Floor(timer / 60f), Math.Floor(timer % 60f), (timer % 1f) * 99);
        resultTextArray[4].GetComponent<Text>().text = "Clear Time:" + timeText;

        TimeText.GetComponent<Text>().text = timeText;

        userCoin = PlayerPrefs.GetInt("User_COIN");
        userEx = PlayerPrefs.GetInt("User_EX");


        PlayerPrefs.SetInt("User_COIN", userCoin + CoinScript.stageCoin);
        PlayerPrefs.SetInt("User_EX", userEx + ExScript.stageEx);

        // Only clearing the newest unlocked stage unlocks the next one, so replaying an earlier
        // stage changes nothing.
        if (nowStageNumber==newStageNumber && nowStageNumber != MAX_STAGE)
        {
            newStageNumber++;
            PlayerPrefs.SetInt("NewStageNumber", newStageNumber);
        }
        
        float preTime = PlayerPrefs.GetFloat("StageTime" + nowStageNumber);
        // A stored 0 means there is no record yet; otherwise only a faster time replaces it.
        if (preTime == 0 || preTime>timer)
        {
            PlayerPrefs.SetFloat("StageTime"+ nowStageNumber, timer);
        }
    }

    void Lose()
    {
        resultTextArray[1].GetComponent<Text>().text = "Gold:" + 0;
        resultTextArray[2].GetComponent<Text>().text = "Exp:"+ 0;
        resultTextArray[3].GetComponent<Text>().text = "";
        resultTextArray[4].GetComponent<Text>().text = "Please be fresh start and tempered!";
    }

    public void LoseLogoActive()
    {
        SoundManager.Instance.volume.BGM = 0f;
        SoundManager.Instance.PlaySE(8);
        loseLogo.SetActive(true);
    }

    public override void SceneChanger(string sceneName)
    {
        SoundManager.Instance.PlaySE(0);
        base.SceneChanger(sceneName);
        // Reset after the scene change because the pause and result panels leave time frozen.
        Time.timeScale = 1;
    }

    private void OnApplicationPause(bool pauseStatus)//pauseStatus=バックグラウンドへ移動時になる
    {
        // Going to the background opens the pause panel.
        if(pauseStatus == true)
        {
            GameStop();
        }
    }
}
