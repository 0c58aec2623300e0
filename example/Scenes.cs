// The game's scenes as their scene files would hold them, built in code, and the assets of its Resources
// folders: blank placeholder sprites, materials and clips.
using System;
using System.Reflection;
using Soomla.Store.Example;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds each scene's objects in code: Program.Run calls Boot once at its start, and calls Build
/// after any step that leaves Application.isLoadingLevel set. By then LoadLevel has removed every
/// root object not kept by DontDestroyOnLoad.
/// </summary>
public static class Scenes
{
    // what the game's first scene holds: the sound and the store, kept across scenes
    public static void Boot()
    {
        // A SoundManager left from an earlier Boot means the kept objects already exist, so
        // nothing is added twice.
        if (Object.FindObjectOfType<SoundManager>() != null) return;
        SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        // Clips are named by index, BGM0 to BGM8 and SE0 to SE15, so PlayBGM and PlaySE can take
        // indexes below 9 and 16.
        sound.BGM = Clips("BGM", 9);
        sound.SE = Clips("SE", 16);
        new GameObject("ShopManager").AddComponent<ShopManager>();
        // Prefab takes the object out of the scene; Resources.Load finds it by this key, and
        // Instantiate makes copies of it in the scene.
        Resources.assets["GamblingCristal"] = Prefab(new GameObject("GamblingCristal", typeof(Collider2D), typeof(GamblingCristal)));
        Resources.assets["BallImage/image0"] = new Material { name = "image0" };
        Resources.assets["BallImage/image1"] = new Material { name = "image1" };
        Resources.assets["BallImage/image100"] = new Sprite { name = "image100" };
        // Runs Awake on the new objects. That is where SoundManager creates its AudioSources and
        // both managers call DontDestroyOnLoad; without it, the first scene load would remove
        // them.
        Awake();
    }

    /// <summary>
    /// Game1 to Game40 share one layout, and any other name throws: Game41 parses to 41 and fails
    /// the range check, and plain Game parses nothing.
    /// </summary>
    public static void Build(string scene)
    {
        if (scene == "Status") Status();
        else if (scene == "Map") Map();
        else if (scene == "Gambling1") Gambling();
        else if (scene.StartsWith("Game") && int.TryParse(scene.Substring(4), out int n) && n >= 1 && n <= 40) Game();
        else throw new ArgumentException("No scene " + scene);
        // Cleared so the next step does not build the same load again. Objects kept from before
        // are already awoken, so the following Awake passes over them.
        Application.isLoadingLevel = false;
        Awake();
    }

    static void Status()
    {
        GameObject master = new GameObject("StatusMaster");
        Bind(master.AddComponent<StatusMaster>(), master);
        GameObject canvas = Ui("Canvas", null);
        GameObject header = Ui("HeaderAndFooter", canvas);
        Bind(header.AddComponent<HeaderScript>(), header);
        GameObject kiso = Ui("KisoPanel", canvas);
        Bind(kiso.AddComponent<KisoPanel>(), kiso);
        // The array order sets soubiPanelNumber to 0, 1 and 2, which SoubiScript uses to index
        // SOUBI_KINDS, so it must stay Buki, Bougu, Akuse.
        string[] panels = { "BukiPanel", "BouguPanel", "AkusePanel" };
        for (int i = 0; i < panels.Length; i++)
        {
            SoubiContentPanel panel = Ui(panels[i], canvas, typeof(SoubiContentPanel)).GetComponent<SoubiContentPanel>();
            panel.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 800);
            panel.soubiPanelNumber = i;
            // SoubiScript.SetStatus looks up NameText, PriceText and StatusText with FindChild, so
            // these child names must match.
            panel.soubiPrefab = Prefab(Ui("SoubiRow", null, typeof(Image), typeof(Button), typeof(SoubiScript)), "NameText", "PriceText", "StatusText");
            panel.soubiPrefab.GetComponent<RectTransform>().sizeDelta = new Vector2(560, 100);
            panel.consumeDialog = Ui("ConsumeDialog", panel.gameObject);
            Ui("Text", panel.consumeDialog, typeof(Text));
            foreach (string button in new[] { "YesButton", "NoButton", "OKButton" }) Ui(button, panel.consumeDialog, typeof(Button));
        }
        Ball("StatusBall");
    }

    static void Map()
    {
        GameObject canvas = Ui("Canvas", null);
        MapMaster map = new GameObject("MapMaster").AddComponent<MapMaster>();
        map.selectWindow = Ui("SelectWindow", canvas, typeof(SelectWindow));
        SelectWindow window = map.selectWindow.GetComponent<SelectWindow>();
        window.content = Ui("Content", map.selectWindow);
        window.content.GetComponent<RectTransform>().sizeDelta = new Vector2(500, 400);
        window.stageButtonPrefab = StageButton("StageButton", null);
        window.stageButtonPrefab.GetComponent<RectTransform>().sizeDelta = new Vector2(480, 80);
        Prefab(window.stageButtonPrefab);
        window.titleTextObject = Ui("Title", map.selectWindow, typeof(Text), typeof(Outline));
        window.dialogPanel = Ui("StageDialog", canvas, typeof(StageDialog));
        window.dialogPanel.GetComponent<StageDialog>().text = Ui("Text", window.dialogPanel, typeof(Text));
        // Both windows start inactive, so their scripts get no Awake until they are activated;
        // MapMaster.AreaButton turns selectWindow on.
        window.dialogPanel.SetActive(false);
        map.selectWindow.SetActive(false);
        map.areaButtons = new GameObject[5];
        // MapMaster.Start makes area button i interactable only when the reached stage number is
        // greater than i*10.
        for (int i = 0; i < 5; i++) map.areaButtons[i] = Ui("Area" + (i + 1), canvas, typeof(Button));
        StageButton gambling = StageButton("GamblingStage", canvas).GetComponent<StageButton>();
        gambling.stageNumber = 1001;
        gambling.stageCost = 10;
        gambling.stageName = "Gambling 1";
        map.gamblingStageButtons = new[] { gambling.gameObject };
    }

    static void Game()
    {
        GameObject canvas = Ui("Canvas", null);
        GameMaster master = new GameObject("GameMaster").AddComponent<GameMaster>();
        master.resultPanel = Ui("resultPanel", canvas);
        master.resultTextArray = new GameObject[5];
        for (int i = 0; i < 5; i++) master.resultTextArray[i] = Ui("ResultText" + i, master.resultPanel, typeof(Text));
        // Runs after resultPanel is set, so Bind leaves that field alone and creates only the
        // fields still empty; the next two lines rely on it having made stopPanel and loseLogo.
        Bind(master, canvas);
        master.resultPanel.SetActive(false);
        master.stopPanel.SetActive(false);
        master.loseLogo.SetActive(false);
        Ball("Ball");
        new GameObject("Coin", typeof(Collider2D), typeof(CoinScript));
        new GameObject("Ex", typeof(Collider2D), typeof(ExScript));
        new GameObject("GoldMushi", typeof(GoldMushiScript));
    }

    static void Gambling()
    {
        GameObject canvas = Ui("Canvas", null);
        GamblingMaster master = new GameObject("GamblingMaster").AddComponent<GamblingMaster>();
        master.timeText = Ui("TimeText", canvas, typeof(Text)).GetComponent<Text>();
        master.tutorialPanel = Ui("TutorialPanel", canvas);
        master.resultPanel = Ui("ResultPanel", canvas);
        // Bind comes after timeText and the two panels are set, so only the fields still empty
        // become children of the result panel.
        Bind(master, master.resultPanel);
        master.resultPanel.SetActive(false);
        master.tutorialPanel.SetActive(false);
        master.selectLowRank = 1;
        master.selectHighRank = 3;
        master.limitSeconds = 30;
        master.giftObjectArray = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            master.giftObjectArray[i] = new GameObject("Gift" + i, typeof(Collider2D), typeof(GiftObject));
            GiftObject gift = master.giftObjectArray[i].GetComponent<GiftObject>();
            gift.giftSoubiNumber = i;
            gift.starArray = new GameObject[5];
            for (int j = 0; j < 5; j++) gift.starArray[j] = Ui("Star" + j, master.giftObjectArray[i]);
        }
        Ball("Ball");
    }

    // the ball: a 3D mesh with a 2D image as its child
    static void Ball(string name)
    {
        // CoinScript and ExScript count a touch only from a collider whose object is tagged Ball.
        GameObject ball = new GameObject(name, typeof(MeshRenderer), typeof(Collider2D), typeof(BallScript)) { tag = "Ball" };
        new GameObject("2DImage", typeof(SpriteRenderer)).transform.SetParent(ball.transform);
    }

    static GameObject StageButton(string name, GameObject parent)
    {
        GameObject button = Ui(name, parent, typeof(Button), typeof(StageButton));
        foreach (string child in new[] { "StageName", "CostText", "TimeText" }) Ui(child, button, typeof(Text));
        return button;
    }

    static GameObject Ui(string name, GameObject parent, params Type[] components)
    {
        // RectTransform goes first because the GameObject constructor uses the first Transform
        // type it is given as transform. For example, Ui("Title", p, typeof(Text),
        // typeof(Outline)) gets RectTransform, Text and Outline.
        Type[] types = new Type[components.Length + 1];
        types[0] = typeof(RectTransform);
        components.CopyTo(types, 1);
        GameObject go = new GameObject(name, types);
        if (parent != null) go.transform.SetParent(parent.transform);
        return go;
    }

    // each GameObject or Text that the script's inspector leaves empty: a child of that name, a Button or a Text by its name
    static void Bind(MonoBehaviour script, GameObject parent)
    {
        // GetFields sees public instance fields only, and fields that are already set or of
        // another type are skipped. A GameObject field whose name contains Button gets a Button;
        // that check runs before the case-insensitive text match, so coinText gets a Text. Any
        // other field gets only a RectTransform.
        foreach (FieldInfo field in script.GetType().GetFields())
        {
            if (field.GetValue(script) != null) continue;
            if (field.FieldType == typeof(Text)) field.SetValue(script, Ui(field.Name, parent, typeof(Text)).GetComponent<Text>());
            else if (field.FieldType == typeof(GameObject))
                field.SetValue(script, Ui(field.Name, parent, field.Name.Contains("Button") ? new[] { typeof(Button) }
                    : field.Name.ToLower().Contains("text") ? new[] { typeof(Text) } : new Type[0]));
        }
    }

    // a prefab is an asset, outside the scene
    static GameObject Prefab(GameObject go, params string[] texts)
    {
        // The text children are added before Destroy, which takes them out of the scene with their
        // parent while they stay in its transform, so Instantiate still copies them.
        foreach (string text in texts) Ui(text, go, typeof(Text));
        Object.Destroy(go);
        return go;
    }

    static AudioClip[] Clips(string name, int count)
    {
        AudioClip[] clips = new AudioClip[count];
        for (int i = 0; i < count; i++) clips[i] = new AudioClip { name = name + i };
        return clips;
    }

    // a scene's scripts get Awake when it loads
    static void Awake()
    {
        // SetActive with the current flag changes nothing but calls Wake, which awakes the scripts
        // of each active root that are not yet awoken, then those of its children; inactive
        // objects wait for their own SetActive(true).
        foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
            if (go.transform.parent == null) go.SetActive(go.activeSelf);
    }
}
