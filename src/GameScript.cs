/*
 * Runs a one-tap endless hopper: the ball moves along X at ballSpeed, the player drags sideways to
 * steer its Z, and each bounce checks whether it came down on the next tile. Tiles come from a
 * fixed pool recycled from front to back, and rubies and bonus-word letters ride on tiles by being
 * parented to them. Progress (rubies, best score, attempts, chosen ball and tile, word state, gift
 * stage) is kept in PlayerPrefs and read back in Start. Control runs Start → ResetGame/InitMenu,
 * then a tap in Update → StartGame → the CheckGround bounce loop → ProceedJump/SpawnTile until a
 * miss → FinishGame → GameOver → InitGameOver. Rewards open through OpenReward, which hides the
 * calling screen, and return through CloseReward, which restores it and fires the one-shot
 * onRewardClosed listeners.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using GameAnalyticsSDK;

public class GameScript : MonoBehaviour
{
    /// <summary>
    /// Name of the selected ball item, saved under "ball"; ApplyBall compares it with the shop's
    /// random item name to decide whether to pick a fresh random look.
    /// </summary>
    string currentBall = "";
    string currentTile = "";

    public GameObject ball = null;
    public float defaultBallSpeed = 10;
    public float defaultTileGap = 8;
    /// <summary>
    /// X distance between consecutive tiles; SpawnTile places each recycled tile one gap beyond the
    /// last pool entry, and ResetGame restores it from defaultTileGap.
    /// </summary>
    public float tileGap = 8;
    public float defaultTweenTime = 0.295f;
    /// <summary>
    /// Duration of one half of a bounce (rise or fall) in CheckGround; ProceedJump shortens it as
    /// the ball speeds up so each bounce still spans one tile gap.
    /// </summary>
    public float tweenTime;
    public Transform ballTransform = null;
    /// <summary>
    /// Tile the shadow is drawn over in Update; it moves on to the next landing tile once the ball
    /// passes its far edge, and starts as the first pool tile after ResetGame.
    /// </summary>
    public Transform shadowTargetTile = null;
    public GameObject ballShadow = null;
    public Transform ballShadowTransform = null;
    public Camera cam = null;
    public GameObject camHolder = null;
    public Transform camHolderTransform = null;
    public Camera overlayCam = null;
    public CustomSoundManager soundManager;
    public CustomLocalizer localizer;

    public Transform perfect = null;
    /// <summary>
    /// Extra rings shown under a tile on consecutive centred landings; an inactive ring counts as
    /// free and is the one reused next.
    /// </summary>
    public List<Transform> perfectRings = null;

    /// <summary>
    /// Kept in track order from back to front: index 0 is the oldest tile and is the one SpawnTile
    /// moves to the far end, so the landing target sits at index 1 before the first point and at
    /// index 2 after it.
    /// </summary>
    public List<Transform> tilesPool = null;
    /// <summary>
    /// A ruby belongs to a tile when its parent is that tile, which is how every lookup in this
    /// class finds it; inactive rubies are free to place.
    /// </summary>
    public List<Transform> rubiesPool = null;

    public ParticleSystem receiveRubiesParticles = null;
    public ParticleSystem ingameRubiesParticles = null;
    public ParticleSystem confettiParticles = null;
    public ParticleSystem ballPerfectParticles = null;

    /// <summary>
    /// Unit for sideways (Z) tile offsets in SpawnTile; lanes are whole multiples of it from -2 to
    /// 2.
    /// </summary>
    public int TILE_SIZE = 2;
    /// <summary>
    /// Landings left before ballSpeed rises; ProceedJump sets it to 1 every five points, so the
    /// speed step lands one jump after tweenTime has already been shortened.
    /// </summary>
    public int tilesToSpeedChange = 0;

    /// <summary>
    /// Pointer X from the previous frame, used to turn drag movement into a change of targetX.
    /// </summary>
    public float lastX = 0;
    /// <summary>
    /// Z the ball eases toward each frame; drags add to it and a new run or a revive resets it to
    /// the centre line.
    /// </summary>
    public float targetX = 0;
    /// <summary>
    /// Tiles spawned in this run; values 1 and 2 get special placement in SpawnTile and ResetGame
    /// sets it back to 0.
    /// </summary>
    public float progress = 0;

    public bool mouseDown = false;
    /// <summary>
    /// True whenever no run is active, including the menu and reward screens; Update only starts or
    /// resumes play from a tap while it is true.
    /// </summary>
    public bool gameOver = true;
    public float ballSpeed;
    public Vector3 defaultCameraPos;
    public Vector3 defaultLightPos;
    public Vector3 defaultBallPos;
    public Material tilesMaterial;

    public Material rewardBoxMaterial1;
    public Material rewardBoxMaterial2;
    public Material rewardBoxMaterial3;
    public List<Color> colors;
    /// <summary>
    /// One-based index into colors for the current tile tint; ChangeGlobalColor reads
    /// colors[currentColor - 1], and it wraps back to 1 after the last color.
    /// </summary>
    public int currentColor = 0;

    public int score = 0;
    public int bestScore = 0;
    public int attempts = 0;
    bool suggestToRate = false;
    bool suggestToOpenShop = false;
    public bool gotAwesomeScore = false;
    bool ratedGame = false;
    bool bannerLoaded = false;

    public bool ads = true;
    /// <summary>
    /// Every gameOversPerAd-th game over tries an interstitial; gameOversCount also drops to 0 when
    /// a game-over video is watched.
    /// </summary>
    public int gameOversPerAd = 4;
    public int gameOversCount = 0;

    /// <summary>
    /// Price of a new random ball and the rubies needed before the game-over screen offers one
    /// instead of a reminder.
    /// </summary>
    public int rubiesPerBall = 200;
    public int rubiesPerVideo = 20;
    public int secondsPerGiftReset = 60;
    public int secondsPerSocialActivity = 4;
    /// <summary>
    /// A game-over screen only gets offer panels once attempts reaches attemptsPerReadyPlayer and
    /// bestScore reaches scorePerReadyPlayer; below that score InitMenu also hides the shop,
    /// settings and best counter.
    /// </summary>
    public int attemptsPerReadyPlayer = 2;
    public int scorePerReadyPlayer = 4;

    public string STORE_LINK = "https://itunes.apple.com/";
    public string APP_ID = "YOUR_APP_STORE_ID";

    public string ANDROID_STORE_LINK = "https://play.google.com/store/apps/details?id=YOUR_ANDROID_APP_ID";
    public string ANDROID_APP_ID = "YOUR_ANDROID_APP_ID";

    public int rubies = 0;

    /// <summary>
    /// Index into giftsTime of the current gift stage, -1 before the first gift; OpenGemsReward
    /// advances it and holds it at the last index.
    /// </summary>
    public int giftProgressCounter = -1;

    /// <summary>
    /// Seconds to wait before each gift stage becomes ready, passed to giftTimer.Reset.
    /// </summary>
    public List<int> giftsTime;

    /// <summary>
    /// Name and score pair shown as a floating label beside the tile whose spawn count matches the
    /// score; SpawnTile walks the list only forward, so a friend is reached only when friends are
    /// in ascending score order.
    /// </summary>
    public class Friend
    {
        public Friend(string n, int s)
        {
            name = n; score = s;
        }
        public string name;
        public int score;
    }
    List<Friend> friends = new List<Friend>();
    int friendIterator = 0;
    public List<Transform> friendTexts;

    /// <summary>
    /// Keys are the same names that are submitted through CustomUtils.SubmitAchievement with a
    /// count.
    /// </summary>
    public Dictionary<string, bool> achievements = new Dictionary<string, bool>{
            {"games1", false },
            {"games2", false },
            {"games3", false },

            {"balls1", false },
            {"balls2", false },
            {"balls3", false },

            {"perfect1", false },
            {"perfect2", false },
            {"perfect3", false },

            {"score1", false },
            {"score2", false },
            {"score3", false }
        };

    public RenderTexture shareTexture = null;
    public GameObject shareGameLogo = null;
    public GameObject shareGameScore = null;
    public GameObject fallSign = null;
    public GameObject sharePic = null;
    public GameObject flash = null;
    public GameObject whitePanel = null;
    public GameObject rubiesCounter = null;
    public Transform rubiesCounterTransform = null;
    public GameObject rewardContainer = null;
    public GameObject rewardOneMorePanel = null;
    public GameObject rewardGetWordNowPanel = null;
    public GameObject rewardBox = null;
    public GameObject settingsContainer = null;
    public ShopController shopBallsController = null;
    public ShopController shopTilesController = null;
    public GameObject shopContainer = null;
    public GameObject shopBallsButton = null;
    public GameObject shopTilesButton = null;
    public GameObject menuContainer = null;
    public GameObject tapToPlay = null;
    public GameObject gameLogo = null;
    public GameObject shopButton = null;
    public GameObject settingsButton = null;
    public GameObject menuBestCounter = null;
    public GameObject menuAttemptsCounter = null;
    public GameObject gameContainer = null;
    public GameObject scoreCounter = null;
    public GameObject gameoverContainer = null;
    public GameObject gameoverButtons = null;
    public GameObject videoPanel = null;
    public GameObject ratePanel = null;
    public GameObject giftPanel = null;
    public GameObject ballPanel = null;
    public GameObject ballReminderPanel = null;
    public GameObject giftReminderPanel = null;
    public GameObject likePanel = null;
    public GameObject floorsPanel = null;
    public GameObject bonusWordPanel = null;
    public Transform bonusWordLetter = null;
    public GameObject whatsNewPanel = null;

    /// <summary>
    /// Word being spelled in the current cycle; its letters are collected strictly in order and it
    /// is saved under "currentBonusWord".
    /// </summary>
    string currentBonusWord = "BONUS";
    /// <summary>
    /// Pool from which a new word is drawn uniformly after the finished word is claimed in
    /// BonusWordButtonClick.
    /// </summary>
    string[] bonusWords = new string[] { "BONUS", "QWERTY", "PPAP", "BOTTLE", "2K16", "HOP", "GAME", "COOL", "YOLO", "KEK", "LOL", "ROFL", "ARCADE", "ROCK", "ASAP", "LMAO", "HELLO", "LIKE",
        "FOLLOW", "BRB", "404", "505", "1337", "322", "HTML", "WWW", "GOOGLE", "CHAT", "WORD", "APPLE", "TROLL", "GEEK", "SELFIE", "TWEET", "SRSLY", "JPEG", "OOPS", "WOOT", "OMG",
    "NOOB", "HASHTAG", "MARTA", "EXIT", "COOKIE", "UNIX", "ONLINE", "DDOS", "WIFI", "LOVE", "1703", "4EVER", "FRIEND", "SWAG", "STYLE", "GLHF", "MEME", "SPAM", "PROOF", "BANANA", "BBQ",
    "FLAPPY", "DAB", "ORLY", "LUXURY", "RICH", "DOLLAR", "PERFECT", "GIFT", "VAPE", "SPORT", "GOLF", "EMOJI", "2048", "JUMP", "BOUNCE", "CONAN", "TAXI", "ZOO", "COLOR", "PIANO", "DRIFT",
    "SPEED", "BYTE", "BOOK", "TELBETOR", "CHERRY", "RUBY", "COIN", "HAPPY", "GOOD", "RECORD", "CODE", "SCRIPT", "VIDEO", "NEWS", "WEB", "FACE", "BREAK", "COFFEE", "TEA", "PUMPKIN",
    "JUJU", "BEAT", "FLIP", "25TH", "THANKS", "2017", "SANTA", "TURKEY", "RUSH", "RACE", "1980", "TRUMP", "MASK", "DISCO", "KING", "QUEEN", "ACE", "TENNIS", "FREE", "DASH", "PLAY", "PAUSE", "DONALD" };
    /// <summary>
    /// Count of leading letters of currentBonusWord already collected; when it equals the word
    /// length the word can be claimed and no more letters spawn.
    /// </summary>
    public int currentBonusWordProgress = 0;
    public RectTransform bonusWordGameplay = null;
    /// <summary>
    /// Total claimed words, compared with the thresholds in colorTilesConfig to unlock tile colors.
    /// </summary>
    public int wordsCollected = 0;

    public bool playedBefore = false;
    bool suggestToOpenTilesTab = false;

    bool useNightTheme = false;

    public Color defaultBlueDarkColor;
    public Color defaultDarkColor;
    public Color defaultDarkColor2;

    public Sprite day = null;
    public Sprite night = null;

    public AnimationCurve customEase;
    public AnimationCurve tileGrowEase;
    public AnimationCurve fadeCurve;

    /// <summary>
    /// Consecutive landings within 0.35 of a tile's centre; a looser landing or a fall ends it
    /// after recording bestComboCounter.
    /// </summary>
    int comboCounter = 0;
    int bestComboCounter = 0;
    /// <summary>
    /// Set once flushes have grown tiles back to defaultStartScale; while set, new tiles are no
    /// longer shrunk or randomised and extra rings stop.
    /// </summary>
    bool tileSizeMaxed = false;
    /// <summary>
    /// Combo length from which each further centred landing counts as a well-done landing that
    /// grows the tiles.
    /// </summary>
    public int bonusComboCount = 6;
    public float defaultStartScale = 3.5f;
    /// <summary>
    /// X and Z scale given to new tiles: starts at defaultStartScale, loses 0.015 per spawn while
    /// above 2.5, and gains 0.2 per flush up to defaultStartScale.
    /// </summary>
    float scaleMultipler;

    /// <summary>
    /// Cooldown between words; letters only spawn and the word panel only shows the live word while
    /// it reports ready.
    /// </summary>
    public CustomTimer wordTimer = null;
    public int rubiesPerWord = 50;
    public int timePerWord = 30;
    bool reviveUsed = false;

    /// <summary>
    /// Tile item name to the number of claimed words that unlocks it; for example 16 claimed words
    /// covers Tile2 (5) and Tile3 (15).
    /// </summary>
    Dictionary<string, int> colorTilesConfig = new Dictionary<string, int>()
    {
        {"Tile2", 5 },
        {"Tile3", 15},
        {"Tile4", 30},
        {"Tile5", 40},
        {"Tile6", 50},
        {"Tile7", 60},
        {"Tile8", 70},
        {"Tile9", 80},
        {"Tile10", 100},
        {"Tile11", 120},
        {"Tile12", 140},
        {"Tile13", 160},
        {"Tile14", 180},
        {"Tile15", 200},
    };

    bool fetchedFriendNames = false;
    /// <summary>
    /// Moment of the last pause; on resume the elapsed whole seconds go to onAppResume.
    /// </summary>
    DateTime timeStamp;
    /// <summary>
    /// Listeners receive seconds spent in the background and are removed after one call, so each
    /// one fires for a single resume.
    /// </summary>
    public UnityEventInt onAppResume = new UnityEventInt();
    public class UnityEventInt : UnityEvent<int> { }
    public CustomTimer giftTimer = null;
    /// <summary>
    /// One-shot actions queued for when the reward screen closes; CloseReward runs them and then
    /// removes them all.
    /// </summary>
    public UnityEvent onRewardClosed = new UnityEvent();
    /// <summary>
    /// Screen (shop or game) hidden by OpenReward and restored by CloseReward; it keeps its last
    /// value when neither screen was active at open time.
    /// </summary>
    GameObject rewardCallerContainer = null;

    private void Awake()
    {
        // A helper object is created only when none exists in the scene yet.
        if (FindObjectOfType<GalriTraUtils>() == null)
        {
            GameObject singleton = new GameObject("Singletons");
            singleton.AddComponent<GalriTraUtils>();
            Instantiate(singleton);
        }

        // Steering reads Input.mousePosition, so only one touch may drive it at a time.
        Input.multiTouchEnabled = false;

        Application.targetFrameRate = 60;

        // ResetData sets this flag and quits; on the next launch every stored value is wiped here,
        // before Start reads any of them, and the flag is cleared so it happens once.
        if (PlayerPrefs.GetInt("reset", 0) == 1)
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("reset", 0);
        }

        CustomUtils.InitGameCenter();
        // Ads stay on by default; RemoveAds stores 0 here, which also affects menu and button
        // layout.
        ads = (PlayerPrefs.GetInt("ads", 1) == 1);

        if (ads)
        {
            TelbetorPromo.RequestTelbetorPromo();
        }
        // Routes banner-loaded, rewarded-video-completed and interstitial-closed events back into
        // this class.
        CustomUtils.InitAds(() => OnBannerLoaded(), () => OnVideoCompleted(), () => OnInterstitielClosed());
        CustomUtils.CallCustomAdFunction(CustomUtils.CustomAdFunction.HEYZAP_SHOW_TEST_SUITE);
    }

    void OnBannerLoaded()
    {
        // A banner that arrives after ads were removed is destroyed at once through RemoveAds.
        bannerLoaded = true;
        if (!ads)
        {
            RemoveAds();
            return;
        }
        TelbetorPromo.IsTelbetorPromoShowing();
    }

    void Start()
    {
        Debug.LogError("IMO-Name: " + gameObject.name);
        localizer.Init(CustomNative.GetLocale());
        // Must be read before UpdateBall below, because UpdateBall writes the "ball" key and would
        // make this always true.
        playedBefore = PlayerPrefs.HasKey("ball");
        currentBall = PlayerPrefs.GetString("ball", "Default");
        UpdateBall(currentBall);
        currentTile = PlayerPrefs.GetString("tile", "DefaultTile");
        UpdateTile(currentTile);

        // for Default ball
        PlayerPrefs.SetInt("Default", 1);
        PlayerPrefs.SetInt("Random", 1);

        PlayerPrefs.SetInt("DefaultTile", 1);
        PlayerPrefs.SetInt("RandomTile", 1);

        shopBallsController.InitWith(currentBall);
        shopTilesController.InitWith(currentTile);

        rubies = PlayerPrefs.GetInt("rubies", 0);
        bestScore = PlayerPrefs.GetInt("bestScore", 0);
        attempts = PlayerPrefs.GetInt("attempts", 0);

        // Sound is on unless a 0 was stored.
        soundManager.SetSound(PlayerPrefs.GetInt("sound", 1) == 1);

        giftProgressCounter = PlayerPrefs.GetInt("giftProgressCounter", -1);

        currentBonusWordProgress = PlayerPrefs.GetInt("currentBonusWordProgress", 0);
        currentBonusWord = PlayerPrefs.GetString("currentBonusWord", bonusWords[0]);
        wordsCollected = PlayerPrefs.GetInt("wordsCollected", 0);

        // A count of 0 only refreshes the counter text and its pulse, with no sound.
        ApplyRuby(0);
        ratedGame = PlayerPrefs.GetInt("ratedGame", 0) != 0;

        giftTimer.Init();

        wordTimer.Init();

        // The reward box renderers get these shared materials once; PaintRewardBox later changes
        // the materials' colors rather than the renderers.
        rewardBox.GetComponent<MeshRenderer>().material = rewardBoxMaterial1;
        rewardBox.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().material = rewardBoxMaterial2;

        foreach (Transform tr in rewardBox.transform.GetChild(0))
        {
            tr.gameObject.GetComponent<MeshRenderer>().material = rewardBoxMaterial3;
        }

        CustomUtils.ClearNotifications();
        // ResetGame builds the track and sets gameOver before InitMenu shows the menu over it.
        ResetGame();
        InitMenu();

        soundManager.PlaySound(CustomSoundEntry.INTRO);

        useNightTheme = (PlayerPrefs.GetInt("useNightTheme", 0) == 1);
        // Passing true applies the stored theme without toggling it.
        SwitchColorScheme(true);
        // Runs before the check below because it can set suggestToOpenShop when a tile threshold
        // is already met.
        PatchTileColorsShop(colorTilesConfig);
        if (suggestToOpenShop)
        {
            shopButton.GetComponent<CustomButton>().startFlash(0.5f);
        }
    }

    /// <summary>
    /// With init false the theme flips and is saved; with init true the stored theme is only
    /// applied. The day theme draws dark blue and dark colors on white, the night theme white on
    /// defaultDarkColor, and the day/night button shows the icon of the other theme.
    /// </summary>
    public void SwitchColorScheme(bool init)
    {
        if (!init)
        {
            useNightTheme = !useNightTheme;
            PlayerPrefs.SetInt("useNightTheme", useNightTheme == false ? 0 : 1);
        }

        GameAnalytics.NewDesignEvent("Misc:" + (useNightTheme == false ? "DefaultTheme" : "NightTheme"));

        menuContainer.transform.Find("menu_NightDay").gameObject.GetComponent<Image>().sprite = useNightTheme == false ? night : day;
        menuContainer.transform.Find("menu_NightDay").gameObject.GetComponent<Image>().color = useNightTheme == false ? defaultBlueDarkColor : Color.white;

        cam.backgroundColor = useNightTheme == false ? Color.white : defaultDarkColor;
        RenderSettings.fogColor = useNightTheme == false ? Color.white : defaultDarkColor;

        shareGameLogo.GetComponent<TextMesh>().color = useNightTheme == false ? defaultBlueDarkColor : Color.white;
        shareGameScore.GetComponent<TextMesh>().color = useNightTheme == false ? defaultBlueDarkColor : Color.white;
        fallSign.GetComponent<TextMesh>().color = useNightTheme == false ? defaultBlueDarkColor : Color.white;
        sharePic.transform.GetChild(0).GetComponent<MeshRenderer>().material.color = useNightTheme == false ? defaultDarkColor : Color.white;

        Color temp = useNightTheme == false ? defaultBlueDarkColor : Color.white;
        // Keeps the tap-to-play backdrop translucent over the scene in either theme.
        temp.a = 0.129411764705882f;
        tapToPlay.GetComponent<Image>().color = temp;
        tapToPlay.transform.GetChild(0).GetComponent<Image>().color = useNightTheme == false ? defaultDarkColor : Color.white;
        tapToPlay.transform.GetChild(0).GetChild(0).GetComponent<Text>().color = useNightTheme == false ? defaultDarkColor : Color.white;

        scoreCounter.GetComponent<Text>().color = useNightTheme == false ? defaultBlueDarkColor : Color.white;

        gameContainer.transform.Find("game_Best").gameObject.GetComponent<Text>().color = useNightTheme == false ? defaultBlueDarkColor : Color.white;

        bonusWordGameplay.gameObject.GetComponent<Text>().color = useNightTheme == false ? defaultBlueDarkColor : Color.white;


        // Each game-over button is recolored through RefreshButtonColor, so each one needs a
        // CustomButton and an Image on its first child.
        foreach (Transform child in gameoverButtons.transform)
        {
            RefreshButtonColor(child.gameObject);
        }

        RefreshButtonColor(ballPanel.transform.Find("Button").gameObject);

        ballPanel.transform.Find("Button").GetChild(0).GetChild(0).GetComponent<Text>().color = (useNightTheme == false ? Color.white : defaultDarkColor2);
        ballPanel.transform.Find("Button").GetChild(0).gameObject.GetComponent<Image>().color = Color.white;

        RefreshButtonColor(giftPanel.transform.Find("Button").gameObject);
        RefreshButtonColor(ratePanel.transform.Find("Button").gameObject);
        RefreshButtonColor(likePanel.transform.Find("Button").gameObject);
        RefreshButtonColor(bonusWordPanel.transform.Find("Button").gameObject);
        bonusWordPanel.transform.Find("Button").GetChild(0).GetChild(0).GetComponent<Text>().color = (useNightTheme == false ? Color.white : defaultDarkColor2);
        bonusWordPanel.transform.Find("Button").GetChild(0).gameObject.GetComponent<Image>().color = Color.white;

        RefreshButtonColor(videoPanel.transform.Find("Button").gameObject);
        videoPanel.transform.Find("Button").GetChild(0).GetChild(1).GetComponent<Text>().color = (useNightTheme == false ? Color.white : defaultDarkColor2);

        gameLogo.GetComponent<Text>().color = useNightTheme == false ? defaultBlueDarkColor : Color.white;

        menuBestCounter.GetComponent<Text>().color = useNightTheme == false ? defaultBlueDarkColor : Color.white;

        RefreshButtonColor(shopButton);
        RefreshButtonColor(settingsButton);

        rubiesCounter.GetComponent<Text>().color = useNightTheme == false ? defaultBlueDarkColor : Color.white;

        RefreshButtonColor(shopBallsButton);
        RefreshButtonColor(shopTilesButton);
        RefreshButtonColor(shopContainer.transform.Find("shop_Close").gameObject);

        shopContainer.transform.Find("shop_ButtonsHidePanel").gameObject.GetComponent<Image>().color = useNightTheme == false ? defaultDarkColor2 : Color.white;
        shopContainer.transform.Find("shop_Label").gameObject.GetComponent<Text>().color = useNightTheme == false ? defaultDarkColor2 : Color.white;
        shopTilesController.gameObject.transform.GetChild(1).gameObject.GetComponent<Text>().color = useNightTheme == false ? defaultDarkColor2 : Color.white;

        // The overlay panel keeps a fixed partial alpha and takes its base color from the theme.
        Color temp2 = useNightTheme == false ? Color.white : defaultDarkColor;
        temp2.a = 0.77254903f;
        whitePanel.GetComponent<Image>().color = temp2;

        settingsContainer.transform.Find("settings_Info").gameObject.GetComponent<Text>().color = useNightTheme == false ? defaultBlueDarkColor : Color.white;

        settingsContainer.transform.Find("settings_Info2").gameObject.GetComponent<Text>().color = useNightTheme == false ? defaultBlueDarkColor : Color.white;

        RefreshButtonColor(settingsContainer.transform.Find("settings_Close").gameObject);
        RefreshButtonColor(settingsContainer.transform.Find("settings_Sound").gameObject);
        settingsContainer.transform.Find("settings_Sound").GetChild(0).GetChild(0).gameObject.GetComponent<Image>().color = (useNightTheme == false ? Color.white : defaultDarkColor2);
        RefreshButtonColor(settingsContainer.transform.Find("settings_Restore").gameObject);
        settingsContainer.transform.Find("settings_NoAds").gameObject.GetComponent<CustomButton>().defaultColor = useNightTheme == false ? defaultDarkColor2 : Color.white;
        settingsContainer.transform.Find("settings_NoAds").gameObject.GetComponent<CustomButton>().resetFlash();
        settingsContainer.transform.Find("settings_NoAds").GetChild(0).gameObject.GetComponent<Text>().color = (useNightTheme == false ? Color.white : defaultDarkColor2);

        soundManager.enabledColor = useNightTheme == false ? defaultDarkColor2 : Color.white;

        RefreshButtonColor(rewardContainer.transform.Find("reward_Close").gameObject);
        rewardContainer.transform.Find("reward_Title").gameObject.GetComponent<Text>().color = useNightTheme == false ? defaultBlueDarkColor : Color.white;

        RefreshButtonColor(rewardOneMorePanel.transform.Find("Button").gameObject);

        RefreshButtonColor(rewardGetWordNowPanel.transform.Find("Button").gameObject);
        rewardGetWordNowPanel.transform.Find("Button").GetChild(0).GetChild(0).gameObject.GetComponent<Image>().color = (useNightTheme == false ? Color.white : defaultDarkColor2);

        rewardContainer.transform.Find("reward_Ball").Find("text").gameObject.GetComponent<Text>().color = useNightTheme == false ? defaultBlueDarkColor : Color.white;

        rewardContainer.transform.Find("reward_Gems").Find("countField").gameObject.GetComponent<Text>().color = useNightTheme == false ? defaultBlueDarkColor : Color.white;

        rewardContainer.transform.Find("reward_Gems").Find("NextWordTime").gameObject.GetComponent<Text>().color = useNightTheme == false ? defaultBlueDarkColor : Color.white;
        rewardContainer.transform.Find("reward_Gems").Find("NextWordTime").GetChild(0).gameObject.GetComponent<Text>().color = useNightTheme == false ? defaultBlueDarkColor : Color.white;
        rewardContainer.transform.Find("reward_Gems").Find("NextWordTime").GetChild(0).GetChild(0).gameObject.GetComponent<Image>().color = useNightTheme == false ? defaultBlueDarkColor : Color.white;


        rewardContainer.transform.Find("reward_Gems").Find("ColorUnlocked").gameObject.GetComponent<Text>().color = useNightTheme == false ? defaultBlueDarkColor : Color.white;

        friendTexts.ForEach(obj => obj.gameObject.GetComponent<TextMesh>().color = useNightTheme == false ? defaultBlueDarkColor : Color.white);

        perfect.gameObject.GetComponent<SpriteRenderer>().color = useNightTheme == false ? defaultBlueDarkColor : Color.white;
        perfectRings.ForEach(obj => obj.gameObject.GetComponent<SpriteRenderer>().color = useNightTheme == false ? defaultBlueDarkColor : Color.white);

        // The letter text uses the opposite color to its backing sprite so it stays readable in
        // both themes.
        bonusWordLetter.gameObject.GetComponent<TextMesh>().color = useNightTheme == false ? Color.white : defaultBlueDarkColor;
        bonusWordLetter.GetChild(0).gameObject.GetComponent<SpriteRenderer>().color = useNightTheme == false ? defaultBlueDarkColor : Color.white;
    }

    /// <summary>
    /// Sets the button's idle color from the theme and resets its flash; the icon on the first
    /// child takes the opposite color so it contrasts with the button.
    /// </summary>
    void RefreshButtonColor(GameObject button)
    {
        button.GetComponent<CustomButton>().defaultColor = useNightTheme == false ? defaultDarkColor2 : Color.white;
        button.GetComponent<CustomButton>().resetFlash();
        button.transform.GetChild(0).gameObject.GetComponent<Image>().color = (useNightTheme == false ? Color.white : defaultDarkColor2);
    }

    /// <summary>
    /// Writes the "N WORDS" price label on each tile item and marks as owned every tile whose
    /// threshold is already met. It does not check whether that tile was owned before, so any met
    /// threshold raises both shop suggestions on each launch.
    /// </summary>
    void PatchTileColorsShop(Dictionary<string, int> tilesList)
    {
        foreach (KeyValuePair<string, int> tile in tilesList)
        {
            shopTilesController.transform.GetChild(0).Find(tile.Key).GetChild(0).GetChild(0).gameObject.GetComponent<Text>().text = tile.Value + "\n" + localizer.GetLocalizedString("words").ToUpper();
            if (wordsCollected >= tile.Value)
            {
                suggestToOpenShop = true;
                suggestToOpenTilesTab = true;
                PlayerPrefs.SetInt(tile.Key, 1);
            }
        }
    }

    /// <summary>
    /// Returns the first tile in dictionary order that is not yet owned and whose threshold is met,
    /// or null. It yields at most one tile per call, which matches its one call per claimed word;
    /// for example with 15 words and Tile2 owned it returns Tile3.
    /// </summary>
    string CheckTileColorsAvailableToUnlock(Dictionary<string, int> tilesList)
    {
        foreach (KeyValuePair<string, int> tile in tilesList)
        {
            if (!PlayerPrefs.HasKey(tile.Key) && wordsCollected >= tile.Value)
            {
                return tile.Key;
            }
        }
        return null;
    }

    public void CloseWhatsNew()
    {
        rubiesCounter.SetActive(true);
        whatsNewPanel.SetActive(false);
        whitePanel.SetActive(false);
        Color temp = whitePanel.GetComponent<Image>().color;
        // Keeps the panel's alpha and resets its RGB to white for the day theme, or to
        // defaultDarkColor's red value on all three channels at night.
        temp.r = temp.g = temp.b = (useNightTheme == false ? 1 : defaultDarkColor.r);
        whitePanel.GetComponent<Image>().color = temp;
        whatsNewPanel.transform.GetChild(1).gameObject.GetComponent<CustomButton>().resetFlash();
    }


    /// <summary>
    /// Runs after each finished run: resumes ad work paused in StartGame and asks for a banner if
    /// none has loaded yet while ads are on.
    /// </summary>
    public void ContinueAdInit()
    {
        CustomUtils.CallCustomAdFunction(CustomUtils.CustomAdFunction.HEYZAP_RESUME_EXPENSIVE_WORK);
        if (!bannerLoaded && ads)
            CustomUtils.ShowBanner();
    }

    void FetchFriends()
    {
    }

    /// <summary>
    /// Taps are ignored while the share picture is still animating. The analytics label tells a
    /// share made while the share button was flashing as a suggestion from one the player chose
    /// alone.
    /// </summary>
    public void Share()
    {

        if (DOTween.IsTweening(sharePic.transform))
        {
            return;
        }


        if(gameoverButtons.transform.Find("gameover_ShareButton").gameObject.GetComponent<CustomButton>().isFlashing())
        {
            GameAnalytics.NewDesignEvent("Share:Success");
        }
        else {
            GameAnalytics.NewDesignEvent("Share:SelfSuccess");
        }

        sharePic.transform.localPosition = new Vector3(0, 0, -10);
        sharePic.transform.localScale = new Vector3(300, 300, 1);
        sharePic.SetActive(true);

        // The picture saved is shareTexture, which FinishGame filled by rendering the game camera
        // into it.
        StartCoroutine(SavePNG(Application.persistentDataPath + "/shot.png"));
    }

    /// <summary>
    /// Waits for the end of the frame so rendering is complete, then copies shareTexture into a
    /// readable Texture2D by making it the active render texture for ReadPixels and restoring the
    /// previous one afterwards.
    /// </summary>
    IEnumerator SavePNG(string filePath)
    {
        yield return new WaitForEndOfFrame();
        RenderTexture rt = RenderTexture.active;
        RenderTexture.active = shareTexture;
        Texture2D tex = new Texture2D(shareTexture.width, shareTexture.height);
        tex.ReadPixels(new Rect(0, 0, shareTexture.width, shareTexture.height), 0, 0);
        tex.Apply();
        RenderTexture.active = rt;
        System.IO.File.WriteAllBytes(filePath, tex.EncodeToPNG());
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            timeStamp = DateTime.Now;
        }
        else
        {
            CustomUtils.ClearNotifications();
            // Elapsed time is truncated to whole seconds, so 90.7 seconds away reports 90.
            onAppResume.Invoke((int)(DateTime.Now - timeStamp).TotalSeconds);
            onAppResume.RemoveAllListeners();
        }

        // The ad SDK also needs to know about the pause and resume.
        IronSource.Agent.onApplicationPause(pause);

    }


    public void PlayButtonSound()
    {
        soundManager.PlaySound(CustomSoundEntry.BUTTON);
    }

    public void PlayButtonSound2()
    {
        soundManager.PlaySound(CustomSoundEntry.BUTTON_2);
    }

    public void TryRestore()
    {
        GetComponent<CustomIAP>().Restore();
    }
    public void TryRemoveAds()
    {
        GameAnalytics.NewDesignEvent("RemoveAds:Try");
        GetComponent<CustomIAP>().Purchase("com.telbetor.hop.remove_ads");
    }

    /// <summary>
    /// Persisting the flag keeps ads off on later launches; InitMenu and InitGameOver use it to
    /// drop buttons into the space the banner would take.
    /// </summary>
    public void RemoveAds()
    {
        ads = false;

        PlayerPrefs.SetInt("ads", 0);
        GameAnalytics.NewDesignEvent("RemoveAds:Success");

        CustomUtils.DestroyBanner();
    }

    /// <summary>
    /// Does nothing unless a rewarded video is ready. Its analytics label comes from what is
    /// visible: a hidden reward screen means the game-over offer, otherwise whichever offer panel
    /// is showing on the reward screen.
    /// </summary>
    public void StartVideo()
    {
        if (CustomUtils.IsRewardedVideoReady())
        {
            GameAnalytics.NewDesignEvent("VideoAds:Accept");
            if (!rewardContainer.activeSelf)
            {
                GameAnalytics.NewDesignEvent("VideoAds:AcceptGameover");
            }
            else if (rewardOneMorePanel.activeSelf)
            {
                GameAnalytics.NewDesignEvent("VideoAds:AcceptOneMore");
            }
            else if (rewardGetWordNowPanel.activeSelf)
            {
                GameAnalytics.NewDesignEvent("VideoAds:AcceptGetWordNow");
            }
            CustomUtils.ShowRewardedVideo();
        }
    }

    /// <summary>
    /// Pays out by the same three contexts as StartVideo. A game-over video also resets
    /// gameOversCount so it counts in place of an interstitial.
    /// </summary>
    public void OnVideoCompleted()
    {
        if (!rewardContainer.activeSelf)
        {
            videoPanel.SetActive(false);
            gameOversCount = 0;
            GameAnalytics.NewDesignEvent("VideoAds:SuccessGameover");
            OpenGemsReward(true);
            return;
        }

        if (rewardOneMorePanel.activeSelf)
        {
            // The reward screen is hidden directly instead of through CloseReward, so queued
            // onRewardClosed listeners and rewardCallerContainer survive until the video reward is
            // closed.
            rewardContainer.SetActive(false);
            GameAnalytics.NewDesignEvent("VideoAds:SuccessOneMore");
            OpenGemsReward(true);
            return;
        }

        if (rewardGetWordNowPanel.activeSelf)
        {
            GameAnalytics.NewDesignEvent("VideoAds:SuccessGetWordNow");
            // Resetting the cooldown to zero makes the next word available now; the queued
            // listeners are dropped first so the bonus word panel is not slid in twice.
            wordTimer.Reset(0);
            onRewardClosed.RemoveAllListeners();
            CloseReward();
            WordReady();
        }
    }

    /// <summary>
    /// Swaps a visible gift reminder for the gift panel at the same height, but only while the
    /// game-over screen is up.
    /// </summary>
    public void GiftReady()
    {
        if (giftReminderPanel.activeSelf && gameoverContainer.activeSelf)
        {
            giftReminderPanel.SetActive(false);
            ShowPanel(giftPanel, giftReminderPanel.GetComponent<RectTransform>().anchoredPosition.y, 0.2f);
        }
    }

    /// <summary>
    /// A gift (not a video) advances the stage and restarts the timer with that stage's wait. With
    /// four stages the counter goes -1, 0, 1, 2, 3 and then stays at 3, so the last wait repeats.
    /// </summary>
    public void OpenGemsReward(bool fromVideo)
    {
        if (!fromVideo)
        {
            giftProgressCounter++;
            if (giftProgressCounter == giftsTime.Count)
            {
                giftProgressCounter--;
            }

            PlayerPrefs.SetInt("giftProgressCounter", giftProgressCounter);
            giftTimer.Reset(giftsTime[giftProgressCounter]);

            TrySetupGiftsNotification();
            GameAnalytics.NewDesignEvent("Gift:Accept:" + giftProgressCounter);
        }

        // Videos pass "video" so OpenReward pays rubiesPerVideo and offers no further video.
        OpenReward(RewardType.GEMS, (fromVideo == false) ? string.Empty : "video");
    }

    /// <summary>
    /// Schedules a reminder notification only for the last two stages (counter 2 or 3 when there
    /// are four), 1.2 seconds after the reward closes, timed to that stage's wait.
    /// </summary>
    void TrySetupGiftsNotification()
    {
        if (giftProgressCounter >= giftsTime.Count - 2)
        {
            onRewardClosed.AddListener(() =>
            {
                DOVirtual.DelayedCall(1.2f, () => SetupNotification(localizer.GetLocalizedString("free_gift"), giftsTime[giftProgressCounter], localizer.GetLocalizedString("earn")), true);
            });
        }
    }

    void SetupNotification(string bodyText, int delay, string actionText = "")
    {
        CustomUtils.ScheduleNotification(bodyText, delay, actionText);
    }

    /// <summary>
    /// Charges rubiesPerBall before opening the reward; a player who has not rated yet gets the
    /// rating panel queued for the next game over and the shop flagged.
    /// </summary>
    public void OpenBallReward()
    {
        GameAnalytics.NewDesignEvent("NewBall:Accept");
        ballPanel.SetActive(false);
        ApplyRuby(-rubiesPerBall);
        if (ratedGame == false)
        {
            suggestToRate = true;
            suggestToOpenShop = true;
        }
        OpenReward(RewardType.BALL);

    }

    /// <summary>
    /// Fisher–Yates shuffle in place: Random.Range with int bounds excludes the maximum, so r falls
    /// in [0, t]; for three items t = 2 picks from 0..2 and t = 1 from 0..1.
    /// </summary>
    public void RandomizeArray<T>(T[] arr)
    {
        // Knuth shuffle algorithm :: courtesy of Wikipedia :)
        for (int t = arr.Length - 1; t > 0; t--)
        {
            int r = UnityEngine.Random.Range(0, t + 1);
            T tmp = arr[t];
            arr[t] = arr[r];
            arr[r] = tmp;
        }
    }

    /// <summary>
    /// Same in-place shuffle as RandomizeArray, for lists.
    /// </summary>
    public void RandomizeList<T>(List<T> list)
    {
        // Knuth shuffle algorithm :: courtesy of Wikipedia :)
        for (int t = list.Count - 1; t > 0; t--)
        {
            int r = UnityEngine.Random.Range(0, t + 1);
            T tmp = list[t];
            list[t] = list[r];
            list[r] = tmp;
        }
    }

    /// <summary>
    /// One random palette color, a grey and white are shuffled across the three box materials, so
    /// each reward box looks different.
    /// </summary>
    public void PaintRewardBox()
    {
        Color[] tempColors = new Color[3]
        {
            colors[UnityEngine.Random.Range(0, colors.Count)],
            new Color(76f/255f,76f/255f,76f/255f),
            new Color(255f/255f,255f/255f,255f/255f)
        };
        RandomizeArray(tempColors);

        rewardBoxMaterial1.color = tempColors[0];
        rewardBoxMaterial2.color = tempColors[1];
        rewardBoxMaterial3.color = tempColors[2];
    }



    public enum RewardType
    {
        BALL,
        GEMS
    }
    /// <summary>
    /// Drops the reward box in (1 s bounce to y 0, then 0.7 s swell) and builds the reward screen
    /// when that ends. info is "video" for a video payout, "word" for a claimed word, a ball name
    /// to unlock that ball, or nothing for a gift or a random ball.
    /// </summary>
    public void OpenReward(RewardType type, string info = "")
    {
        if(!overlayCam.gameObject.activeSelf) {
            overlayCam.gameObject.SetActive(true);
        }
        receiveRubiesParticles.gameObject.SetActive(true);
        confettiParticles.gameObject.SetActive(true);
        whitePanel.SetActive(true);
        rewardBox.SetActive(true);
        PaintRewardBox();
        rewardBox.transform.position = new Vector3(-5, 16);
        // Stops any box tween left from an earlier reward so the new drop starts from the reset
        // position and scale.
        DOTween.Kill(rewardBox.transform);
        rewardBox.transform.localScale = new Vector3(5, 5, 5);
        soundManager.PlaySound(CustomSoundEntry.GIFT_OPEN);
        DOTween.Sequence().Append(rewardBox.transform.DOMoveY(0, 1).SetEase(Ease.OutBounce)).Append(rewardBox.transform.DOScale(Vector3.one * 6, 0.7F).SetEase(customEase)).AppendCallback(() =>
        {
            MakeFlash();
            rewardContainer.SetActive(true);
            rewardBox.SetActive(false);
            confettiParticles.Play();

            bool oneMoreGift = false;
            bool getWordNow = false;

            // The one-more-gift video offer is for gift and video payouts once the gift stage has
            // passed the first one.
            if (info != "word" && giftProgressCounter > 0)
            {
                oneMoreGift = true;
            }

            if (info == "word")
            {
                getWordNow = true;
            }

            GameObject gemsPanel = rewardContainer.transform.Find("reward_Gems").gameObject;
            GameObject rewardBallPanel = rewardContainer.transform.Find("reward_Ball").gameObject;
            GameObject closePanel = rewardContainer.transform.Find("reward_Close").gameObject;

            GameObject oneMorePanel = rewardContainer.transform.Find("reward_OneMorePanel").gameObject;
            GameObject getWordNowPanel = rewardContainer.transform.Find("reward_GetWordNowPanel").gameObject;


            oneMorePanel.SetActive(false);
            getWordNowPanel.SetActive(false);

            gemsPanel.transform.Find("ColorUnlocked").gameObject.SetActive(false);

            GameObject target = gemsPanel;

            if (type == RewardType.GEMS)
            {
                target = gemsPanel;
                rewardBallPanel.SetActive(false);

                // rubiesPerVideo is the amount for a video payout; the word and gift branches
                // below replace it.
                int gemsCount = rubiesPerVideo;
                if (info == "word")
                {
                    // A claimed word is counted and saved here, can unlock one tile color, pays
                    // rubiesPerWord and queues the bonus word panel to slide back in after close.
                    wordsCollected++;
                    PlayerPrefs.SetInt("wordsCollected", wordsCollected);
                    GameAnalytics.NewDesignEvent("Misc:WordCollectedAndRewarded");

                    string tileToUnlock = CheckTileColorsAvailableToUnlock(colorTilesConfig);
                    if (tileToUnlock != null)
                    {
                        gemsPanel.transform.Find("ColorUnlocked").gameObject.SetActive(true);
                        shopTilesController.Unlock(tileToUnlock);
                        gemsPanel.transform.Find("ColorUnlocked").GetChild(0).GetChild(0).gameObject.GetComponent<MeshRenderer>().material = shopTilesController.selectedMaterial;
                        suggestToOpenShop = true;
                        suggestToOpenTilesTab = true;
                    }

                    gemsCount = rubiesPerWord;
                    onRewardClosed.AddListener(() =>
                    {
                        ShowPanel(bonusWordPanel, bonusWordPanel.GetComponent<RectTransform>().anchoredPosition.y, 0.2f);
                    });
                }
                else if (info != "video")
                {

                    // Gift amounts aim to bring the player near a ball price. With rubiesPerBall
                    // 200 and rubiesPerVideo 20: small 100, lower 70, higher 120. At stage 2 with
                    // 70 rubies: diff 110, min(120, 110) = 110, max(110, 70) = 110, and 70 is not
                    // below 60, so 110. With 50 rubies the result drops to 100, with 190 it is 70,
                    // and with 250 it is 35.
                    int smallCount = rubiesPerBall / 2;
                    int lowerCount = Mathf.RoundToInt(smallCount * 0.7f);
                    int higherCount = Mathf.RoundToInt(smallCount * 1.2f);
                    if (giftProgressCounter == 2)
                    {
                        if (rubies + rubiesPerVideo < rubiesPerBall)
                        {
                            int diff = rubiesPerBall - (rubies + rubiesPerVideo);
                            gemsCount = Mathf.Min(higherCount, diff);
                            gemsCount = Mathf.Max(gemsCount, lowerCount);
                            if (rubies < rubiesPerBall - (rubiesPerVideo + higherCount))
                            {
                                gemsCount = smallCount;
                            }
                        }
                        else if (rubies >= rubiesPerBall)
                        {
                            gemsCount = lowerCount / 2;
                        }
                        else
                        {
                            gemsCount = lowerCount;
                        }
                    }
                    else
                    {
                        gemsCount = smallCount;
                    }

                    // Rounds up to a multiple of five: 72 has remainder 2 and becomes 75, while 35
                    // gives 5, which is zeroed, so 35 stays.
                    int div5 = 5 - (gemsCount % 5);
                    if (div5 == 5)
                    {
                        div5 = 0;
                    }
                    gemsCount += div5;

                    // When the gift leaves the ball within one video's worth, the game-over video
                    // button is highlighted after close; for example 85 rubies plus 100 leaves 15,
                    // which is within 20.
                    int diffNew = rubiesPerBall - (rubies + gemsCount);
                    if (diffNew > 0 && diffNew <= rubiesPerVideo)
                    {
                        onRewardClosed.AddListener(() =>
                        {
                            if (videoPanel.activeSelf)
                            {
                                CustomButton button = videoPanel.transform.Find("Button").gameObject.GetComponent<CustomButton>();
                                button.resetFlash();
                                HighlightButton(button.gameObject, 0.3f);
                            }
                        });
                    }
                }

                target.transform.Find("countField").gameObject.GetComponent<Text>().text = "+" + gemsCount;
                // Rubies are added and saved now, but the counter text and particles wait 0.8 s so
                // they match the panel animation.
                rubies += gemsCount;
                PlayerPrefs.SetInt("rubies", rubies);


                DOVirtual.DelayedCall(0.8f, () =>
                {
                    ApplyRuby(0);
                    soundManager.PlaySound(CustomSoundEntry.GEMS);
                    // At least 15 particles; 100 gems gives 30.
                    int particlesCount = Mathf.Max((int)(gemsCount * 0.3f), 15);
                    receiveRubiesParticles.Emit(particlesCount);
                });
            }
            else if (type == RewardType.BALL)
            {
                target = rewardBallPanel;
                gemsPanel.SetActive(false);

                // With no ball named, a random locked ball is unlocked; the unlocked count is sent
                // to all three ball achievements.
                string chosenBall = (info == String.Empty) ? shopBallsController.GetRandomLocked() : info;
                shopBallsController.Unlock(chosenBall);
                CustomUtils.SubmitAchievement("balls1", shopBallsController.unlocked);
                CustomUtils.SubmitAchievement("balls2", shopBallsController.unlocked);
                CustomUtils.SubmitAchievement("balls3", shopBallsController.unlocked);
                GameAnalytics.NewDesignEvent("BallsUnlocked", shopBallsController.unlocked);
                target.transform.Find("text").GetComponent<Text>().text = localizer.GetLocalizedString("new_ball").ToUpper() + "!";

                Transform rewardBall = target.transform.Find("ball");
                rewardBall.localRotation = Quaternion.Euler(0, 90, 0);
                rewardBall.GetComponent<MeshRenderer>().material = shopBallsController.selectedMaterial;
            }

            target.SetActive(true);
            target.transform.localScale = Vector2.zero;
            target.transform.DOScale(Vector3.one, 1f).SetEase(Ease.OutElastic);
            bool twoRewards = false;

            // The second offer needs a gem payout not from a video, a ready video and either
            // offer; it appears after 2.1 s while the gems panel slides up at 1.8 s to make room
            // (to 210 for the word offer, 160 for one more gift).
            if (type == RewardType.GEMS && info != "video" && CustomUtils.IsRewardedVideoReady() && (oneMoreGift || getWordNow))
            {
                twoRewards = true;
                DOVirtual.DelayedCall(2.1f, () =>
                {
                    if (oneMoreGift)
                    {
                        GameAnalytics.NewDesignEvent("VideoAds:SuggestOneMore");
                        ShowPanel(oneMorePanel, 0, 0);
                    }

                    if (getWordNow)
                    {
                        GameAnalytics.NewDesignEvent("VideoAds:SuggestGetWordNow");
                        ShowPanel(getWordNowPanel, -20, 0);
                    }
                });
            }

            // Child 1 of the gems panel shows only alongside the get-word-now offer.
            gemsPanel.transform.GetChild(1).gameObject.SetActive(twoRewards && getWordNow);

            gemsPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 22);

            if (twoRewards)
            {
                gemsPanel.GetComponent<RectTransform>().DOAnchorPosY(getWordNow ? 210 : 160, 0.5F).SetEase(Ease.OutCubic).SetDelay(1.8f);
            }

            RectTransform cp = closePanel.GetComponent<RectTransform>();
            cp.anchoredPosition = new Vector3(cp.anchoredPosition.x, -50, 0);
            // The close button slides in after 0.325 s, or after 5 s when a video offer is
            // showing.
            cp.DOAnchorPosY(220, 0.325f).SetDelay(!twoRewards ? 0.325f : 5).SetEase(Ease.OutCubic);
        });

        // The game screen is checked second, so it wins if both screens are active; when neither
        // is, the previous caller is kept.
        if (shopContainer.activeSelf)
        {
            rewardCallerContainer = shopContainer;
        }
        if (gameContainer.activeSelf)
        {
            rewardCallerContainer = gameContainer;
        }
        if (rewardCallerContainer == shopContainer)
        {
            shopContainer.SetActive(false);

        }
        else if (rewardCallerContainer == gameContainer)
        {
            gameContainer.SetActive(false);
            // Passing true hides the game-over screen but keeps its panels active, so
            // InitGameOver(true) can rebuild around them when the reward closes.
            ResetGameOver(true);
        }
    }

    /// <summary>
    /// Returns to whichever screen OpenReward hid. From the shop the balls list is reinitialised
    /// and the ball reapplied; from the game the game-over screen reopens in recover mode. Queued
    /// listeners then run once and are cleared.
    /// </summary>
    public void CloseReward()
    {
        whitePanel.SetActive(false);

        rewardContainer.SetActive(false);
        rewardBox.SetActive(false);
        if (rewardCallerContainer == shopContainer)
        {
            shopContainer.SetActive(true);
            shopBallsController.InitWith(currentBall);

            ApplyBall();
        }
        else if (rewardCallerContainer == gameContainer)
        {
            gameContainer.SetActive(true);
            InitGameOver(true);
        }

        onRewardClosed.Invoke();
        onRewardClosed.RemoveAllListeners();
    }

    public void OpenSettings()
    {
        ResetMenu();
        // The white panel being active is what stops a tap in Update from starting a run behind
        // the settings.
        whitePanel.SetActive(true);
        settingsContainer.SetActive(true);
        GameAnalytics.NewDesignEvent("Misc:OpenSettings");
    }

    public void CloseSettings()
    {
        whitePanel.SetActive(false);
        settingsContainer.SetActive(false);
        InitMenu();
    }

    /// <summary>
    /// Acts only when the pressed tab is not already showing; both lists stop their scroll inertia
    /// before one is swapped for the other, and the active tab is tinted with selectedColor by day
    /// or white at night.
    /// </summary>
    public void SwitchShopTabs(GameObject button)
    {
        if (button == shopBallsButton && !shopBallsController.gameObject.activeSelf)
        {
            shopBallsController.GetComponent<ScrollRect>().StopMovement();
            shopTilesController.GetComponent<ScrollRect>().StopMovement();
            shopBallsController.gameObject.SetActive(true);
            shopBallsController.InitWith(currentBall);
            shopTilesController.gameObject.SetActive(false);
            shopTilesButton.GetComponent<Image>().color = shopTilesController.defaultColor;
            shopBallsButton.GetComponent<Image>().color = (useNightTheme == false ? shopTilesController.selectedColor : Color.white);
        }
        else if (button == shopTilesButton && !shopTilesController.gameObject.activeSelf)
        {
            shopTilesButton.gameObject.GetComponent<CustomButton>().resetFlash();
            shopBallsController.GetComponent<ScrollRect>().StopMovement();
            shopTilesController.GetComponent<ScrollRect>().StopMovement();

            shopTilesController.gameObject.SetActive(true);
            shopTilesController.InitWith(currentTile);
            shopBallsController.gameObject.SetActive(false);
            shopTilesButton.GetComponent<Image>().color = (useNightTheme == false ? shopTilesController.selectedColor : Color.white);
            shopBallsButton.GetComponent<Image>().color = shopTilesController.defaultColor;
        }
    }

    /// <summary>
    /// Both item lists are reinitialised with the current picks and the balls tab is forced; the
    /// camera rig swings aside in about 0.6 s. A pending tiles suggestion highlights the tiles tab
    /// after 0.25 s, only if the balls tab is still showing.
    /// </summary>
    public void OpenShop()
    {
        ResetMenu();
        shopContainer.SetActive(true);
        shopTilesController.InitWith(currentTile);

        shopBallsController.InitWith(currentBall);
        SwitchShopTabs(shopBallsButton);

        overlayCam.gameObject.SetActive(true);

        DOTween.Kill(camHolderTransform);
        camHolderTransform.DORotate(new Vector3(0, 0, 333), 0.5f, RotateMode.Fast).SetEase(Ease.OutExpo);
        camHolderTransform.DOMove(new Vector3(-5.6F, -6.5f, 0), 0.6f).SetEase(Ease.OutExpo);

        GameAnalytics.NewDesignEvent("Misc:OpenShop");

        suggestToOpenShop = false;
        shopTilesButton.gameObject.GetComponent<CustomButton>().defaultColor = shopBallsController.defaultColor;
        shopTilesButton.gameObject.GetComponent<CustomButton>().resetFlash();

        if (suggestToOpenTilesTab)
        {
            suggestToOpenTilesTab = false;
            DOVirtual.DelayedCall(0.25f, () =>
            {
                if (shopBallsController.gameObject.activeSelf)
                {
                    HighlightButton(shopTilesButton, 0);
                }
            });
        }
    }

    public void CloseShop()
    {
        // ResetGame rebuilds the track so a ball or tile picked in the shop shows up before the
        // menu returns.
        ResetGame();
        InitMenu();
        soundManager.PlaySound(CustomSoundEntry.INTRO);
        shopContainer.SetActive(false);
        overlayCam.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only records and saves the pick; it takes effect at the next ApplyBall.
    /// </summary>
    public void UpdateBall(string name)
    {
        currentBall = name;

        PlayerPrefs.SetString("ball", currentBall);
    }

    /// <summary>
    /// Only records and saves the pick; it takes effect at the next ApplyTile.
    /// </summary>
    public void UpdateTile(string name)
    {
        currentTile = name;
        PlayerPrefs.SetString("tile", currentTile);
    }

    /// <summary>
    /// The random item draws a new look on each call, and ResetGame calls this once per run, so a
    /// random ball changes between runs.
    /// </summary>
    public void ApplyBall()
    {
        if (currentBall == shopBallsController.randomItemName)
        {
            shopBallsController.RandomizeSelected();
        }
        ball.GetComponent<Renderer>().material = shopBallsController.selectedMaterial;
    }

    /// <summary>
    /// Moves the chosen tile color to colors[0] by swapping it with its current slot, then tints
    /// tiles. For [A, B, C] with C picked, id is 2, giving [C, B, A]; ResetGame sets currentColor
    /// to 1 first, so a run starts in the chosen color.
    /// </summary>
    public void ApplyTile()
    {
        if (currentTile == shopTilesController.randomItemName)
        {
            shopTilesController.RandomizeSelected();
        }
        Color tileColor = shopTilesController.selectedMaterial.color;

        int id = colors.IndexOf(tileColor);
        colors[id] = colors[0];
        colors[0] = tileColor;
        ChangeGlobalColor(true);
    }

    /// <summary>
    /// Negative counts pay for purchases and 0 only refreshes the text and pulse; the value is
    /// saved on every call and the collect sound plays only for gains.
    /// </summary>
    public void ApplyRuby(int count)
    {
        rubies += count;

        rubiesCounter.GetComponent<Text>().text = "" + rubies;
        PlayerPrefs.SetInt("rubies", rubies);

        Transform tr = rubiesCounterTransform;
        DOTween.Kill(tr);
        tr.localScale = Vector2.one * 1.5f;
        tr.DOScale(Vector2.one, 0.6f).SetEase(Ease.OutBack);

        if (count > 0)
        {
            soundManager.PlaySound(CustomSoundEntry.RUBY_COLLECT);
        }
    }

    /// <summary>
    /// Sets both the ruby balance and the claimed-word count to the parsed number; text that does
    /// not parse gives 0, because TryParse outputs 0 on failure.
    /// </summary>
    public void CheatRubies(string data)
    {
        int number = 0;
        int.TryParse(data, out number);
        rubies = number;
        ApplyRuby(0);
        wordsCollected = number;
        PlayerPrefs.SetInt("wordsCollected", wordsCollected);
    }

    /// <summary>
    /// The wipe itself happens in Awake on the next launch, after this quit.
    /// </summary>
    public void ResetData()
    {
        PlayerPrefs.SetInt("reset", 1);
        Application.Quit();
    }
    /// <summary>
    /// Shows the menu over a freshly reset track. Players whose best is below scorePerReadyPlayer
    /// see only the logo fading in and the tap prompt; others get every button and a tap hand
    /// without its label.
    /// </summary>
    void InitMenu()
    {
        MakeFlash();
        InitTapToPlay();
        menuContainer.SetActive(true);
        menuBestCounter.GetComponent<Text>().text = localizer.GetLocalizedString("best").ToUpper() + ": " + bestScore;

        RectTransform sb = shopButton.GetComponent<RectTransform>();
        // Buttons sit 65 up, or 170 when ads are on to clear the banner; the tap prompt below uses
        // 200 or 250 the same way.
        sb.anchoredPosition = new Vector3(sb.anchoredPosition.x, 65 + (!ads ? 0 : 105));

        RectTransform sb2 = settingsButton.GetComponent<RectTransform>();
        sb2.anchoredPosition = new Vector3(sb2.anchoredPosition.x, 65 + (!ads ? 0 : 105));

        shopButton.SetActive(true);
        shopButton.GetComponent<CustomButton>().resetFlash();
        settingsButton.SetActive(true);
        menuBestCounter.SetActive(true);

        menuContainer.transform.Find("menu_NightDay").gameObject.SetActive(true);

        if (bestScore < scorePerReadyPlayer)
        {
            rubiesCounter.SetActive(false);
            shopButton.SetActive(false);
            settingsButton.SetActive(false);
            menuBestCounter.SetActive(false);
            menuContainer.transform.Find("menu_NightDay").gameObject.SetActive(false);
            var text = gameLogo.GetComponent<Text>();
            var temp = text.color;
            temp.a = 0;
            text.color = temp;
            gameLogo.GetComponent<Text>().DOFade(1, 1).SetDelay(0.4f);
        }
        else
        {
            tapToPlay.transform.GetChild(0).transform.localScale = Vector2.one;
            tapToPlay.transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(false);
        }

        RectTransform t2p = tapToPlay.GetComponent<RectTransform>();

        t2p.anchoredPosition = new Vector2(t2p.anchoredPosition.x, 200 + (!ads ? 0 : 50));

        menuContainer.transform.Find("menu_NightDay").gameObject.GetComponent<Image>().sprite = useNightTheme == false ? night : day;
        menuContainer.transform.Find("menu_NightDay").gameObject.GetComponent<Image>().color = useNightTheme == false ? defaultBlueDarkColor : Color.white;

        if (suggestToOpenShop)
        {

            // The shop highlight waits 0.5 s and is skipped if the menu has already closed.
            DOVirtual.DelayedCall(0.5f, () =>
            {
                if (menuContainer.activeSelf)
                {
                    HighlightButton(shopButton, 0);
                }
            });
        }
    }

    void ResetMenu()
    {
        ResetTapToPlay();
        menuContainer.SetActive(false);
    }


    /// <summary>
    /// Sets the full-screen image opaque in the theme color, fades it to clear in 0.4 s and then
    /// disables it; killing the old tween first lets repeated flashes restart cleanly.
    /// </summary>
    public void MakeFlash()
    {
        flash.SetActive(true);
        Image image = flash.GetComponent<Image>();
        DOTween.Kill(image);

        Color temp = useNightTheme == false ? Color.white : defaultDarkColor;

        image.color = temp;
        temp.a = 0;

        image.DOColor(temp, 0.4f).SetEase(Ease.InOutCubic).OnComplete(() =>
        {
            flash.SetActive(false);
        });
    }

    void InitGame()
    {
        gameContainer.SetActive(true);
        rubiesCounter.SetActive(true);
        UpdateScore();
    }

    void UpdateScore()
    {
        scoreCounter.GetComponent<Text>().text = "" + score;
    }

    /// <summary>
    /// Returns every moving part to the pre-run state and lays out a new track; it must run before
    /// every new run. The tiles are first parked one gap behind the origin so the SpawnTile calls
    /// below chain from there: with a gap of 8 the tiles land at X 0 (plus the ball's start X), 8,
    /// 16, 24 and so on.
    /// </summary>
    void ResetGame()
    {
        if(overlayCam.gameObject.activeSelf) {
            overlayCam.gameObject.SetActive(false);
        }
        receiveRubiesParticles.gameObject.SetActive(false);
        confettiParticles.gameObject.SetActive(false);

        if(bonusWordGameplay.gameObject.activeSelf) {
            bonusWordGameplay.gameObject.SetActive(false);
        }

        gameOver = true;
        gameContainer.SetActive(false);

        gameContainer.transform.Find("game_Best").gameObject.SetActive(false);

        // Reset before the spawn loop because SpawnTile reads it for each new tile's size.
        scaleMultipler = defaultStartScale;
        // The ring is detached so it does not follow the tile it was parented to, then parked off
        // screen.
        perfect.parent = null;
        perfect.position = Vector3.left * 20;
        for (int i = 0; i < perfectRings.Count; i++)
        {
            Transform tr = perfectRings[i];

            tr.gameObject.SetActive(false);
            tr.parent = null;
        }
        reviveUsed = false;
        score = 0;
        progress = 0;
        tilesToSpeedChange = 0;
        comboCounter = 0;
        tileSizeMaxed = false;
        gotAwesomeScore = false;
        if(bonusWordLetter.gameObject.activeSelf) {
            bonusWordLetter.gameObject.SetActive(false);
        }
        bonusWordLetter.position = Vector3.left * 20;
        DOTween.Kill(bonusWordLetter);

        ballSpeed = defaultBallSpeed;
        tweenTime = defaultTweenTime;

        tileGap = defaultTileGap;


        DOTween.Kill(camHolderTransform);
        DOTween.Kill(ballTransform);


        ballTransform.position = defaultBallPos;
        ballTransform.rotation = Quaternion.Euler(Vector3.zero);
        ballTransform.localScale = Vector3.one;

        ballPerfectParticles.Stop();

        DOTween.Kill(ballShadowTransform);
        ballShadow.SetActive(true);
        ballShadowTransform.position = Vector3.up * 0.3f + Vector3.right * defaultBallPos.x;

        camHolderTransform.position = Vector3.zero + Vector3.left * 2;
        camHolderTransform.rotation = Quaternion.Euler(Vector3.back * 20);

        camHolderTransform.DORotate(Vector3.zero, 2f).SetEase(Ease.OutCubic);

        tilesPool.ForEach(obj =>
        {
            DOTween.Kill(obj);
            obj.gameObject.GetComponent<Renderer>().material = tilesMaterial;
            obj.position = -Vector3.right * tileGap;
        });

        rubiesPool.ForEach(obj =>
        {
            obj.gameObject.SetActive(false);
        });

        // Set before ApplyTile so the run opens in colors[0], the chosen tile color.
        currentColor = 1;
        
        ApplyTile();
        
        friendIterator = 0;
        friendTexts.ForEach(obj => obj.position = Vector3.left * 20);

        // Delays of 0.1 s per tile stagger the drop-in; the first tile is placed at ground level
        // without a drop.
        for (int i = 0; i < tilesPool.Count; i++)
        {
            SpawnTile(i * 0.1f);
        }
        
        ApplyBall();

        // The shadow starts on the first tile, the one the ball starts above.
        shadowTargetTile = tilesPool[0];
    }

    /// <summary>
    /// Parents the ring to the tile so it follows the tile's movement. Step 0 is the main perfect
    /// ring, which only fades; steps above 0 are extra rings that also grow to twice their size and
    /// are deactivated afterwards so they return to the free pool. Steps 0 and 1 use a 1.14 base
    /// scale and later steps 1.1.
    /// </summary>
    void ShowPerfectRing(Transform ring, Transform tile, float delay = 0, int step = 0)
    {
        ring.gameObject.SetActive(true);
        DOTween.Kill(ring);

        var sr = ring.gameObject.GetComponent<SpriteRenderer>();
        DOTween.Kill(sr);

        ring.parent = null;
        ring.parent = tile;
        var srcolor = sr.color;
        srcolor.a = 1;
        sr.color = srcolor;
        Vector3 sc = Vector3.one;



        sc *= (step >= 2) ? 1.1f : 1.14f;
        ring.localPosition = Vector3.down * 0.51f;
        ring.localScale = sc;

        if (step > 0)
        {
            ring.DOScale(2, tweenTime * 2).SetEase(Ease.OutCubic).SetDelay(delay);
            sr.DOFade(0, tweenTime * 2).SetEase(Ease.InSine).SetDelay(delay).OnComplete(() =>
            {
                ring.gameObject.SetActive(false);
            });
        }
        else
        {
            sr.DOFade(0, tweenTime * 2).SetEase(Ease.InSine).SetDelay(delay);
        }
    }

    /// <summary>
    /// One bounce: the ball rises to 4 and falls back over 2 × tweenTime, and the completed tween
    /// calls this again, so the loop runs until ballTransform's tweens are killed (FinishGame,
    /// ResetGame, Revive). The landing test runs at the start of each call, which is the moment the
    /// ball is back down; init skips it for the first bounce.
    /// </summary>
    void CheckGround(bool init = false)
    {

        ballTransform.DORotate(new Vector3(0, 0, -180), tweenTime * 1.8f, RotateMode.LocalAxisAdd).SetEase(Ease.InQuad);

        ballShadowTransform.DOScale(0.5f, tweenTime).SetEase(Ease.OutQuad).SetLoops(2, LoopType.Yoyo);
        ballTransform.DOMoveY(4, tweenTime).SetEase(Ease.OutQuad).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
        {
            CheckGround(false);
        });

        if (!init)
        {
            // Before the first point the target is index 1. The first landing makes score 1
            // without recycling, so the second landing targets index 2, and from then on each
            // landing recycles index 0 and the target stays at index 2.
            Transform tileToCheck = (score != 0) ? tilesPool[2] : tilesPool[1];

            var newPosition = ballTransform.position;
            // Snaps the ball to just short of the tile's X so drift from frame-rate movement does
            // not build up over many bounces.
            newPosition.x = tileToCheck.position.x - 1;
            ballTransform.position = newPosition;

            float zDistance = Mathf.Abs(tileToCheck.position.z - ballTransform.position.z);
            // Counts as a landing when the Z offset is under half the tile depth plus 0.5; a tile
            // 3.5 deep allows 2.25.
            if (zDistance < (tileToCheck.lossyScale.z + 1) / 2f)
            {
                Vector3 t2cpos = tileToCheck.position;
                t2cpos.y = 0f;
                // Puts the tile at ground level in case its drop-in tween had not finished.
                tileToCheck.position = t2cpos;

                ProceedJump(true);

                ShowPerfectRing(perfect, tileToCheck);

                bool wellDone = false;
                if (zDistance < 0.35f)
                {
                    // Decals on every tile from the landing tile forward flash; before the first
                    // point that includes index 0.
                    int start;
                    if (score == 0)
                    {
                        start = 0;
                    }
                    else
                    {
                        start = 1;
                    }
                    for (int i = start; i < tilesPool.Count; i++)
                    {
                        Transform decal = tilesPool[i].GetChild(0);
                        var rend = decal.gameObject.GetComponent<SpriteRenderer>();
                        DOTween.Kill(rend);
                        Color startColor = Color.white;

                        startColor.a = 0.75f;
                        rend.color = startColor;
                        rend.DOFade(0, 0.6f).SetEase(Ease.InCubic);
                        DOTween.Kill(decal);
                        decal.localScale = Vector2.one * 0.1f;
                        // Dividing by the tile's scale keeps the decal's world size about the same
                        // on any tile size.
                        decal.DOScale(0.8f / decal.parent.localScale.x, 0.5f).SetEase(Ease.OutBack);
                    }

                    comboCounter++;
                    if (comboCounter >= bonusComboCount)
                    {
                        wellDone = true;
                    }

                    if (wellDone && !ballPerfectParticles.isPlaying)
                    {
                        ballPerfectParticles.Play();
                    }
                    // Pitch rises 0.1 per combo step: combo 3 plays at 1.2.
                    soundManager.PlaySound(CustomSoundEntry.BONUS_PROGRESS, 1f + (comboCounter - 1) * 0.1f);

                    if (!tileSizeMaxed)
                    {
                        // Adds rings for i from 2 up to min(combo, bonusComboCount) − 1, with step
                        // i − 1 and a delay of 0 for the first and 0.1 × 1.6^(i − 3) after that.
                        // With bonusComboCount 6, combo 4 shows two rings at 0 s and 0.1 s; combo
                        // 6 and above shows four at 0, 0.1, 0.16 and 0.256 s.
                        int upperBound = Mathf.Min(comboCounter, bonusComboCount);
                        int startFrom = 2;
                        for (int i = 0; i < upperBound; i++)
                        {
                            if (i >= startFrom)
                            {
                                Transform resultRing = perfectRings.Find(x => !x.gameObject.activeSelf);
                                if (resultRing)
                                {
                                    float delay = i == startFrom ? 0 : 0.1f * Mathf.Pow(1.6f, i - (startFrom + 1));
                                    ShowPerfectRing(resultRing, tileToCheck, delay, i - (startFrom - 1));
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A landing off centre ends the combo and lets tiles shrink again.
                    if (comboCounter > 0 && bestComboCounter < comboCounter)
                    {
                        bestComboCounter = comboCounter;
                    }
                    comboCounter = 0;
                    tileSizeMaxed = false;

                    ballPerfectParticles.Stop();
                }

                if (wellDone)
                {
                    // A well-done landing grows the tiles through a flush until they hit full
                    // size; after that the multiplier is only held at its maximum.
                    if (!tileSizeMaxed)
                    {
                        MakeTilesFlush();
                    }
                    else
                    {
                        scaleMultipler = defaultStartScale;
                    }
                }

                soundManager.PlaySound(CustomSoundEntry.HOP);


                // A ruby is collected only when the landing was within 1 unit of the tile centre
                // in Z.
                Transform ruby = rubiesPool.Find(x => x.parent == tileToCheck);

                if (zDistance < 1)
                {
                    if (ruby && ruby.gameObject.activeSelf)
                    {
                        CollectRuby(ruby);
                    }
                }
                // The letter is collected when the landed tile is within 1 unit of it in X;
                // progress is saved at once so a quit does not lose it.
                if (bonusWordLetter.gameObject.activeSelf && System.Math.Abs(tileToCheck.position.x - bonusWordLetter.position.x) < 1)
                {
                    currentBonusWordProgress++;
                    PlayerPrefs.SetInt("currentBonusWordProgress", currentBonusWordProgress);
                    bool alreadyDone = (currentBonusWord.Length - currentBonusWordProgress) == 0;

                    DOTween.Kill(bonusWordLetter, false);
                    bonusWordLetter.DOScale(0, 0.2f).OnComplete(() =>
                    {
                        bonusWordLetter.gameObject.SetActive(false);
                    });

                    bonusWordGameplay.gameObject.SetActive(true);
                    // The word banner slides in from one panel width to the left, pauses 0.2 s at
                    // the centre and slides out to the right.
                    float outOfScreen = (whitePanel.transform as RectTransform).rect.width;

                    bonusWordGameplay.anchoredPosition = new Vector2(-outOfScreen, bonusWordGameplay.anchoredPosition.y);
                    bonusWordGameplay.gameObject.GetComponent<Text>().text = GetBonusTextProgressFormatted(useNightTheme == false ? "#ddddddff" : "#474747ff");

                    bonusWordGameplay.DOAnchorPosX(0, 0.5f).SetEase(Ease.OutCubic).OnComplete(() =>
                    {
                        bonusWordGameplay.DOAnchorPosX(outOfScreen, 0.5f).SetDelay(0.2f).SetEase(Ease.InCubic).OnComplete(() =>
                        {
                            bonusWordGameplay.gameObject.SetActive(false);
                        });
                    });

                    // Pitch climbs with the share of the word collected: 3 of 5 letters gives 1.6.
                    soundManager.PlaySound(CustomSoundEntry.LETTER_COLLECT, 1 + 1f * currentBonusWordProgress / currentBonusWord.Length);
                    if (alreadyDone)
                    {
                        GameAnalytics.NewDesignEvent("Misc:WordCollected");
                    }
                }
            }
            else
            {
                ProceedJump(false);
            }
        }
    }

    /// <summary>
    /// Leaves collected letters plain and wraps the rest in a rich-text color tag. For "HOP" with
    /// one letter collected it returns "H&lt;color=c&gt;OP&lt;/color&gt;"; with every letter
    /// collected no tag is opened or closed, and with none collected the whole word is wrapped.
    /// </summary>
    public string GetBonusTextProgressFormatted(string color)
    {
        string bonusText = string.Empty;
        int notCollectedLength = currentBonusWord.Length - currentBonusWordProgress;
        char[] bonusTextChars = currentBonusWord.ToCharArray();
        for (int i = 0; i < currentBonusWord.Length; i++)
        {
            if (i == currentBonusWordProgress)
            {
                bonusText += "<color=" + color + ">";
            }
            bonusText += bonusTextChars[i].ToString();
            if (i == currentBonusWord.Length - 1 && notCollectedLength != 0)
            {
                bonusText += "</color>";
            }
        }
        return bonusText;
    }

    /// <summary>
    /// Brightens the tile material by 0.15 per channel and eases it back to the current color, then
    /// grows every pool tile by 0.2 in X and Z, capped at defaultStartScale, which sets
    /// tileSizeMaxed. For example 3.4 becomes 3.5 and marks the size maxed. Decals and rubies are
    /// scaled inversely so their world size stays put.
    /// </summary>
    void MakeTilesFlush()
    {
        soundManager.PlaySound(CustomSoundEntry.TILES_GROW_1, 1f);
        // Pitch follows combo length beyond the bonus threshold: combo 8 with a threshold of 6
        // gives 1.2.
        soundManager.PlaySound(CustomSoundEntry.BONUS, 1f + (comboCounter - bonusComboCount) * 0.1f);

        DOTween.Kill(tilesMaterial);
        Color targetColor = colors[currentColor - 1];
        Color delta = tilesMaterial.color;
        delta.r += 0.15f;
        delta.g += 0.15f;
        delta.b += 0.15f;
        tilesMaterial.color = delta;

        tilesMaterial.DOColor(targetColor, 0.4f).SetEase(Ease.InOutQuad);

        scaleMultipler += 0.2f;
        if (scaleMultipler > defaultStartScale)
        {
            scaleMultipler = defaultStartScale;
            tileSizeMaxed = true;
        }
        tilesPool.ForEach(obj =>
        {
            float s = scaleMultipler;
            Vector3 pos = new Vector3(s, 0.5F, s);
            obj.DOScale(pos, 1.5F).SetEase(Ease.OutElastic);
            obj.GetChild(0).DOScale(0.8f / s, 1.5F).SetEase(Ease.OutElastic);
            Transform ruby = rubiesPool.Find(x => x.parent == obj);
            if (ruby && ruby.gameObject.activeSelf)
            {
                ruby.DOScale(new Vector3(1.2f / pos.x, 1.2f / pos.y, 1.2f / pos.z), 1.5F).SetEase(Ease.OutElastic);
            }
        });
    }

    /// <summary>
    /// Detaching the ruby keeps later parent lookups from finding it on this tile, and deactivating
    /// it returns it to the free pool.
    /// </summary>
    void CollectRuby(Transform ruby)
    {
        ingameRubiesParticles.transform.position = ruby.position + Vector3.down * 0.2f;
        ingameRubiesParticles.Play();
        DOTween.Kill(ruby);
        ruby.gameObject.SetActive(false);
        ruby.parent = null;
        soundManager.PlaySound(CustomSoundEntry.RUBY_CRUSH);
        ApplyRuby(1);
    }

    void ChangeGlobalColor(bool init = false)
    {
        // init suppresses the sound so a run can start in its color silently.
        if (!init)
        {
            soundManager.PlaySound(CustomSoundEntry.COLORCHANGE);
        }
        DOTween.Kill(tilesMaterial);
        tilesMaterial.DOColor(colors[currentColor - 1], 0.4f).SetEase(Ease.OutSine);
    }

    /// <summary>
    /// A miss ends the run through FinishGame, which sets gameOver, so nothing below runs. With
    /// defaultBallSpeed 10 and defaultTweenTime 0.295, score 5 sets tweenTime to 0.295 / 1.05 ≈
    /// 0.281 and the landing at score 6 raises ballSpeed to 10.5. Steps stop after score 95, so
    /// nineteen steps lift the speed to 19.5 at most.
    /// </summary>
    public void ProceedJump(bool success)
    {
        if (!success)
        {
            FinishGame();
        }
        if (gameOver)
        {
            return;
        }
        score++;
        UpdateScore();

        float speedIncrease = 0.5f;
        if (tilesToSpeedChange > 0)
        {
            tilesToSpeedChange--;
            if (tilesToSpeedChange == 0)
            {
                ballSpeed += speedIncrease;
            }
        }
        if (score % 5 == 0 && score <= 95)
        {
            tweenTime = defaultTweenTime / ((ballSpeed + speedIncrease) / defaultBallSpeed);
            tilesToSpeedChange = 1;
        }

        // Every 20 points the tile tint moves to the next color, wrapping to the first after the
        // last.
        if (score % 20 == 0)
        {
            currentColor++;
            if (currentColor > colors.Count)
            {
                currentColor = 1;
            }
            ChangeGlobalColor();
        }
        // Recycling starts at score 2; see the target-index note in CheckGround.
        if (score > 1)
        {
            SpawnTile();
        }
    }

    /// <summary>
    /// Moves the back tile (index 0) to the far end. The first spawn sits under the ball's start
    /// and is smaller by 0.5; later spawns start 5 units up and drop in after delay. A new tile is
    /// also shrunk by up to 0.5 at random while tile size is not maxed.
    /// </summary>
    public void SpawnTile(float delay = 0)
    {
        progress++;
        Transform toSpawn = tilesPool[0];
        if (progress == 2)
        {
            toSpawn.position = Vector3.right * tileGap;
        }
        else
        {
            toSpawn.position = Vector3.right * (tilesPool[tilesPool.Count - 1].position.x + tileGap);
        }

        if (progress == 1)
        {
            toSpawn.position += Vector3.right * defaultBallPos.x;
        }

        DOTween.Kill(toSpawn);

        float randomScaling = scaleMultipler;
        if (progress == 1)
        {
            randomScaling -= 0.5f;
        }
        bool movingTile = false;
        if (progress > 1)
        {
            toSpawn.position += Vector3.up * 5f;
            if (!tileSizeMaxed)
            {
                randomScaling -= UnityEngine.Random.value * 0.5f;
                if (scaleMultipler > 2.5f)
                {
                    scaleMultipler -= 0.015f;
                }
            }

            // 40% of tiles take a random lane from −2 to 2 (Range with int bounds excludes 3); the
            // rest alternate by score parity between lane −2 (even) and lane +2 (odd). With
            // TILE_SIZE 2 those lanes are at Z −4 and 4.
            if (UnityEngine.Random.value > 0.6f)
            {
                toSpawn.position += Vector3.forward * UnityEngine.Random.Range(-2, 3) * TILE_SIZE;
            }
            else
            {
                toSpawn.position += Vector3.forward * (-2 + score % 2 * 4) * TILE_SIZE;
            }

            // Past score 30 a tile may slide back and forth in Z. The integer division score / 100
            // sets the chance to 10% below 100, 20% from 100 and 30% from 200. Length is 2 plus up
            // to min(2, score / 30) plus −0.5, 0 or 0.5; the tile is shifted back half that length
            // so the yoyo is centred on its lane.
            if (UnityEngine.Random.value > 0.9f - Mathf.Min(2, score / 100) * 0.1f && score > 30)
            {
                movingTile = true;
                float movingLength = 2 + UnityEngine.Random.value * Mathf.Min(2, score / 30) + UnityEngine.Random.Range(-1, 2) * 0.5f;
                Vector3 upd = toSpawn.position;
                upd.z -= movingLength / 2;
                toSpawn.position = upd;
                toSpawn.DOMoveZ(upd.z + movingLength, 0.5f).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo);
            }
            toSpawn.DOMoveY(0, 0.3f).SetEase(Ease.OutBack).SetDelay(delay);
        }

        // Height stays 0.5 whatever the X and Z scale.
        toSpawn.localScale = new Vector3(randomScaling, 0.5f, randomScaling);
        Transform decal = toSpawn.GetChild(0);
        decal.localScale = Vector2.one * 0.8f / randomScaling;
        // The decal stays invisible until a centred landing makes it flash.
        decal.gameObject.GetComponent<SpriteRenderer>().color = Color.clear;
        if (progress > 1)
        {
            TrySpawnRuby(toSpawn);
            // A letter spawns only on a still tile with no ruby, while the word cooldown is ready
            // and letters remain, about one tile in eighty, and only when the letter object is at
            // least 6 units behind the camera, so a letter already on the track is never moved.
            if (!movingTile && progress > 1 && wordTimer.Ready() && UnityEngine.Random.value > 0.9875f && (currentBonusWord.Length - currentBonusWordProgress) > 0 && camHolderTransform.position.x - bonusWordLetter.position.x > 6 && rubiesPool.Find(x => x.parent == toSpawn) == null)
            {
                bonusWordLetter.gameObject.SetActive(true);
                bonusWordLetter.localScale = Vector3.one;
                bonusWordLetter.GetComponent<TextMesh>().text = currentBonusWord.Substring(currentBonusWordProgress, 1);
                bonusWordLetter.position = toSpawn.position + Vector3.up * (1 + 0.55f);
                bonusWordLetter.DOMoveY(1 + 0.55f, 0.3f).SetEase(Ease.OutBack).SetDelay(delay).OnComplete(() =>
                {
                    bonusWordLetter.DOLocalMoveY(1 + 0.25f, 0.5f).SetLoops(-1, LoopType.Yoyo);
                });
            }
        }

        // Moving the recycled tile to the end keeps the pool in track order.
        tilesPool.RemoveAt(0);

        tilesPool.Add(toSpawn);

        if (friends.Count > 0 && friendIterator < friends.Count)
        {
            Friend target = friends[friendIterator];
            if (progress - 1 == target.score)
            {
                int pusher = friendIterator;
                int sameScoreCount = 0;
                // Friends tied on a score share one label: one of them is picked at random and the
                // iterator skips them all. With scores [3, 5, 5, 8], the iterator at 1 and 5 tiles
                // reached, index 1 or 2 is shown and the iterator ends at 3.
                while (++pusher < friends.Count && friends[pusher].score == target.score)
                {
                    sameScoreCount++;
                }
                if (sameScoreCount > 0)
                {
                    target = friends[friendIterator + UnityEngine.Random.Range(0, sameScoreCount + 1)];
                    friendIterator += sameScoreCount;
                }
                friendIterator++;

                // Only a label at least 6 units behind the camera is reused, so visible labels are
                // not moved.
                Transform friendText = friendTexts.Find(x => camHolderTransform.position.x - x.position.x > 6);
                if (friendText)
                {
                    Vector3 pos = new Vector3(toSpawn.position.x + 5, 0, 0);

                    friendText.position = pos;
                    friendText.gameObject.GetComponent<TextMesh>().text = target.name.ToUpper() + "  " + target.score;
                }
            }
        }
    }

    /// <summary>
    /// A ruby still on this tile from its previous trip round the pool is reattached to match the
    /// tile's new scale. Otherwise the spawn chance is 5%, or 30% during well-done particles; when
    /// no locked balls remain the threshold is raised by 1.3×, capped at 0.97, so 0.95 becomes 0.97
    /// (3%) and 0.7 becomes 0.91 (9%).
    /// </summary>
    void TrySpawnRuby(Transform tile)
    {
        Transform ruby = rubiesPool.Find(x => x.parent == tile);
        float probab = 0.95f;
        if (ballPerfectParticles.isPlaying)
        {
            probab = 0.7f;
        }
        if (!shopBallsController.HasAvailableLockedItems())
        {
            probab = Mathf.Min(0.97f, probab * 1.3f);
        }

        if (ruby)
        {
            AttachRuby(ruby, tile);
        }
        else if (UnityEngine.Random.value > probab)
        {
            Transform toAttach = rubiesPool.Find(x => !x.gameObject.activeSelf);
            if (ruby == null && toAttach && !toAttach.gameObject.activeSelf)
            {
                toAttach.gameObject.SetActive(true);
                AttachRuby(toAttach, tile);
            }
        }
    }

    /// <summary>
    /// Local scale is the inverse of the tile's scale so the ruby's world size stays at 1.2 in each
    /// axis.
    /// </summary>
    void AttachRuby(Transform ruby, Transform to)
    {
        ruby.parent = to;
        ruby.localScale = new Vector3(1.2f / to.localScale.x, 1.2f / to.localScale.y, 1.2f / to.localScale.z);
        ruby.localPosition = new Vector3(-0.021f, 1.7f);
    }

    void StartGame()
    {
        // Ad work is paused during play and resumed by ContinueAdInit after the run.
        CustomUtils.CallCustomAdFunction(CustomUtils.CustomAdFunction.HEYZAP_PAUSE_EXPENSIVE_WORK);
        // Steering is anchored at the current pointer so the starting tap does not jerk the ball,
        // and mouseDown is set because that tap is still held.
        lastX = Input.mousePosition.x;
        targetX = 0;
        mouseDown = true;
        gameOver = false;

        attempts++;
        PlayerPrefs.SetInt("attempts", attempts);
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Default", "Level");

        // The first bounce runs without a landing test because the ball starts above the first
        // tile.
        CheckGround(true);

        ballShadowTransform.localScale = Vector2.one * 2;

        soundManager.PlaySound(CustomSoundEntry.INTRO_2);
    }

    void ResetTapToPlay()
    {
        DOTween.Kill(tapToPlay.transform.Find("tutorial_Tap"));
        tapToPlay.SetActive(false);
    }

    /// <summary>
    /// The tutorial hand swings between X −130 and 40 until ResetTapToPlay kills its tween.
    /// </summary>
    void InitTapToPlay()
    {
        tapToPlay.SetActive(true);
        GameObject tap = tapToPlay.transform.Find("tutorial_Tap").gameObject;
        DOTween.Kill(tap.transform);
        tap.transform.localPosition = new Vector2(-130, tap.transform.localPosition.y);
        tap.transform.DOLocalMoveX(40, 0.6f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
    }

    /// <summary>
    /// Every gameOversPerAd-th game over shows an interstitial one second later, and the game-over
    /// screen follows from OnInterstitielClosed; if none is ready the screen opens directly. With
    /// gameOversPerAd 4, runs 1–3 go straight to the screen and run 4 tries the ad. With ads off
    /// the count restarts at 1 rather than 0.
    /// </summary>
    void GameOver()
    {
        gameOversCount++;
        if (gameOversCount == gameOversPerAd)
        {
            gameOversCount = 0;
            if (ads)
            {
                if (CustomUtils.IsInterstitielReady())
                {
                    DOVirtual.DelayedCall(1, () =>
                    {
                        CustomUtils.ShowInterstitiel();
                    }, true);
                }
                else
                {
                    OnInterstitielClosed();
                }
            }
            else
            {
                gameOversCount = 1;
                InitGameOver();
            }
        }
        else
        {
            InitGameOver();
        }
    }

    public void OnInterstitielClosed()
    {
        InitGameOver();
    }

    public void Retry()
    {
        soundManager.PlaySound(CustomSoundEntry.INTRO);

        ResetGameOver(false);
        ResetGame();
        InitMenu();

    }

    public void RateGame()
    {
        ratedGame = true;
        PlayerPrefs.SetInt("ratedGame", 1);
        GameAnalytics.NewDesignEvent("Rate:Success");
        ratePanel.SetActive(false);
        // Opens the store listing for ANDROID_APP_ID.
        Application.OpenURL("market://details?id=" + ANDROID_APP_ID);
    }

    /// <summary>
    /// Opens the profile in the installed app when its scheme check passes, otherwise in the
    /// browser.
    /// </summary>
    public void GotoFacebook(string id)
    {
        GameAnalytics.NewDesignEvent("Misc:FacebookBall");
        CustomNative.CheckURLScheme("fb");
        string url = "fb://facewebmodal/f?href=https://www.facebook.com/" + id;
        Application.OpenURL(CustomNative.CheckURLScheme("com.facebook.katana") ? url : "https://www.facebook.com/" + id);
    }

    /// <summary>
    /// Uses the app link when the app's scheme check passes, otherwise the web profile.
    /// </summary>
    public void GotoTwitter(string id)
    {
        GameAnalytics.NewDesignEvent("Misc:TwitterBall");
        CustomNative.CheckURLScheme("twitter");
        string url;
        if (CustomNative.CheckURLScheme("com.twitter.android"))
            url = "twitter://user?screen_name=" + id;
        else
            url = "https://www.twitter.com/" + id;
        Application.OpenURL(url);
    }

    /// <summary>
    /// The analytics label depends on whether the tap came from settings; the app opens directly
    /// when installed, otherwise its store page opens.
    /// </summary>
    public void DownloadFloors(GameObject button)
    {
        if (settingsContainer.activeSelf)
        {
            GameAnalytics.NewDesignEvent("Misc:DownloadFloorsSettings");
        }
        else
        {
            GameAnalytics.NewDesignEvent("Floors:Success");
        }

        if (CustomNative.CheckURLScheme("com.telbetor.floors"))
        {
            Application.OpenURL("com.telbetor.floors://");
        }
        else
        {
            Application.OpenURL("market://details?id=com.telbetor.floors");
        }
    }

    /// <summary>
    /// Hides the cooldown timer on the word panel and fills it with the live word; a panel already
    /// on the game-over screen slides in again to draw attention.
    /// </summary>
    public void WordReady()
    {
        bonusWordPanel.transform.GetChild(1).GetChild(2).gameObject.SetActive(false);
        PrepareBonusWordPanelToShow();
        if (bonusWordPanel.activeSelf && gameoverContainer.activeSelf)
        {
            ShowPanel(bonusWordPanel, bonusWordPanel.GetComponent<RectTransform>().anchoredPosition.y, 0.2f);
        }
    }

    /// <summary>
    /// A finished word pays out, starts the cooldown, draws a new random word, saves both and turns
    /// the panel into a reminder; a notification for the next word is scheduled 1.2 s after the
    /// reward closes. An unfinished word only shakes the panel with the locked sound.
    /// </summary>
    public void BonusWordButtonClick()
    {
        if (currentBonusWordProgress == currentBonusWord.Length)
        {
            onRewardClosed.AddListener(() =>
            {
                DOVirtual.DelayedCall(1.2f, () => SetupNotification(localizer.GetLocalizedString("new_word"), timePerWord, localizer.GetLocalizedString("get_it_now")), true);
            });
            OpenReward(RewardType.GEMS, "word");
            wordTimer.Reset(timePerWord);

            currentBonusWordProgress = 0;
            currentBonusWord = bonusWords[UnityEngine.Random.Range(0, bonusWords.Length)];
            PlayerPrefs.SetInt("currentBonusWordProgress", currentBonusWordProgress);
            PlayerPrefs.SetString("currentBonusWord", currentBonusWord);

            MakeBonusWordPanelAReminder();
        }
        else
        {
            Transform t = bonusWordPanel.transform.GetChild(1);
            DOTween.Kill(t, true);
            t.DOPunchPosition(new Vector2(15, 0), 0.5f, 10, 1);
            soundManager.PlaySound(CustomSoundEntry.BUTTON_LOCKED);
        }
    }

    /// <summary>
    /// A complete word shows the claim elements (children 0 and 1/0); otherwise the progress
    /// element is shown and the text moves right. Both states then show the word with uncollected
    /// letters colored.
    /// </summary>
    void PrepareBonusWordPanelToShow()
    {
        if (currentBonusWordProgress == currentBonusWord.Length)
        {
            bonusWordPanel.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
            bonusWordPanel.transform.GetChild(0).gameObject.SetActive(true);
            bonusWordPanel.transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
            bonusWordPanel.transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition = new Vector2(-105, 1.35f);

        }
        else
        {
            bonusWordPanel.transform.GetChild(0).gameObject.SetActive(false);
            bonusWordPanel.transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition = new Vector2(-78, 1.35f);
            bonusWordPanel.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
        }
        bonusWordPanel.transform.GetChild(1).GetComponent<Text>().text = GetBonusTextProgressFormatted("#AE3D77FF");
    }

    /// <summary>
    /// Hides the word behind question marks and shows the cooldown timer. There are min(5, length −
    /// 1) + 1 marks: "HOP" gives "? ? ?" and any word of six or more letters gives six.
    /// </summary>
    void MakeBonusWordPanelAReminder()
    {
        bonusWordPanel.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
        bonusWordPanel.transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
        bonusWordPanel.transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition = new Vector2(-105, 1.35f);
        bonusWordPanel.transform.GetChild(0).gameObject.SetActive(false);
        bonusWordPanel.transform.GetChild(1).GetChild(2).gameObject.SetActive(true);

        string newWord = "?";
        for (int i = 0; i < Mathf.Min(5, currentBonusWord.Length - 1); i++)
        {
            newWord += " ?";
        }

        bonusWordPanel.transform.GetChild(1).gameObject.GetComponent<Text>().text = "<color=#AE3D77FF>" + newWord + "</color>";
    }

    /// <summary>
    /// recover false builds a fresh set of panels after a run; recover true patches the existing
    /// ones after a reward closes. Panels only appear for players with enough attempts and best
    /// score. Order of candidates: a video or rating slot, then a gift or (60% of the time) a gift
    /// reminder, then a ball or (60%) a ball reminder while locked balls remain.
    /// </summary>
    void InitGameOver(bool recover = false)
    {
        overlayCam.gameObject.SetActive(true);
        gameoverContainer.SetActive(true);

        float gap = 0.325f;
        int len = 0;

        if (!recover && attempts >= attemptsPerReadyPlayer && bestScore >= scorePerReadyPlayer)
        {
            List<GameObject> panelsAvailable = new List<GameObject>();

            // The video is offered on the run just before the one that triggers an interstitial,
            // and its screen uses a longer 0.4 s stagger.
            if (gameOversCount == gameOversPerAd - 1 && CustomUtils.IsRewardedVideoReady())
            {
                panelsAvailable.Add(videoPanel);
                gap = 0.4f;
            }
            else if (suggestToRate)
            {
                suggestToRate = false;
                panelsAvailable.Add(ratePanel);
            }

            bool video = (panelsAvailable.IndexOf(videoPanel) > -1);
            bool rate = (panelsAvailable.IndexOf(ratePanel) > -1);

            if (giftTimer.Ready())
            {
                panelsAvailable.Add(giftPanel);
            }
            else
            {

                if (UnityEngine.Random.value > 0.4f)
                {
                    panelsAvailable.Add(giftReminderPanel);
                }
            }

            if (shopBallsController.HasAvailableLockedItems())
            {
                if (rubies >= rubiesPerBall)
                {
                    panelsAvailable.Add(ballPanel);
                }
                else if (UnityEngine.Random.value > 0.4f)
                {
                    panelsAvailable.Add(ballReminderPanel);
                }
            }

            GameObject shareButton = gameoverButtons.transform.Find("gameover_ShareButton").gameObject;
            shareButton.GetComponent<CustomButton>().resetFlash();

            bool giftReminder = (panelsAvailable.IndexOf(giftReminderPanel) > -1);
            bool ballReminder = (panelsAvailable.IndexOf(ballReminderPanel) > -1);

            // The word panel joins 60% of the time, or every time when the finished word is
            // waiting to be claimed.
            float chance = 0.4f;
            if (currentBonusWordProgress == currentBonusWord.Length)
            {
                chance = 0;
            }

            if (UnityEngine.Random.value > chance)
            {
                int startPos = 0;
                if (video || rate)
                {
                    startPos = 1;
                }
                // Half the time, and every time the list already holds three panels, one reminder
                // is removed first (chosen at random when both exist). For [video, gift reminder,
                // ball reminder] one reminder goes and the word panel is inserted at slot 1, after
                // the video.
                if (UnityEngine.Random.value > 0.5f || panelsAvailable.Count == 3)
                {
                    if (giftReminder || ballReminder)
                    {
                        int reminderIndex = (!giftReminder) ? panelsAvailable.IndexOf(ballReminderPanel) : panelsAvailable.IndexOf(giftReminderPanel);
                        if (giftReminder & ballReminder)
                        {
                            reminderIndex = panelsAvailable.IndexOf((UnityEngine.Random.value <= 0.5f) ? ballReminderPanel : giftReminderPanel);
                        }

                        panelsAvailable.RemoveAt(reminderIndex);
                    }
                }
                if (panelsAvailable.Count < 3)
                {
                    panelsAvailable.Insert(startPos, bonusWordPanel);
                }

                // The word panel shows the live word when the cooldown is ready and the reminder
                // form otherwise.
                if (wordTimer.Ready())
                {
                    PrepareBonusWordPanelToShow();
                }
                else
                {
                    MakeBonusWordPanelAReminder();
                }
            }

            // hasOffer marks screens that already have an actionable offer. Such screens are never
            // swapped for the share, floors or like suggestion.
            bool hasOffer = (panelsAvailable.IndexOf(videoPanel) >= 0 || panelsAvailable.IndexOf(ballPanel) >= 0 || panelsAvailable.IndexOf(giftPanel) >= 0 || chance == 0);
            bool suggestToShareChance = UnityEngine.Random.value > 0.8f;
            // With nothing listed, or 20% of the time when only reminders or the word panel are
            // listed, the list is replaced: the other-app panel (50% once attempts reach 10), else
            // the share suggestion (40%, not after an awesome score), else the like panel (20%),
            // each with its own roll.
            if (panelsAvailable.Count == 0 || (suggestToShareChance && !hasOffer && (ballReminder || giftReminder || panelsAvailable.IndexOf(bonusWordPanel) > -1)))
            {
                panelsAvailable.Clear();
                if (UnityEngine.Random.value > 0.5f && attempts >= 10)
                {
                    GameAnalytics.NewDesignEvent("Floors:Suggest");
                    panelsAvailable.Add(floorsPanel);
                }
                else if (UnityEngine.Random.value > 0.6f && !gotAwesomeScore)
                {
                    SuggestToShare(shareButton);
                }
                else if (UnityEngine.Random.value > 0.8f)
                {
                    panelsAvailable.Add(likePanel);
                }
            }

            // An awesome score always triggers the share suggestion, and the flag is cleared after
            // use.
            if (gotAwesomeScore)
            {
                SuggestToShare(shareButton);
                gotAwesomeScore = false;
            }

            len = panelsAvailable.Count;
            if (len > 0)
            {

                // A single panel sits at 0; otherwise the first goes to 120 and each next one 120
                // below the one before, read back from the Y that ShowPanel has just set. Three
                // panels land at 120, 0 and −120 with delays of 0, 0.3 and 0.6 s.
                float ypos = (panelsAvailable.Count == 1) ? 0 : 120;
                for (int i = 0; i < len; i++)
                {
                    GameObject panel = panelsAvailable[i];
                    if (i > 0)
                    {
                        ypos = panelsAvailable[i - 1].GetComponent<RectTransform>().anchoredPosition.y - 120;
                    }
                    ShowPanel(panel, ypos, i * 0.3f);
                }
            }
        }
        else if (recover)
        {
            // After a reward: a gift panel whose timer restarted becomes a reminder at the same
            // height, a ready gift replaces its reminder, and a player who can now afford a ball
            // sees the ball panel. A new panel goes below the lowest one and is dropped if that
            // would be at −125 or lower, so a lowest panel at 0 allows −120 but one at −120 does
            // not.
            float time = 0.2f;
            if (!giftTimer.Ready() && giftPanel.activeSelf)
            {
                giftPanel.SetActive(false);
                ShowPanel(giftReminderPanel, giftPanel.GetComponent<RectTransform>().anchoredPosition.y, time);
                time += 0.3f;
            }

            if (giftTimer.Ready() && !giftPanel.activeSelf && giftReminderPanel.activeSelf)
            {
                GiftReady();
                time += 0.3f;
            }

            if (shopBallsController.HasAvailableLockedItems())
            {
                if (!ballPanel.activeSelf && rubies >= rubiesPerBall)
                {
                    float newYPos;
                    if (ballReminderPanel.activeSelf)
                    {
                        ballReminderPanel.SetActive(false);
                        newYPos = ballReminderPanel.GetComponent<RectTransform>().anchoredPosition.y;
                    }
                    else
                    {
                        newYPos = GetVacantPanelPlace();
                    }
                    if (newYPos > -125)
                    {
                        ShowPanel(ballPanel, newYPos, time);
                    }
                }
                else if (rubies < rubiesPerBall && !ballReminderPanel.activeSelf && GetVacantPanelPlace() > -125)
                {
                    ShowPanel(ballReminderPanel, GetVacantPanelPlace(), time);
                }
            }
        }

        if (ballReminderPanel.activeSelf)
        {
            // Shows progress toward the price, for example "150/200".
            ballReminderPanel.transform.Find("Text").GetComponent<Text>().text = rubies + "/" + rubiesPerBall;
        }

        // The buttons rise to 65, or 170 with ads, after all panels are in: with two panels and a
        // 0.325 s stagger they wait 0.325 × 5 = 1.625 s; in recover mode the wait is a fixed three
        // staggers.
        int ypos2 = 65 + (!ads ? 0 : 105);

        RectTransform buttonsRT = gameoverButtons.GetComponent<RectTransform>();
        buttonsRT.anchoredPosition = new Vector3(buttonsRT.anchoredPosition.x, -50, 0);
        buttonsRT.DOAnchorPosY(ypos2, gap).SetDelay(!recover ? gap * (len + 3) : (gap * 3)).SetEase(Ease.OutCubic);
    }

    /// <summary>
    /// Pops the share picture up at a random offset (−50..50, −40..40) and tilt (−10..9 degrees),
    /// flies it to 70 units out on the opposite side, and after 1.2 s shrinks it toward the share
    /// button. Unless the score was awesome, the other buttons drop below the screen and slide back
    /// 3.1 s later; the share button is highlighted after 2.1 s.
    /// </summary>
    public void SuggestToShare(GameObject button)
    {
        GameAnalytics.NewDesignEvent("Share:Suggest");
        sharePic.SetActive(true);
        Vector3 newPosition = new Vector2(UnityEngine.Random.Range(-50, 51), UnityEngine.Random.Range(-40, 41));

        newPosition.z = -10;
        sharePic.transform.localPosition = newPosition;
        sharePic.transform.localRotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(-10, 10));
        sharePic.transform.localScale = new Vector3(0, 0, 1);
        MakeFlash();

        soundManager.PlaySound(CustomSoundEntry.SHARE);
        Vector3 invertedPosition = (newPosition * -1).normalized * 70;
        invertedPosition.z = -10;
        sharePic.transform.DOScale(new Vector3(300, 300, 1), 0.4f).SetEase(Ease.OutBack);
        sharePic.transform.DOLocalMove(invertedPosition, 0.6f).SetEase(Ease.OutSine).OnComplete(() =>
        {
            sharePic.transform.DOLocalMove(new Vector3(-85, -315, -10), 0.3f).SetEase(Ease.InSine).SetDelay(1.2f);
            sharePic.transform.DOScale(new Vector3(0, 0, 1), 0.3f).SetEase(Ease.InSine).SetDelay(1.2f);
        });

        if (!gotAwesomeScore)
        {
            foreach (Transform child in gameoverButtons.transform)
            {

                if (button.transform != child)
                {
                    RectTransform target = child.gameObject.GetComponent<RectTransform>();
                    target.anchoredPosition = new Vector3(target.anchoredPosition.x, -170, 0);
                    target.DOAnchorPosY(300 - 250, 0.3f).SetDelay(0.6F + 2.5f).SetEase(Ease.OutCubic);
                }
            }
        }

        HighlightButton(button, 2.1f);
    }

    /// <summary>
    /// Returns 120 below the lowest active child of the game-over screen, starting from 120; with
    /// nothing active it returns 0.
    /// </summary>
    public float GetVacantPanelPlace()
    {
        float panelYpos = 120;
        foreach (Transform child in gameoverContainer.transform)
        {
            GameObject panelTemp = child.gameObject;
            if (panelTemp.activeSelf)
            {
                float panelPosition = panelTemp.GetComponent<RectTransform>().anchoredPosition.y;
                if (panelPosition < panelYpos)
                {
                    panelYpos = panelPosition;
                }
            }
        }

        panelYpos = panelYpos - 120;
        return panelYpos;
    }

    /// <summary>
    /// From() makes the button jump to 1.3× and shrink back to its own scale in 0.2 s, with the
    /// sounds and flash starting with it. The delayed call ignores time scale, so the highlight
    /// keeps its timing while Update is slowing time.
    /// </summary>
    void HighlightButton(GameObject buttonObject, float delay, bool sound = true, bool flash = true)
    {
        CustomButton button = buttonObject.GetComponent<CustomButton>();
        Action highlight = () =>
        {
            button.gameObject.transform.DOScale(Vector3.one * 1.3f, 0.2f).OnStart(() =>
            {
                if (sound)
                {
                    soundManager.PlaySound(CustomSoundEntry.BUTTON_FEATURE_2);
                    soundManager.PlaySound(CustomSoundEntry.BUTTON_FEATURE);
                }
                if (flash)
                {
                    button.startFlash(0.5f);
                }
            }).SetEase(Ease.OutCubic).From();
        };

        if (delay > 0)
        {
            DOVirtual.DelayedCall(delay, () => highlight(), true);
        }
        else
        {
            highlight();
        }
    }

    /// <summary>
    /// Starts the panel one width to the left with zero height and grows it in over 0.3 s after
    /// delay. Its Y is set at once, which InitGameOver relies on to stack the next panel. The
    /// panel's button is highlighted 0.2 s into the slide; an unfinished word panel gets no flash,
    /// while a finished one also grows its claim element.
    /// </summary>
    void ShowPanel(GameObject panel, float yPos, float delay)
    {
        float delta = 0.3f;

        panel.SetActive(true);
        RectTransform rt = panel.GetComponent<RectTransform>();
        rt.anchoredPosition = new Vector2(-rt.rect.width, yPos);
        panel.transform.localScale = new Vector3(1, 0, 1);

        foreach (Transform child in panel.transform)
        {
            if (child.name.StartsWith("Button"))
            {
                child.gameObject.GetComponent<CustomButton>().resetFlash();
            }
        }

        rt.DOAnchorPosX(0, delta).SetEase(Ease.OutCubic).SetDelay(delay);
        panel.transform.DOScaleY(1, delta).SetEase(Ease.OutCubic).SetDelay(delay);

        Transform tr = panel.transform.Find("Button");
        if (tr != null && tr.gameObject.activeSelf)
        {
            GameObject btn = tr.gameObject;

            bool applyBonus = true;
            if (panel == bonusWordPanel)
            {
                if (currentBonusWordProgress < currentBonusWord.Length)
                {
                    applyBonus = false;
                }
                else
                {
                    Transform tr2 = bonusWordPanel.transform.GetChild(1).GetChild(0);
                    tr2.localScale = new Vector2(0, 1);
                    tr2.DOScaleX(1, 0.5f).SetDelay(delta + delay - 0.2f).SetEase(Ease.InOutCubic);
                }
            }

            HighlightButton(btn, delta + delay - 0.1f, true, applyBonus);

        }

        if (panel == videoPanel)
        {
            GameAnalytics.NewDesignEvent("VideoAds:SuggestGameover");
        }

        if (panel == ratePanel)
        {
            GameAnalytics.NewDesignEvent("Rate:Suggest");
        }

        if (panel == ballPanel)
        {
            GameAnalytics.NewDesignEvent("NewBall:Suggest");
        }

        if (panel == giftPanel)
        {
            GameAnalytics.NewDesignEvent("Gift:Suggest");
        }
    }

    /// <summary>
    /// save true keeps the offer panels active for recover mode; false hides every one of them for
    /// a fresh run.
    /// </summary>
    void ResetGameOver(bool save = false)
    {
        gameoverContainer.SetActive(false);
        if (sharePic.activeSelf)
        {

            DOTween.Kill(sharePic.transform);
            sharePic.SetActive(false);
        }
        if (!save)
        {
            if(videoPanel.activeSelf) {
               videoPanel.SetActive(false);
            }
            if(giftPanel.activeSelf) {
                giftPanel.SetActive(false);
            }
            if (giftReminderPanel.activeSelf) {
                giftReminderPanel.SetActive(false);
            }
            if (ballPanel.activeSelf) {
                ballPanel.SetActive(false);
            }
            if (ballReminderPanel.activeSelf) {
                ballReminderPanel.SetActive(false);
            }
            if (ratePanel.activeSelf) {
                ratePanel.SetActive(false);
            }
            if (likePanel.activeSelf) {
                likePanel.SetActive(false);
            }
            if (floorsPanel.activeSelf) {
                floorsPanel.SetActive(false);
            }
            if (bonusWordPanel.activeSelf) {
                bonusWordPanel.SetActive(false);
            }
        }
    }

    void ReportPerfectAchievement()
    {
        CustomUtils.SubmitAchievement("perfect1", bestComboCounter);
        CustomUtils.SubmitAchievement("perfect2", bestComboCounter);
        CustomUtils.SubmitAchievement("perfect3", bestComboCounter);
    }

    /// <summary>
    /// Ends a run: records the combo, drops the ball, tilts the camera and takes the share
    /// snapshot. The fall sign, logo and score are shown, the word banner is centred, the game
    /// camera renders once into shareTexture, and everything is restored before the game-over flow
    /// starts.
    /// </summary>
    void FinishGame()
    {
        if (comboCounter > 0 && bestComboCounter < comboCounter)
        {
            bestComboCounter = comboCounter;
        }

        comboCounter = 0;
        tileSizeMaxed = false;

        DOTween.Kill(ballTransform);
        ballTransform.DOMoveY(-30, 0.7f).SetEase(Ease.OutSine);
        if (ballPerfectParticles.isPlaying)
        {
            ballPerfectParticles.Stop();
        }

        soundManager.PlaySound(CustomSoundEntry.FAIL);
        gameOver = true;
        ballShadow.SetActive(false);
        DOTween.Kill(camHolderTransform);
        camHolderTransform.DORotate(new Vector3(0, 0, -20), 0.5f, RotateMode.Fast).SetEase(Ease.OutCubic);
        // Integer Range excludes 30, so the tilt is −30..29 degrees and the Z offset is that over
        // 5, for example 25 gives 5 units.
        int sign = UnityEngine.Random.Range(-30, 30);

        Vector3 fallSignPos = ballTransform.position;
        fallSignPos.z = 0;
        fallSign.transform.position = fallSignPos + Vector3.down * 4 + Vector3.forward * sign / 5;
        fallSign.transform.rotation = Quaternion.Euler(0, 90, sign);
        fallSign.SetActive(true);

        shareGameLogo.SetActive(true);
        shareGameScore.GetComponent<TextMesh>().text = "" + score;
        shareGameScore.SetActive(true);

        Vector2 tmp = bonusWordGameplay.anchoredPosition;
        bonusWordGameplay.anchoredPosition = Vector2.zero;

        RenderTexture rt = RenderTexture.active;
        cam.targetTexture = shareTexture;
        cam.Render();
        cam.targetTexture = rt;

        fallSign.SetActive(false);
        shareGameLogo.SetActive(false);
        shareGameScore.SetActive(false);

        bonusWordGameplay.anchoredPosition = tmp;
        FinishGameConfirmed();
    }

    /// <summary>
    /// Puts the ball back on the centre line one unit ahead, snaps every tile to Z 0 and re-shows
    /// the tap prompt after 0.5 s. Setting scaleMultipler to 10 before the flush clamps it to full
    /// size, so the resumed run has maxed tiles; all rubies are removed.
    /// </summary>
    void Revive()
    {
        reviveUsed = true;


        DOTween.Kill(ballTransform);

        DOTween.Kill(camHolderTransform);
        DOTween.Kill(ballShadowTransform);
        DOTween.Kill(shadowTargetTile);

        Vector3 newPos = new Vector3(ballTransform.position.x, defaultBallPos.y, shadowTargetTile.position.z);
        newPos.z = 0;
        newPos.x += 1;
        ballTransform.DOMove(newPos, 0.5f).SetEase(Ease.OutCubic);
        ballShadow.SetActive(true);
        ballShadowTransform.localScale = Vector3.zero;
        ballShadowTransform.DOScale(new Vector3(2, 2, 1), 0.5f).SetEase(Ease.OutCubic);
        newPos.y = 0.3f;
        ballShadowTransform.position = newPos;

        camHolderTransform.DORotate(Vector3.zero, 0.5f).SetEase(Ease.OutCubic);
        camHolderTransform.DOMoveZ(0, 0.5f).SetEase(Ease.OutCubic);
        camHolderTransform.DOMoveX(newPos.x - 2.5f, 0.5f).SetEase(Ease.OutCubic);

        foreach (Transform tile in tilesPool)
        {
            DOTween.Kill(tile);
            tile.DOMoveZ(0, 0.5f).SetEase(Ease.OutCubic);
        }

        DOVirtual.DelayedCall(0.5f, () =>
        {
            targetX = 0;
            InitTapToPlay();
        });

        scaleMultipler = 10;

        MakeTilesFlush();

        rubiesPool.ForEach(x => x.gameObject.SetActive(false));

        if (bonusWordLetter.gameObject.activeSelf)
        {
            bonusWordLetter.DOMoveZ(0, 0.5f).SetEase(Ease.OutCubic);
        }
    }

    /// <summary>
    /// Resumes without counting an attempt, and CheckGround(false) tests a landing on its very
    /// first call.
    /// </summary>
    void StartGameFromRevive()
    {
        ResetTapToPlay();
        lastX = Input.mousePosition.x;
        mouseDown = true;
        gameOver = false;
        CheckGround();
    }

    /// <summary>
    /// The game-over screen follows 0.2 s later. An awesome score needs a previous best of at least
    /// 30 and, by integer division, at least double it: best 30 with score 60 qualifies, 59 does
    /// not.
    /// </summary>
    void FinishGameConfirmed()
    {
        DOVirtual.DelayedCall(0.2f, () =>
        {
            GameOver();
        });

        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Default", "Level", "Score", score);


        GameObject best = gameContainer.transform.Find("game_Best").gameObject;
        best.SetActive(true);
        best.transform.localScale = new Vector2(1, 0);
        best.transform.DOScaleY(1, 0.3f).SetEase(Ease.OutExpo).SetDelay(0.3f);

        Text bestText = best.GetComponent<Text>();

        if (score > bestScore)
        {
            if (bestScore >= 30 && score / bestScore >= 2)
            {
                gotAwesomeScore = true;
            }
            bestScore = score;
            bestText.text = localizer.GetLocalizedString("new_best").ToUpper();
            PlayerPrefs.SetInt("bestScore", bestScore);
            CustomUtils.SubmitAchievement("score1", bestScore);
            CustomUtils.SubmitAchievement("score2", bestScore);
            CustomUtils.SubmitAchievement("score3", bestScore);
        }
        else
        {
            bestText.text = localizer.GetLocalizedString("best").ToUpper() + ": " + bestScore;
        }

        CustomUtils.SubmitScore(bestScore);

        ReportPerfectAchievement();

        CustomUtils.SubmitAchievement("games1", attempts);
        CustomUtils.SubmitAchievement("games2", attempts);
        CustomUtils.SubmitAchievement("games3", attempts);
        ContinueAdInit();

        // The chosen color stays first while the rest are reshuffled, so each run cycles through
        // the palette in a new order.
        Color first = colors[0];
        colors.RemoveAt(0);
        RandomizeList(colors);
        colors.Insert(0, first);
    }

    void Update()
    {
        // Any selected UI object counts as typing, so taps aimed at UI do not start or steer play.
        bool isTyping = false;
        if (EventSystem.current != null)
        {
            isTyping = EventSystem.current.currentSelectedGameObject != null;
        }
        // A run starts or resumes only from a tap while no run is active, the tap prompt is
        // visible and no overlay panel is up. With ads on, a promo that is still showing swallows
        // the tap, otherwise the promo is locked.
        if (gameOver && tapToPlay.activeSelf && !isTyping && Input.GetMouseButtonDown(0) && !whitePanel.activeSelf)
        {
            if (ads && !TelbetorPromo.finished)
            {
                if (TelbetorPromo.IsTelbetorPromoShowing())
                {
                    return;
                }
                TelbetorPromo.LockTelbetorPromo();
            }

            if (menuContainer.activeSelf)
            {
                // A visible menu means a new run, and new players (best counter hidden) get a 1 s
                // ramp from 0.4 time scale; otherwise play resumes after a revive with a 2 s ramp
                // from 0.6.
                if (!menuBestCounter.activeSelf)
                {
                    DOTween.To((x) => Time.timeScale = x, 0.4f, 1, 1);
                }

                ResetMenu();
                InitGame();
                StartGame();


            }
            else
            {
                DOTween.To((x) => Time.timeScale = x, 0.6f, 1, 2);
                StartGameFromRevive();
            }
            return;
        }

        float transitionTime = 3.5f;

        if (!gameOver)
        {
            if (Input.GetMouseButtonDown(0) && !mouseDown && !isTyping)
            {
                mouseDown = true;

                lastX = Input.mousePosition.x;
            }
            else if (Input.GetMouseButton(0) && !isTyping && mouseDown)
            {
                // Dragging left raises targetX, scaled by 750 / Screen.width so the same share of
                // the screen steers the same amount on any screen: a full-width drag moves 18.75
                // units.
                targetX += (lastX - Input.mousePosition.x) * 0.025f * 750 / Screen.width;
                lastX = Input.mousePosition.x;
            }
            else if (Input.GetMouseButtonUp(0) && mouseDown)
            {
                mouseDown = false;
            }
            {
                // Runs every frame of play: the ball advances at ballSpeed in X and eases toward
                // targetX in Z at a rate of 10.5 per second.
                Vector3 newpos = ballTransform.position;
                newpos.x += ballSpeed * Time.deltaTime;
                newpos.z = Mathf.Lerp(newpos.z, targetX, transitionTime * 3 * Time.deltaTime);

                ballTransform.position = newpos;

                Vector3 shadowPos = ballShadowTransform.position;
                shadowPos.x = newpos.x;
                shadowPos.y = 0.3f;
                shadowPos.z = newpos.z;

                // Tiles are square, so the Z scale also gives the X half-size. Once the ball is
                // past the tile, the shadow moves to the landing tile; it shows only inside the
                // tile's footprint and is otherwise moved 10 units back in X.
                float halfDepth = shadowTargetTile.lossyScale.z / 2;
                Vector3 tilePos = shadowTargetTile.position;
                bool offTile = true;
                if (shadowPos.x > tilePos.x + halfDepth)
                {
                    shadowTargetTile = tilesPool[(score != 0) ? 2 : 1];
                }
                else if (System.Math.Abs(shadowPos.x - tilePos.x) < halfDepth && System.Math.Abs(shadowPos.z - tilePos.z) < halfDepth)
                {
                    offTile = false;
                }

                if (offTile)
                {
                    shadowPos.x -= 10;
                }

                ballShadowTransform.position = shadowPos;


                // The camera follows X at a rate of 7 per second and Z at 3.5 per second, with its
                // Z target clamped to ±2.
                float camZ = Mathf.Min(Mathf.Abs(newpos.z), 2);
                if (newpos.z < 0)
                {
                    camZ *= -1;
                }
                Vector3 newCamHolder = camHolderTransform.position;
                newCamHolder.x = Mathf.Lerp(newCamHolder.x, newpos.x, transitionTime * 2 * Time.deltaTime);
                newCamHolder.y = 0;
                newCamHolder.z = Mathf.Lerp(newCamHolder.z, camZ, transitionTime * Time.deltaTime);
                camHolderTransform.position = newCamHolder;
            }
        }
        else
        {
            // Outside play, Escape closes settings or the shop.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (settingsContainer.activeSelf)
                {
                    CloseSettings();
                }
                if (shopContainer.activeSelf)
                {
                    CloseShop();
                }
            }
            // On the game-over screen the share picture is hidden once it has no tween running.
            if (gameoverContainer.activeSelf && sharePic.activeSelf && !isTyping && !DOTween.IsTweening(sharePic.transform))
            {
                sharePic.SetActive(false);
            }
        }
    }
}
