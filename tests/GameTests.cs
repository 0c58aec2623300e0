/*
 * Drives the game through Program.Run with the same step strings the command line takes, then
 * checks saved PlayerPrefs, crystal balances, texts, buttons and the loaded scene. PlayerPrefs,
 * time scale and crystals are static and would carry over between tests, so the constructor resets
 * them. Tests that call Run several times act in later calls on the scene the earlier calls left
 * loaded. The helpers look objects up by Program.Find paths, where "#i" picks the i-th match.
 */
using System;
using System.IO;
using NCMB;
using Soomla.Store;
using Soomla.Store.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// the scripts keep static state (PlayerPrefs, SoubiServer, Time)
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// xUnit builds a fresh instance for each test, so this reset runs before every test.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        // A pause left by an earlier test would set timeScale to 0, and Frame would then compute a
        // deltaTime of 0.
        Time.timeScale = 1;
        Program.Run();
        // Giving minus the current balance brings crystals to 0; for example, 5 left by an earlier
        // test gets -5.
        ShopManager.AddCristal(-Crystals());
    }

    /// <summary>
    /// Reads the first currency in StoreInfo.Currencies; that list starts empty, so this throws
    /// until SoomlaStore.Initialize has filled it.
    /// </summary>
    static int Crystals() { return StoreInventory.GetItemBalance(StoreInfo.Currencies[0].ItemId); }
    /// <summary>
    /// With a child name, the Text is read from that child of the found object, as the list rows
    /// keep NameText, StatusText, StageName and TimeText below themselves.
    /// </summary>
    static string Text(string path, string child = null)
    {
        GameObject go = Program.Find(path);
        return (child == null ? go : go.transform.FindChild(child).gameObject).GetComponent<Text>().text;
    }
    /// <summary>
    /// Uses activeInHierarchy, so an object under an inactive parent counts as inactive.
    /// </summary>
    static bool Active(string path) { return Program.Find(path).activeInHierarchy; }
    static bool On(string path) { return Program.Find(path).GetComponent<Button>().interactable; }
    /// <summary>
    /// Music is the clip of SoundManager's first AudioSource; sound effects are read from the
    /// second.
    /// </summary>
    static string Bgm() { return GameObject.Find("SoundManager").GetComponents<AudioSource>()[0].clip.name; }

    /// <summary>
    /// With 250 EXP, one HP level-up is decided for 100 EXP and raises HP from 10 to 18. The ATK
    /// step after it only previews "+ 1" and is then cancelled, so ATK stays 1 and 150 EXP remain.
    /// </summary>
    [Fact]
    public void LevelUpIsDecidedOrCancelled()
    {
        PlayerPrefs.SetInt("User_EX", 250);
        Program.Run("Status", "KisoPanel.SetUp_HP", "KisoPanel.DecideButton", "KisoPanel.SetUp_ATK");
        Assert.Equal("+ 1", Text("KisoPanel/rate_atkText"));
        Program.Run("KisoPanel.KisoUpCanselButton");
        Assert.Equal(18, PlayerPrefs.GetInt("Ball_HP"));
        Assert.Equal(2, PlayerPrefs.GetInt("Level_HP"));
        Assert.Equal(150, PlayerPrefs.GetInt("User_EX"));
        Assert.Equal("18", Text("StatusMaster/hp_text"));
        Assert.Equal("150 EXP", Text("HeaderAndFooter/exText"));
        Assert.Equal("150 EXP", Text("KisoPanel/xp_text"));
        Assert.Equal("1", Text("KisoPanel/atk_text"));
        Assert.Equal("Ex cost:200", Text("KisoPanel/hp_costText"));
        // The next HP level costs 200, more than the 150 EXP left, so only that button turns off.
        Assert.False(On("KisoPanel/hpButton"));
        Assert.True(On("KisoPanel/atkButton"));
        Assert.False(Active("KisoPanel/decideButton"));
    }

    /// <summary>
    /// The first LUCK level takes all 999 EXP, and the next one at level 2 shows 2² × 999 = 3996.
    /// With 0 EXP left, both checked buttons turn off.
    /// </summary>
    [Fact]
    public void LuckCostsGrowWithTheSquareOfItsLevel()
    {
        PlayerPrefs.SetInt("User_EX", 999);
        Program.Run("Status");
        Assert.True(On("KisoPanel/luckButton"));
        Program.Run("KisoPanel.SetUp_LUCK");
        Assert.Equal("Ex cost:3996", Text("KisoPanel/luck_costText"));
        Assert.Equal("0 EXP", Text("KisoPanel/xp_text"));
        Assert.False(On("KisoPanel/luckButton"));
        Assert.False(On("KisoPanel/hpButton"));
    }

    /// <summary>
    /// With no stage reached, the weapon list has three rows. Row 0 has zero bonuses and the tint
    /// (204,255,153), and row 1 shows ??? on white. Setting NewStageNumber to 5 and reopening adds
    /// Flame Sword as row 3.
    /// </summary>
    [Fact]
    public void ListsShowTheItemsOpenedByTheNewestStage()
    {
        Program.Run("Status");
        Assert.Equal("Crystal Sword", Text("BukiPanel/SoubiRow(Clone)#2", "NameText"));
        Assert.Throws<ArgumentException>(() => Program.Find("BukiPanel/SoubiRow(Clone)#3"));
        Assert.Equal("HP+0 ATK+0 DEF+0 LUCK+0", Text("BukiPanel/SoubiRow(Clone)#0", "StatusText"));
        Assert.Equal("???", Text("BukiPanel/SoubiRow(Clone)#1", "StatusText"));
        Assert.Equal(new Color32(204, 255, 153, 255), Program.Find("BukiPanel/SoubiRow(Clone)#0").GetComponent<Image>().color);
        Assert.Equal(new Color32(255, 255, 255, 255), Program.Find("BukiPanel/SoubiRow(Clone)#1").GetComponent<Image>().color);
        PlayerPrefs.SetInt("NewStageNumber", 5);
        Program.Run("Status");
        Assert.Equal("Flame Sword", Text("BukiPanel/SoubiRow(Clone)#3", "NameText"));
    }

    /// <summary>
    /// Owning armour 1 and pressing its row equips it and sets ball image 1. HP goes from base 10
    /// to 20 and DEF to 3, and row 0 turns back to white.
    /// </summary>
    [Fact]
    public void EquippingArmourChangesTheStatusAndTheBall()
    {
        PlayerPrefs.SetInt("BuyCheck_Bougu1", 1);
        Program.Run("Status", "BouguPanel/SoubiRow(Clone)#1.SoubiButton");
        Assert.Equal(1, PlayerPrefs.GetInt("NowBukiNumber_Bougu"));
        Assert.Equal(1, PlayerPrefs.GetInt("BallImageNumber"));
        Assert.Equal("20", Text("StatusMaster/hp_text"));
        Assert.Equal("3", Text("StatusMaster/def_text"));
        Assert.Equal("image1", GameObject.Find("StatusBall").renderer.material.name);
        Assert.Equal(new Color32(255, 255, 255, 255), Program.Find("BouguPanel/SoubiRow(Clone)#0").GetComponent<Image>().color);
    }

    /// <summary>
    /// The 500-gold Iron Sword leaves 500 gold and is equipped at once. The Crystal Sword then
    /// takes 15 of 20 crystals, leaves the gold alone and raises ATK to 7.
    /// </summary>
    [Fact]
    public void BuyingPaysInGoldOrCrystalsAndEquips()
    {
        Program.Run("Status", "BukiPanel/SoubiRow(Clone)#1.SoubiButton");
        Assert.Equal("Iron Sword\n500Gold.", Text("BukiPanel/ConsumeDialog/Text"));
        Assert.True(Active("BukiPanel/ConsumeDialog/YesButton"));
        Assert.False(Active("BukiPanel/ConsumeDialog/OKButton"));
        Program.Run("BukiPanel.Buy");
        Assert.Equal(500, PlayerPrefs.GetInt("User_COIN"));
        Assert.Equal(1, PlayerPrefs.GetInt("BuyCheck_Buki1"));
        Assert.Equal(1, PlayerPrefs.GetInt("NowBukiNumber_Buki"));
        Assert.Equal("HP+0 ATK+3 DEF+0 LUCK+0", Text("BukiPanel/SoubiRow(Clone)#1", "StatusText"));
        Assert.Equal("500 Gold", Text("HeaderAndFooter/coinText"));
        Assert.False(Active("BukiPanel/ConsumeDialog"));

        ShopManager.AddCristal(20);
        Program.Run("BukiPanel/SoubiRow(Clone)#2.SoubiButton");
        Assert.Equal("Crystal Sword\n15Crystal.", Text("BukiPanel/ConsumeDialog/Text"));
        Program.Run("BukiPanel.Buy");
        Assert.Equal(5, Crystals());
        Assert.Equal(500, PlayerPrefs.GetInt("User_COIN"));
        Assert.Equal("5 Crystal", Text("HeaderAndFooter/cristalText"));
        Assert.Equal("7", Text("StatusMaster/atk_text"));

        // Closing the accessory dialog without Buy leaves the item unbought.
        Program.Run("AkusePanel/SoubiRow(Clone)#1.SoubiButton", "AkusePanel.CloseDialog");
        Assert.False(Active("AkusePanel/ConsumeDialog"));
        Assert.Equal(0, PlayerPrefs.GetInt("BuyCheck_Akuse1"));
    }

    /// <summary>
    /// 1204 gold is short for accessory 1, and 14 crystals are short for the 15-crystal sword. Only
    /// the OK warning shows, without Yes.
    /// </summary>
    [Fact]
    public void AShortPurseOnlyGetsTheWarning()
    {
        PlayerPrefs.SetInt("User_COIN", 1204);
        ShopManager.AddCristal(14);
        Program.Run("Status", "AkusePanel/SoubiRow(Clone)#1.SoubiButton");
        Assert.Equal("Gold is not enough...", Text("AkusePanel/ConsumeDialog/Text"));
        Assert.True(Active("AkusePanel/ConsumeDialog/OKButton"));
        Assert.False(Active("AkusePanel/ConsumeDialog/YesButton"));
        Program.Run("BukiPanel/SoubiRow(Clone)#2.SoubiButton");
        Assert.Equal("Crystal is not enough...", Text("BukiPanel/ConsumeDialog/Text"));
    }

    [Fact]
    public void HeaderShowsGoldExpAndCrystals()
    {
        PlayerPrefs.SetInt("User_COIN", 1234);
        PlayerPrefs.SetInt("User_EX", 56);
        ShopManager.AddCristal(7);
        Program.Run("Status");
        Assert.Equal("1234 Gold", Text("HeaderAndFooter/coinText"));
        Assert.Equal("56 EXP", Text("HeaderAndFooter/exText"));
        Assert.Equal("7 Crystal", Text("HeaderAndFooter/cristalText"));
    }

    /// <summary>
    /// Image number 100 shows the 2D sprite child and hides the ball's mesh. In 3 frames the ball
    /// turns 3 degrees about z.
    /// </summary>
    [Fact]
    public void TheBallShowsItsArmourAndSpins()
    {
        PlayerPrefs.SetInt("BallImageNumber", 100);
        Program.Run("Game1", "frames:3");
        Assert.True(Active("Ball/2DImage"));
        Assert.False(GameObject.Find("Ball").GetComponent<MeshRenderer>().enabled);
        Assert.Equal("image100", GameObject.Find("Ball/2DImage").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(3, GameObject.Find("Ball").transform.rotation.eulerAngles.z);

        // Image 1 uses the mesh material instead, and 10 frames turn the ball 10 degrees about x
        // and 1 about y.
        PlayerPrefs.SetInt("BallImageNumber", 1);
        Program.Run("Game1", "frames:10");
        Assert.False(Active("Ball/2DImage"));
        Assert.Equal("image1", GameObject.Find("Ball").renderer.material.name);
        Assert.Equal(10, GameObject.Find("Ball").transform.rotation.eulerAngles.x);
        Assert.Equal(1, GameObject.Find("Ball").transform.rotation.eulerAngles.y);
    }

    /// <summary>
    /// With NewStageNumber 3, area 1 lists three stages. Stage 1's saved 65.25 s reads 00:01:05:25,
    /// and stage 3 has no time, so it shows Not Clear. Closing both windows destroys the row
    /// clones. Reopening and starting row 1 loads Game2.
    /// </summary>
    [Fact]
    public void TheMapOpensAnAreaAndStartsAStage()
    {
        PlayerPrefs.SetInt("NewStageNumber", 3);
        PlayerPrefs.SetFloat("StageTime1", 65.25f);
        Program.Run("Map", "MapMaster.AreaButton:1");
        Assert.Equal("False truth", Text("SelectWindow/Title"));
        Assert.Equal("1.Stage 1", Text("Content/StageButton(Clone)#0", "StageName"));
        Assert.Equal("Best Time:00:01:05:25", Text("Content/StageButton(Clone)#0", "TimeText"));
        Assert.Equal("Not Clear", Text("Content/StageButton(Clone)#2", "TimeText"));
        Assert.Throws<ArgumentException>(() => Program.Find("Content/StageButton(Clone)#3"));
        Program.Run("StageButton(Clone)#1.DialogPanelOpen");
        Assert.Equal("Do you want to challenge?\n[ 2.Stage 2 ]", Text("StageDialog/Text"));
        Program.Run("StageDialog.SelfClose", "SelectWindow.SelfClose");
        Assert.False(Active("StageDialog"));
        Assert.Null(GameObject.Find("StageButton(Clone)"));
        Program.Run("MapMaster.AreaButton:1", "StageButton(Clone)#1.DialogPanelOpen", "StageDialog.GameStart");
        Assert.Equal("Game2", Application.loadedLevelName);
    }

    /// <summary>
    /// NewStageNumber 15 fills all ten rows of area 1. In area 2, row 4 is stage 15, so that area
    /// begins at stage 11 and Area3 stays off.
    /// </summary>
    [Fact]
    public void AnAreaListsTheStagesReachedInIt()
    {
        PlayerPrefs.SetInt("NewStageNumber", 15);
        Program.Run("Map", "MapMaster.AreaButton:1");
        Assert.Equal("10.Stage 10", Text("Content/StageButton(Clone)#9", "StageName"));
        Program.Run("SelectWindow.SelfClose", "MapMaster.AreaButton:2");
        Assert.Equal("15.Stage 15", Text("Content/StageButton(Clone)#4", "StageName"));
        Assert.Throws<ArgumentException>(() => Program.Find("Content/StageButton(Clone)#5"));
        Assert.Equal(new Color32(204, 255, 51, 255), Program.Find("SelectWindow/Title").GetComponent<Outline>().effectColor);
        Assert.True(On("Area2"));
        Assert.False(On("Area3"));
    }

    /// <summary>
    /// Opening and closing the dialog costs nothing; only GameStart takes the 10-crystal cost, so
    /// 15 becomes 5.
    /// </summary>
    [Fact]
    public void AGamblingStageCostsCrystals()
    {
        ShopManager.AddCristal(15);
        Program.Run("Map");
        Assert.Equal("COST:10Crystal", Text("GamblingStage/CostText"));
        Program.Run("GamblingStage.DialogPanelOpen", "StageDialog.SelfClose", "GamblingStage.DialogPanelOpen");
        Assert.Equal(15, Crystals());
        Program.Run("StageDialog.GameStart");
        Assert.Equal(5, Crystals());
        Assert.Equal("Gambling1", Application.loadedLevelName);

        // With 5 crystals the button is off, so Press only prints that and the balance stays 5.
        Program.Run("Map", "GamblingStage.DialogPanelOpen");
        Assert.False(On("GamblingStage"));
        Assert.Equal(5, Crystals());
    }

    /// <summary>
    /// 45 frames of 1/30 s make 1.5 s on the clock. The pause step sends OnApplicationPause, and
    /// the next frame shows the stop panel, sets timeScale 0 and turns the music down to 0.3.
    /// </summary>
    [Fact]
    public void AStageIsTimedPausedAndWon()
    {
        PlayerPrefs.SetInt("NowStageNumber", 12);
        PlayerPrefs.SetInt("NewStageNumber", 12);
        Program.Run("Game12", "frames:45");
        Assert.StartsWith("00:00:01:", Text("TimeText"));
        Program.Run("pause", "frames:1");
        Assert.True(Active("stopPanel"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0.3f, GameObject.Find("SoundManager").GetComponents<AudioSource>()[0].volume);
        // Later frames add no time, since Frame sets deltaTime to timeScale / 30. Forcing
        // resultNumber 1 wins: 10 gold and 50 EXP are banked, stage 13 opens and the best time is
        // about 1.5 s.
        Program.Run("hit:Coin", "hit:Ex", "GameMaster.resultNumber=1", "GameMaster.ResultPanelOpen");
        Assert.Equal("Gold:10", Text("ResultText1"));
        Assert.Equal(10, PlayerPrefs.GetInt("User_COIN"));
        Assert.Equal(50, PlayerPrefs.GetInt("User_EX"));
        Assert.Equal(13, PlayerPrefs.GetInt("NewStageNumber"));
        Assert.InRange(PlayerPrefs.GetFloat("StageTime12"), 1.4f, 1.6f);
        // Leaving for the map brings timeScale back to 1.
        Program.Run("GameMaster.SceneChanger:Map");
        Assert.Equal("Map", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
    }

    /// <summary>
    /// Winning the last stage keeps NewStageNumber at 40. The 1 s run over 30 frames does not
    /// replace a saved best of 0.5 s but does replace 99.
    /// </summary>
    [Fact]
    public void TheLastStageStaysNewestAndTheBestTimeIsKept()
    {
        PlayerPrefs.SetInt("NowStageNumber", 40);
        PlayerPrefs.SetInt("NewStageNumber", 40);
        PlayerPrefs.SetFloat("StageTime40", 0.5f);
        Program.Run("Game40", "frames:30", "GameMaster.resultNumber=1", "GameMaster.ResultPanelOpen");
        Assert.Equal(40, PlayerPrefs.GetInt("NewStageNumber"));
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("StageTime40"));
        PlayerPrefs.SetFloat("StageTime40", 99);
        Program.Run("Game40", "frames:30", "GameMaster.resultNumber=1", "GameMaster.ResultPanelOpen");
        Assert.InRange(PlayerPrefs.GetFloat("StageTime40"), 0.9f, 1.1f);
    }

    /// <summary>
    /// Result 2 loses: the coin picked up is not banked, and NewStageNumber is still the default 1
    /// when read.
    /// </summary>
    [Fact]
    public void ALostStageGivesNothing()
    {
        PlayerPrefs.SetInt("NowStageNumber", 3);
        Program.Run("Game3", "hit:Coin", "GameMaster.resultNumber=2", "GameMaster.ResultPanelOpen", "GameMaster.LoseLogoActive");
        Assert.Equal("Gold:0", Text("ResultText1"));
        Assert.Equal("Please be fresh start and tempered!", Text("ResultText4"));
        Assert.True(Active("loseLogo"));
        Assert.Equal(0, PlayerPrefs.GetInt("User_COIN"));
        Assert.Equal(1, PlayerPrefs.GetInt("NewStageNumber", 1));
    }

    /// <summary>
    /// SetField writes rate on the first script of GoldMushi that has such a public field. At rate
    /// 100 the mushroom stays after a frame, and at 0 it is gone. The stage totals read 0 again in
    /// Game2.
    /// </summary>
    [Fact]
    public void PickUpsCountForTheirStageOnly()
    {
        Program.Run("Game1", "GoldMushi.rate=100", "hit:Coin", "hit:Ex", "frames:1");
        Assert.Equal(10, CoinScript.stageCoin);
        Assert.Equal(50, ExScript.stageEx);
        Assert.Null(GameObject.Find("Coin"));
        Assert.NotNull(GameObject.Find("GoldMushi"));
        Program.Run("Game2", "GoldMushi.rate=0", "frames:1");
        Assert.Equal(0, CoinScript.stageCoin);
        Assert.Null(GameObject.Find("GoldMushi"));
    }

    /// <summary>
    /// With both ranks forced to 2, Gift0 holds item 1 with one star and no Gift1 exists. A crystal
    /// hit gives 1 crystal, also saved as Clistal. Gift2 gives the Lucky Charm accessory.
    /// </summary>
    [Fact]
    public void GiftsOfTheRankAreWonOrTurnedToCrystals()
    {
        PlayerPrefs.SetInt("BuyCheck_Bougu1", 1);
        Program.Run("Gambling1", "GamblingMaster.selectLowRank=2", "GamblingMaster.selectHighRank=2", "frames:1");
        Assert.Equal("BGM5", Bgm());
        Assert.True(Active("TutorialPanel"));
        Assert.Equal(1, Program.Find("Gift0").GetComponent<GiftObject>().giftNumber);
        Assert.True(Active("Gift0/Star1"));
        Assert.False(Active("Gift0/Star2"));
        Assert.Null(GameObject.Find("Gift1"));
        Program.Run("GamblingMaster.CloseTutorialPanel", "hit:GamblingCristal(Clone)");
        Assert.Equal(1, Crystals());
        Assert.Equal(1, PlayerPrefs.GetInt("Clistal"));
        Program.Run("hit:Gift2");
        Assert.Equal("Got Equipment: Lucky Charm", Text("soubiText"));
        Assert.Equal(1, PlayerPrefs.GetInt("BuyCheck_Akuse1"));

        // A 1 s limit runs out within 40 frames, about 1.33 s, and the timer reads 00:00.
        Program.Run("Gambling1", "GamblingMaster.limitSeconds=1", "frames:40");
        Assert.False(Active("TutorialPanel"));
        Assert.StartsWith("Time limit!", Text("otherText"));
        Assert.Equal("LimitTime:00:00", Text("TimeText"));
    }

    /// <summary>
    /// An empty temporary folder makes every backend class answer with an error, and console output
    /// is captured for the report. The finally block restores the data path and console so later
    /// fetches and tests read the real data. The scene waits with timeScale 0 and no tutorial. The
    /// next two frames reach a successful fetch and open the tutorial.
    /// </summary>
    [Fact]
    public void ABackendErrorIsReportedAndFetchedAgain()
    {
        string dataPath = NCMBSettings.DataPath;
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        try
        {
            NCMBSettings.DataPath = Directory.CreateTempSubdirectory().FullName;
            SoubiServer.soubiLoadedCheckNumber = 0;
            Console.SetOut(output);
            Program.Run("Gambling1", "frames:2");
        }
        finally
        {
            Console.SetOut(console);
            NCMBSettings.DataPath = dataPath;
        }
        Assert.Contains("装備取得時にエラー", output.ToString());
        Assert.False(Active("TutorialPanel"));
        Assert.Equal(0, Time.timeScale);
        Program.Run("frames:2");
        Assert.True(Active("TutorialPanel"));
        Assert.Equal(1, SoubiServer.soubiLoadedCheckNumber);
    }

    [Fact]
    public void EachStagePlaysItsBgm()
    {
        // NowStageNumber is set to match each scene loaded, and each stage expects its own music
        // clip.
        foreach ((int stage, string bgm) in new[] { (5, "BGM4"), (10, "BGM7"), (20, "BGM8"), (25, "BGM3") })
        {
            PlayerPrefs.SetInt("NowStageNumber", stage);
            Program.Run("Game" + stage, "frames:1");
            Assert.Equal(bgm, Bgm());
        }
        // GameStop is checked on the last stage loaded, with its effect played on SoundManager's
        // second AudioSource.
        Program.Run("GameMaster.GameStop");
        Assert.Equal("SE11", GameObject.Find("SoundManager").GetComponents<AudioSource>()[1].clip.name);
    }
}
