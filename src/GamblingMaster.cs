/*
 * Runs a timed gacha stage. It freezes time, waits for the equipment fetch, then fills each gift
 * with a weapon, armor or accessory drawn from the configured rarity band. Update drives the
 * countdown and polls the static SoubiServer flags: 1 means the fetch succeeded, and 2 means it
 * failed and is fetched again. Update also shows a first-visit tutorial. A gift hit by the ball
 * ends the stage through HittedGift, which marks that item owned in PlayerPrefs; running out of
 * time ends it through TimeUp with no equipment.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NCMB;

/// <summary>
/// ガチャでの処理
/// 選ぶランクに対応する
/// 装備を格納しておく。
/// </summary>
public class GamblingMaster : MonoBehaviour
{
    [SerializeField]
    public GameObject resultPanel;

    [SerializeField]
    public Text goldText;
    [SerializeField]
    public Text cristalText;
    [SerializeField]
    public Text soubiText;
    [SerializeField]
    public Text otherText;

    /// <summary>
    /// Inclusive rare_rate band used by SetRankGift; with 2 and 3, items of rarity 1 or 4 never
    /// appear.
    /// </summary>
    [SerializeField]
    public int selectLowRank;
    [SerializeField]
    public int selectHighRank;
    
    [SerializeField]
    public GameObject[] giftObjectArray;
    [SerializeField]
    public Text timeText;

    [SerializeField]
    public float limitSeconds;

    [SerializeField]
    public GameObject tutorialPanel;

    [HideInInspector]
    public SoubiServer soubiServer;

    /// <summary>
    /// Filtered, price-sorted candidate pools, rebuilt by SetRankGift after each successful fetch.
    /// </summary>
    public List<SoubiStatus> selectBukiStatusList;
    public List<SoubiStatus> selectBouguStatusList;
    public List<SoubiStatus> selectAkuseStatusList;

    void Start()
    {
        // Time stays frozen until Update sees the fetch finish.
        Time.timeScale = 0;
        SoundManager.Instance.PlayBGM(5);
        // A value of 1 means equipment is already loaded, so no new fetch is started.
        if (SoubiServer.soubiLoadedCheckNumber!=1)
        {
            soubiServer = new SoubiServer();
            soubiServer.FetchSoubi();
        }
        // Cleared so that Update runs the gift setup once, even when the data was loaded earlier.
        SoubiServer.isLoaded = false;
    }

    void Update()
    {
        limitSeconds -= Time.deltaTime;
        // Seconds wrap at 99 and the fraction is scaled to 0–99; 12.25 seconds left shows 12:25.
        var text = string.Format("{0:00}:{1:00}", Mathf.Floor(limitSeconds % 99), (limitSeconds % 1) * 99);
        timeText.text = "LimitTime:" + text;

        // After time runs out, Update keeps calling TimeUp each frame, since a zero timeScale
        // stops deltaTime but not Update.
        if (limitSeconds <=0)
        {
            timeText.text = "LimitTime:00:00";
            TimeUp();
        }
        // The load has finished but setup is not yet done; isLoaded keeps the setup from repeating
        // on the next frame.
        if (SoubiServer.soubiLoadedCheckNumber == 1 && !SoubiServer.isLoaded)
        {
            Debug.Log("取得完了！！！！！！");
            Time.timeScale = 1;
            SoubiServer.isLoaded = true;
            SetRankGift();
            SelectGift();
            // A missing key reads as 0, so the first visit shows the tutorial, which freezes time
            // again until CloseTutorialPanel; without a panel the visit is just recorded.
            if(PlayerPrefs.GetInt("FirstGamblingStage") == 0)
            {
                if(tutorialPanel != null)
                {
                    Time.timeScale = 0;
                    tutorialPanel.SetActive(true);
                }
                else
                {
                    Time.timeScale = 1;
                    PlayerPrefs.SetInt("FirstGamblingStage", 1);
                }
            }
        }
        else if(SoubiServer.soubiLoadedCheckNumber == 2)
        {
            // Reset before refetching so this branch does not start a new fetch every frame while
            // the retry is pending.
            SoubiServer.soubiLoadedCheckNumber = 0;
            Debug.Log("装備取得時にエラー");
            //取得し直す
            soubiServer = new SoubiServer();
            soubiServer.FetchSoubi();
        }
    }

    public void CloseTutorialPanel()
    {
        PlayerPrefs.SetInt("FirstGamblingStage", 1);
        Time.timeScale = 1;
        tutorialPanel.SetActive(false);
    }

    /// <summary>
    /// Copies every item whose rare_rate lies in the band from the three server lists, then orders
    /// each pool by ascending price, which SelectGift relies on to favour cheaper items.
    /// </summary>
    void SetRankGift()
    {
        selectBukiStatusList = new List<SoubiStatus>();
        selectBouguStatusList = new List<SoubiStatus>();
        selectAkuseStatusList = new List<SoubiStatus>();

        for(int i=0;i< SoubiServer.bukiStatusList.Count; i++)
        {
            int rank = SoubiServer.bukiStatusList[i].rare_rate;
            if (rank >= selectLowRank && rank <= selectHighRank)
            {
                selectBukiStatusList.Add(SoubiServer.bukiStatusList[i]);
            }
        }
        for (int i = 0; i < SoubiServer.bouguStatusList.Count; i++)
        {
            int rank = SoubiServer.bouguStatusList[i].rare_rate;
            if (rank >= selectLowRank && rank <= selectHighRank)
            {
                selectBouguStatusList.Add(SoubiServer.bouguStatusList[i]);
            }
        }
        for (int i = 0; i < SoubiServer.akuseStatusList.Count; i++)
        {
            int rank = SoubiServer.akuseStatusList[i].rare_rate;
            if (rank >= selectLowRank && rank <= selectHighRank)
            {
                selectAkuseStatusList.Add(SoubiServer.akuseStatusList[i]);
            }
        }

        selectBukiStatusList.Sort((SoubiStatus a, SoubiStatus b) => {
            return a.price - b.price;
        });
        selectBouguStatusList.Sort((SoubiStatus a, SoubiStatus b) => {
            return a.price - b.price;
        });
        selectAkuseStatusList.Sort((SoubiStatus a, SoubiStatus b) => {
            return a.price - b.price;
        });
    }

    void SelectGift()
    {
        // Each gift draws from the pool matching its giftSoubiNumber, walking it cheapest first.
        // Range(0, 100) yields 0–99, so each step accepts with chance 51/100, and the last item is
        // the fallback. With three items the odds are about 51%, 25% and 24%. An empty pool leaves
        // the gift unset.
        for(int i=0;i< giftObjectArray.Length; i++)
        {
            GiftObject giftScript = giftObjectArray[i].GetComponent<GiftObject>();
            if (giftScript.giftSoubiNumber == 0)
            {
                for(int j=0;j< selectBukiStatusList.Count; j++)
                {
                    var rnd = UnityEngine.Random.Range(0, 100);
                    if (rnd <= 50)
                    {
                        giftScript.SetSoubiStatus(selectBukiStatusList[j]);
                        break;
                    }
                    if (j + 1 == selectBukiStatusList.Count)
                    {
                        giftScript.SetSoubiStatus(selectBukiStatusList[j]);
                    }
                }
            }
            else if (giftScript.giftSoubiNumber == 1)
            {
                for (int j = 0; j < selectBouguStatusList.Count; j++)
                {
                    var rnd = UnityEngine.Random.Range(0, 100);
                    if (rnd <= 50)
                    {
                        giftScript.SetSoubiStatus(selectBouguStatusList[j]);
                        break;
                    }
                    if (j + 1 == selectBouguStatusList.Count)
                    {
                        giftScript.SetSoubiStatus(selectBouguStatusList[j]);
                    }
                }
            }
            else if (giftScript.giftSoubiNumber == 2)
            {
                for (int j = 0; j < selectAkuseStatusList.Count; j++)
                {
                    var rnd = UnityEngine.Random.Range(0, 100);
                    if (rnd <= 50)
                    {
                        giftScript.SetSoubiStatus(selectAkuseStatusList[j]);
                        break;
                    }
                    if (j + 1 == selectAkuseStatusList.Count)
                    {
                        giftScript.SetSoubiStatus(selectAkuseStatusList[j]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Ends the stage with no equipment; only the gold collected so far is shown.
    /// </summary>
    public void TimeUp()
    {
        Time.timeScale = 0;
        resultPanel.SetActive(true);
        
        goldText.text = "Got Gold: " + CoinScript.stageCoin;

        soubiText.text = "Got Equipment: None";

        otherText.text = "Time limit! " +
           "Also gone is acquired and not equipped, it may occasionally equipped rarity frenzied appears!";
    }

    /// <summary>
    /// Called by GiftObject with its category and item number; num indexes the full SoubiServer
    /// list, not the filtered pool.
    /// </summary>
    public void HittedGift(int soubiNum,int num)
    {
        SoundManager.Instance.volume.BGM = 0.3f;
        SoundManager.Instance.PlaySE(10);
        Time.timeScale = 0;
        resultPanel.SetActive(true);

        Debug.Log(soubiNum + "の種類の" + num + "番目のやつゲット");


        goldText.text = "Got Gold: " + CoinScript.stageCoin;

        string soubiName = "";
        string disc = "";

        if(soubiNum==0)
        {
            soubiName = SoubiServer.bukiStatusList[num].bukiName;
            disc = SoubiServer.bukiStatusList[num].disc;
        }
        else if (soubiNum == 1)
        {
            soubiName = SoubiServer.bouguStatusList[num].bukiName;
            disc = SoubiServer.bouguStatusList[num].disc;
        }
        else if (soubiNum == 2)
        {
            soubiName = SoubiServer.akuseStatusList[num].bukiName;
            disc = SoubiServer.akuseStatusList[num].disc;
        }

        soubiText.text = "Got Equipment: " + soubiName;
        otherText.text = disc;

        // Marks the item as owned; GiftObject reads the same key and turns later gifts of this
        // item into crystals.
        if(soubiNum == 0)
        {
            PlayerPrefs.SetInt("BuyCheck_Buki" + num, 1);
        }
        else if (soubiNum == 1)
        {
            PlayerPrefs.SetInt("BuyCheck_Bougu" + num, 1);
        }
        else if (soubiNum == 2)
        {
            PlayerPrefs.SetInt("BuyCheck_Akuse" + num, 1);
        }
    }
}
