// Builds the game's scene in code: the objects, names, children and components the scripts expect.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example;

/// <summary>
/// Creates every object the game scripts look for, directly in code, and keeps them reachable by
/// name. Build calls Make, which makes the world objects, then the canvas with its containers,
/// panels and two shop views, then the sound manager and the timers, kept inactive while their
/// fields are filled, and then the GameScript, whose fields are wired to the objects just made. The
/// sound manager and the timers are activated only after the timers' listeners are attached, and a
/// last step hides the containers and panels that start closed. Each helper registers what it makes
/// in objects, which Find searches before falling back to GameObject.Find.
/// </summary>
public class Scene
{
    /// <summary>
    /// Set by Make, and read by Host for the Show and Click commands.
    /// </summary>
    public GameScript game;
    public ShopController shopBalls, shopTiles;
    public CustomSoundManager sound;
    public CustomLocalizer localizer;
    /// <summary>
    /// Both start inactive and are activated near the end of Make, after their onReady listeners
    /// point at the game.
    /// </summary>
    public CustomTimer giftTimer, wordTimer;

    // Every object made here, in creation order, so that Find also reaches inactive ones.
    public List<GameObject> objects = new List<GameObject>();

    /// <summary>
    /// Each shop item is named from this list, in order, and Shop takes its colour from BallColors
    /// at the same index, so the two arrays must stay the same length (eleven entries each).
    /// </summary>
    public static readonly string[] BallItems = { "Default", "Random", "Facebook", "Twitter", "Floors", "Ball1", "Ball2", "Ball3", "Ball4", "Ball5", "Ball6" };
    /// <summary>
    /// Paired by index with TileColors in the same way, sixteen entries each. The same colours also
    /// become the game's colour list.
    /// </summary>
    public static readonly string[] TileItems = { "DefaultTile", "RandomTile", "Tile2", "Tile3", "Tile4", "Tile5", "Tile6", "Tile7", "Tile8", "Tile9", "Tile10", "Tile11", "Tile12", "Tile13", "Tile14", "Tile15" };
    /// <summary>
    /// Each item is this wide and the content is items times this wide: eleven balls give 1650,
    /// sixteen tiles 2400.
    /// </summary>
    public const float ItemWidth = 150;

    static readonly Color[] BallColors =
    {
        new Color(0.95f, 0.35f, 0.40f), new Color(0.60f, 0.60f, 0.60f), new Color(0.23f, 0.35f, 0.60f), new Color(0.11f, 0.63f, 0.95f),
        new Color(0.40f, 0.80f, 0.40f), new Color(1.00f, 0.80f, 0.20f), new Color(0.60f, 0.30f, 0.80f), new Color(0.10f, 0.10f, 0.10f),
        new Color(1.00f, 0.50f, 0.10f), new Color(0.90f, 0.90f, 0.90f), new Color(0.50f, 0.25f, 0.10f)
    };

    static readonly Color[] TileColors =
    {
        new Color(0.36f, 0.73f, 0.93f), new Color(0.80f, 0.80f, 0.80f), new Color(0.96f, 0.42f, 0.47f), new Color(0.99f, 0.76f, 0.29f),
        new Color(0.47f, 0.84f, 0.51f), new Color(0.67f, 0.51f, 0.89f), new Color(0.98f, 0.58f, 0.30f), new Color(0.30f, 0.80f, 0.77f),
        new Color(0.91f, 0.45f, 0.75f), new Color(0.55f, 0.62f, 0.95f), new Color(0.74f, 0.86f, 0.33f), new Color(0.95f, 0.33f, 0.24f),
        new Color(0.38f, 0.49f, 0.55f), new Color(0.85f, 0.65f, 0.45f), new Color(0.20f, 0.60f, 0.40f), new Color(0.70f, 0.20f, 0.40f)
    };

    public static Scene Build()
    {
        Scene s = new Scene();
        s.Make();
        return s;
    }

    /// <summary>
    /// First live object of the scene with this name, active or not. "a/b" looks for b under a.
    /// </summary>
    public GameObject Find(string name)
    {
        // Splits at the first slash only, so "a/b/c" looks for an object named a and then for the
        // path "b/c" below it through Transform.Find.
        string[] parts = name.Split(new char[] { '/' }, 2);
        foreach (GameObject go in objects)
        {
            // The bool test on go skips destroyed objects. When several objects share the first
            // name, such as the many "Button" objects, each is tried in creation order until one
            // has the child path.
            if (go && go.name == parts[0])
            {
                if (parts.Length == 1)
                {
                    return go;
                }
                Transform t = go.transform.Find(parts[1]);
                if (t != null)
                {
                    return t.gameObject;
                }
            }
        }
        // Only a plain name falls back to GameObject.Find, for objects not made through these
        // helpers. A path with no match gives null.
        return parts.Length == 1 ? GameObject.Find(name) : null;
    }

    // ---- helpers ----

    GameObject Obj(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // Passing false keeps the local position and scale as set, instead of adjusting them
            // to keep the world placement.
            go.transform.SetParent(parent, false);
        }
        foreach (Type t in components)
        {
            go.AddComponent(t);
        }
        // Every object made through the helpers passes here, so Find can reach it even after it is
        // deactivated.
        objects.Add(go);
        return go;
    }

    GameObject Ui(string name, Transform parent, float width, float height, params Type[] components)
    {
        // The RectTransform is added first so that the transform cast in the next line holds, and
        // the other components follow it.
        GameObject go = Obj(name, parent, typeof(RectTransform));
        ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
        foreach (Type t in components)
        {
            go.AddComponent(t);
        }
        return go;
    }

    GameObject Label(string name, Transform parent, string text, float width = 500, float height = 60)
    {
        GameObject go = Ui(name, parent, width, height, typeof(Text));
        go.GetComponent<Text>().text = text;
        return go;
    }

    GameObject Img(string name, Transform parent, float width, float height)
    {
        return Ui(name, parent, width, height, typeof(Image));
    }

    // A button: Image + CustomButton, child 0 an icon Image.
    GameObject Button(string name, Transform parent, float width = 120, float height = 120)
    {
        GameObject b = Ui(name, parent, width, height, typeof(Image), typeof(CustomButton));
        // The icon is always child 0, which Make relies on when it hangs extra parts under a
        // button's icon with GetChild(0).
        Img("icon", b.transform, width * 0.6f, height * 0.6f);
        return b;
    }

    // An offer panel: child "Text", then a child "Button" unless button is false.
    GameObject Panel(string name, Transform parent, string text, bool button = true)
    {
        // The panel's "Text" is child 0 and its "Button", when made, child 1; Make reaches the
        // button by name through Find("Button").
        GameObject p = Img(name, parent, 600, 100);
        Label("Text", p.transform, text);
        if (button)
        {
            Button("Button", p.transform);
        }
        return p;
    }

    GameObject Mesh(string name, Transform parent, Color color)
    {
        GameObject go = Obj(name, parent, typeof(MeshRenderer));
        // Each mesh gets a material of its own, so changing one colour leaves the others alone.
        go.GetComponent<MeshRenderer>().material = Mat(color);
        return go;
    }

    GameObject SpriteObj(string name, Transform parent)
    {
        return Obj(name, parent, typeof(SpriteRenderer));
    }

    GameObject TextMeshObj(string name, Transform parent, string text)
    {
        GameObject go = Obj(name, parent, typeof(TextMesh));
        go.GetComponent<TextMesh>().text = text;
        return go;
    }

    static Material Mat(Color color)
    {
        // A new material on every call; only the tiles share one, made once in Make.
        Material m = new Material();
        m.color = color;
        return m;
    }

    // A timer filled while inactive, so that its Awake sees the fields.
    CustomTimer Timer(string key, params Text[] timeTexts)
    {
        // The object is named after the key with its first letter raised, so "giftTimer" becomes
        // "GiftTimer". An empty key would fail on key[0].
        GameObject go = Obj(char.ToUpper(key[0]) + key.Substring(1), null);
        // Deactivated before the component is added, and activated only at the end of Make once
        // key, texts and listener are set.
        go.SetActive(false);
        CustomTimer timer = go.AddComponent<CustomTimer>();
        timer.key = key;
        timer.timeTexts = timeTexts;
        return timer;
    }

    static AnimationCurve Curve()
    {
        // A straight line from (0, 0) to (1, 1), used for each ease and fade curve the game needs.
        return new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    }

    ShopController Shop(string name, Transform container, string[] items, Color[] colors, string randomName)
    {
        // The view's children come in this order: content (child 0), label, scroll bar. Host.Click
        // and Make both reach the items through GetChild(0).
        GameObject view = Ui(name, container, 750, 300, typeof(ScrollRect));
        // Sized to hold every item side by side: 16 tiles × 150 = 2400 wide.
        GameObject content = Ui("content", view.transform, items.Length * ItemWidth, 300);
        Label(name + "_Label", view.transform, "");
        GameObject bar = Img(name + "_ScrollBar", view.transform, 600, 10);
        GameObject pad = Img(name + "_ScrollPad", bar.transform, 100, 10);
        ((RectTransform)bar.transform).anchoredPosition = new Vector2(0, -180);

        for (int i = 0; i < items.Length; i++)
        {
            GameObject item = Img(items[i], content.transform, ItemWidth, 300);
            ((RectTransform)item.transform).anchoredPosition = new Vector2(i * ItemWidth + ItemWidth / 2, 0);
            // Each item holds the lock overlay as child 0, with its "price" label as the overlay's
            // child 0, and the coloured mesh as child 1.
            GameObject lockOverlay = Img("lock", item.transform, ItemWidth, 300);
            Label("price", lockOverlay.transform, "", ItemWidth, 60);
            Mesh("mesh", item.transform, colors[i]);
            // Only the random item has its lock overlay hidden from the start.
            if (items[i] == randomName)
            {
                lockOverlay.SetActive(false);
            }
        }

        ScrollRect scroll = view.GetComponent<ScrollRect>();
        scroll.content = (RectTransform)content.transform;
        ShopController shop = view.AddComponent<ShopController>();
        shop.randomItemName = randomName;
        shop.scrollBar = (RectTransform)bar.transform;
        shop.scrollBarPad = (RectTransform)pad.transform;
        shop.defaultColor = new Color(0.92f, 0.92f, 0.92f);
        shop.selectedColor = new Color(0.36f, 0.73f, 0.93f);
        shop.specialItems = new List<GameObject>();
        // Every scroll change of the view is passed on to the shop controller.
        scroll.onValueChanged.AddListener(shop.OnScroll);
        return shop;
    }

    // ---- the scene ----

    void Make()
    {
        Color blueDark = new Color(0.16f, 0.24f, 0.36f);
        Color dark = new Color(0.14f, 0.14f, 0.16f);
        Color dark2 = new Color(0.28f, 0.28f, 0.30f);

        // World objects.
        GameObject camHolder = Obj("CamHolder", null);
        GameObject mainCam = Obj("MainCamera", camHolder.transform, typeof(Camera));
        // This local position also becomes the game's default camera position further down.
        mainCam.transform.localPosition = new Vector3(-10, 15, -10);
        GameObject overlayCam = Obj("OverlayCamera", null, typeof(Camera));

        GameObject ball = Mesh("Ball", null, BallColors[0]);
        GameObject ballShadow = SpriteObj("BallShadow", null);

        GameObject perfect = SpriteObj("Perfect", null);
        List<Transform> rings = new List<Transform>();
        // Four perfect rings, four pool tiles and three rubies are made; these lists become the
        // game's pools as they are.
        for (int i = 0; i < 4; i++)
        {
            rings.Add(SpriteObj("PerfectRing" + i, null).transform);
        }

        // One material shared by all four pool tiles and given to the game as tilesMaterial.
        Material tilesMaterial = Mat(TileColors[0]);
        List<Transform> tiles = new List<Transform>();
        for (int i = 0; i < 4; i++)
        {
            GameObject tile = Obj("PoolTile" + i, null, typeof(MeshRenderer));
            tile.GetComponent<MeshRenderer>().material = tilesMaterial;
            // Flat tiles: 3.5 wide and deep, 0.5 high, each carrying a "Decal" sprite child.
            tile.transform.localScale = new Vector3(3.5f, 0.5f, 3.5f);
            SpriteObj("Decal", tile.transform);
            tiles.Add(tile.transform);
        }

        List<Transform> rubies = new List<Transform>();
        for (int i = 0; i < 3; i++)
        {
            rubies.Add(Mesh("Ruby" + i, null, new Color(0.9f, 0.1f, 0.3f)).transform);
        }

        GameObject receiveParticles = Obj("ReceiveRubiesParticles", null, typeof(ParticleSystem));
        GameObject ingameParticles = Obj("IngameRubiesParticles", null, typeof(ParticleSystem));
        GameObject confettiParticles = Obj("ConfettiParticles", null, typeof(ParticleSystem));
        // Parented to the ball, so these particles follow it.
        GameObject perfectParticles = Obj("BallPerfectParticles", ball.transform, typeof(ParticleSystem));

        List<Transform> friendTexts = new List<Transform>();
        for (int i = 0; i < 2; i++)
        {
            friendTexts.Add(TextMeshObj("FriendText" + i, null, "").transform);
        }

        GameObject shareGameLogo = TextMeshObj("ShareGameLogo", null, "LOGO");
        GameObject shareGameScore = TextMeshObj("ShareGameScore", null, "0");
        GameObject fallSign = TextMeshObj("FallSign", null, "FALL");
        GameObject sharePic = Obj("SharePic", null);
        Mesh("SharePicImage", sharePic.transform, Color.white);

        GameObject bonusWordLetter = TextMeshObj("BonusWordLetter", null, "");
        SpriteObj("BonusWordLetterBack", bonusWordLetter.transform);

        GameObject rewardBox = Mesh("RewardBox", null, Color.white);
        // The lid sits under the box and both ribbons under the lid.
        GameObject rewardLid = Mesh("RewardBoxLid", rewardBox.transform, Color.white);
        Mesh("RewardBoxRibbon0", rewardLid.transform, Color.white);
        Mesh("RewardBoxRibbon1", rewardLid.transform, Color.white);

        // The canvas.
        Transform canvas = Ui("Canvas", null, Screen.width, Screen.height).transform;

        GameObject menu = Ui("menuContainer", canvas, 750, 1334);
        Img("menu_NightDay", menu.transform, 100, 100);
        GameObject gameLogo = Label("gameLogo", menu.transform, "LOGO");
        GameObject menuBest = Label("menuBestCounter", menu.transform, "");
        GameObject shopButton = Button("shopButton", menu.transform);
        GameObject settingsButton = Button("settingsButton", menu.transform);

        GameObject tapToPlay = Img("tapToPlay", canvas, 600, 200);
        GameObject tapCircle = Img("tapToPlay_Circle", tapToPlay.transform, 150, 150);
        Label("tapToPlay_Text", tapCircle.transform, "TAP TO PLAY");
        Img("tutorial_Tap", tapToPlay.transform, 80, 80);

        GameObject gameContainer = Ui("gameContainer", canvas, 750, 1334);
        GameObject scoreCounter = Label("scoreCounter", gameContainer.transform, "0");
        Label("game_Best", gameContainer.transform, "");
        GameObject bonusWordGameplay = Label("bonusWordGameplay", gameContainer.transform, "");

        GameObject gameover = Ui("gameoverContainer", canvas, 750, 1334);
        GameObject videoPanel = Panel("videoPanel", gameover.transform, "WATCH A VIDEO");
        // Button, then its icon (child 0), which gets the video sign and the count label.
        Transform videoIcon = videoPanel.transform.Find("Button").GetChild(0);
        Img("videoSign", videoIcon, 40, 40);
        Label("videoCount", videoIcon, "+20", 100, 40);
        GameObject ratePanel = Panel("ratePanel", gameover.transform, "RATE THE GAME");
        GameObject giftPanel = Panel("giftPanel", gameover.transform, "FREE GIFT");
        GameObject ballPanel = Panel("ballPanel", gameover.transform, "NEW BALL");
        // The "price" label of the ball offer sits on the button's icon.
        Label("price", ballPanel.transform.Find("Button").GetChild(0), "200", 100, 40);
        // Reminder panels have no button, only their "Text" child.
        GameObject ballReminderPanel = Panel("ballReminderPanel", gameover.transform, "0/200", false);
        GameObject giftReminderPanel = Panel("giftReminderPanel", gameover.transform, "", false);
        GameObject likePanel = Panel("likePanel", gameover.transform, "LIKE US");
        GameObject floorsPanel = Panel("floorsPanel", gameover.transform, "TRY OUR OTHER GAME");
        // Built by hand rather than with Panel, since it holds a "Word" label with bar, lock and
        // timer children beside its button.
        GameObject bonusWordPanel = Img("bonusWordPanel", gameover.transform, 600, 100);
        GameObject wordButton = Button("Button", bonusWordPanel.transform);
        Label("get", wordButton.transform.GetChild(0), "GET", 100, 40);
        GameObject word = Label("Word", bonusWordPanel.transform, "");
        Img("Bar", word.transform, 300, 10);
        Img("Lock", word.transform, 40, 40);
        // This text is shown by the word timer, together with the reward screen's timer text.
        GameObject wordTimerText = Label("Timer", word.transform, "", 200, 40);

        GameObject gameoverButtons = Ui("gameoverButtons", gameover.transform, 750, 150);
        Button("gameover_RetryButton", gameoverButtons.transform);
        Button("gameover_ShareButton", gameoverButtons.transform);

        GameObject settings = Ui("settingsContainer", canvas, 750, 1334);
        Label("settings_Info", settings.transform, "SETTINGS");
        Label("settings_Info2", settings.transform, "");
        Button("settings_Close", settings.transform);
        GameObject soundButton = Button("settings_Sound", settings.transform);
        // Sits under the sound button's icon and becomes the sound manager's toggle graphic.
        GameObject soundState = Img("state", soundButton.transform.GetChild(0), 40, 40);
        Button("settings_Restore", settings.transform);
        // Built without the Button helper, so it has no icon child, only a "Text" label.
        GameObject noAds = Ui("settings_NoAds", settings.transform, 300, 100, typeof(Image), typeof(CustomButton));
        Label("Text", noAds.transform, "NO ADS");

        GameObject shop = Ui("shopContainer", canvas, 750, 1334);
        Label("shop_Label", shop.transform, "");
        Button("shop_Close", shop.transform);
        Img("shop_ButtonsHidePanel", shop.transform, 750, 150);
        GameObject shopBallsButton = Button("shop_BallsButton", shop.transform);
        GameObject shopTilesButton = Button("shop_TilesButton", shop.transform);
        shopBalls = Shop("shopBalls", shop.transform, BallItems, BallColors, "Random");
        shopTiles = Shop("shopTiles", shop.transform, TileItems, TileColors, "RandomTile");
        // Child 0 of the balls view is the content that holds the items.
        Transform ballsContent = shopBalls.transform.GetChild(0);
        // These three ball items are registered with the shop as special items.
        foreach (string special in new string[] { "Facebook", "Twitter", "Floors" })
        {
            shopBalls.specialItems.Add(ballsContent.Find(special).gameObject);
        }
        // Each path goes item, lock overlay (child 0), price label (child 0), so the special items
        // show a word instead of a price.
        ballsContent.Find("Facebook").GetChild(0).GetChild(0).GetComponent<Text>().text = "LIKE";
        ballsContent.Find("Twitter").GetChild(0).GetChild(0).GetComponent<Text>().text = "FOLLOW";
        ballsContent.Find("Floors").GetChild(0).GetChild(0).GetComponent<Text>().text = "GET";
        // Only the tiles shop sets its content type; the balls shop keeps whatever the controller
        // starts with.
        shopTiles.contentType = ShopController.ShopContentType.TILES;

        GameObject reward = Ui("rewardContainer", canvas, 750, 1334);
        Label("reward_Title", reward.transform, "REWARD");
        GameObject gems = Ui("reward_Gems", reward.transform, 400, 300);
        Label("countField", gems.transform, "");
        GameObject nextWord = Label("NextWordTime", gems.transform, "NEXT WORD IN");
        GameObject nextWordTimer = Label("timer", nextWord.transform, "", 200, 40);
        Img("icon", nextWordTimer.transform, 40, 40);
        GameObject colorUnlocked = Label("ColorUnlocked", gems.transform, "NEW COLOR");
        GameObject colorTile = Ui("tile", colorUnlocked.transform, 100, 100);
        Mesh("mesh", colorTile.transform, Color.white);
        GameObject rewardBall = Ui("reward_Ball", reward.transform, 400, 300);
        Label("text", rewardBall.transform, "");
        Mesh("ball", rewardBall.transform, Color.white);
        Button("reward_Close", reward.transform);
        GameObject oneMore = Panel("reward_OneMorePanel", reward.transform, "ONE MORE GIFT");
        GameObject getWordNow = Panel("reward_GetWordNowPanel", reward.transform, "GET WORD NOW");
        Img("videoSign", getWordNow.transform.Find("Button").GetChild(0), 40, 40);

        GameObject whatsNew = Img("whatsNewPanel", canvas, 600, 800);
        Label("Text", whatsNew.transform, "WHAT'S NEW");
        Button("Button", whatsNew.transform);

        // Both cover the full screen size, like the canvas itself.
        GameObject whitePanel = Img("whitePanel", canvas, Screen.width, Screen.height);
        GameObject flash = Img("flash", canvas, Screen.width, Screen.height);
        GameObject rubiesCounter = Label("rubiesCounter", canvas, "0", 200, 60);

        // Managers: filled while inactive, so that their Awake sees the fields.
        GameObject soundObject = Obj("SoundManager", null);
        // Deactivated before the component is added, so Awake runs only at the activation below,
        // once source, clips and toggle graphic are set.
        soundObject.SetActive(false);
        soundObject.AddComponent<AudioSource>();
        sound = soundObject.AddComponent<CustomSoundManager>();
        sound.source = soundObject.GetComponent<AudioSource>();
        sound.clips = new List<AudioClip>();
        // One short silent clip per CustomSoundEntry name, in enum order: 4410 samples at 44100 Hz
        // is 0.1 s, mono.
        foreach (string entry in Enum.GetNames(typeof(CustomSoundEntry)))
        {
            sound.clips.Add(AudioClip.Create(entry, 4410, 1, 44100, false));
        }
        sound.toggleGraphic = soundState.GetComponent<Image>();

        // Added while its object is active, so no fields are filled before it wakes.
        localizer = Obj("Localizer", null, typeof(CustomLocalizer)).GetComponent<CustomLocalizer>();

        // The gift timer writes into the gift reminder panel's text.
        giftTimer = Timer("giftTimer", giftReminderPanel.transform.Find("Text").GetComponent<Text>());
        wordTimer = Timer("wordTimer", wordTimerText.GetComponent<Text>(), nextWordTimer.GetComponent<Text>());

        Obj("EventSystem", null, typeof(EventSystem));

        // The game: Awake runs inside AddComponent and uses only PlayerPrefs and statics.
        GameObject gameHolder = Obj("Game", null);
        // Added to an active object, so its Awake runs before any field below is set.
        game = gameHolder.AddComponent<GameScript>();
        gameHolder.AddComponent<CustomIAP>();

        game.ball = ball;
        game.ballTransform = ball.transform;
        game.ballShadow = ballShadow;
        game.ballShadowTransform = ballShadow.transform;
        game.cam = mainCam.GetComponent<Camera>();
        game.camHolder = camHolder;
        game.camHolderTransform = camHolder.transform;
        game.overlayCam = overlayCam.GetComponent<Camera>();
        game.soundManager = sound;
        game.localizer = localizer;
        game.perfect = perfect.transform;
        game.perfectRings = rings;
        game.tilesPool = tiles;
        game.rubiesPool = rubies;
        game.receiveRubiesParticles = receiveParticles.GetComponent<ParticleSystem>();
        game.ingameRubiesParticles = ingameParticles.GetComponent<ParticleSystem>();
        game.confettiParticles = confettiParticles.GetComponent<ParticleSystem>();
        game.ballPerfectParticles = perfectParticles.GetComponent<ParticleSystem>();
        game.defaultBallPos = new Vector3(1, 1, 0);
        game.defaultCameraPos = mainCam.transform.localPosition;
        game.defaultLightPos = new Vector3(0, 10, 0);
        game.tilesMaterial = tilesMaterial;
        game.rewardBoxMaterial1 = Mat(Color.white);
        game.rewardBoxMaterial2 = Mat(Color.white);
        game.rewardBoxMaterial3 = Mat(Color.white);
        // A copy of the tile colours, so changes to the game's list leave the static array
        // untouched.
        game.colors = new List<Color>(TileColors);
        game.giftsTime = new List<int> { 10, 30, 60, 120 };
        game.friendTexts = friendTexts;
        // 320 by 480 pixels with a 24-bit depth buffer.
        game.shareTexture = new RenderTexture(320, 480, 24);
        game.shareGameLogo = shareGameLogo;
        game.shareGameScore = shareGameScore;
        game.fallSign = fallSign;
        game.sharePic = sharePic;
        game.flash = flash;
        game.whitePanel = whitePanel;
        game.rubiesCounter = rubiesCounter;
        game.rubiesCounterTransform = rubiesCounter.transform;
        game.rewardContainer = reward;
        game.rewardOneMorePanel = oneMore;
        game.rewardGetWordNowPanel = getWordNow;
        game.rewardBox = rewardBox;
        game.settingsContainer = settings;
        game.shopBallsController = shopBalls;
        game.shopTilesController = shopTiles;
        game.shopContainer = shop;
        game.shopBallsButton = shopBallsButton;
        game.shopTilesButton = shopTilesButton;
        game.menuContainer = menu;
        game.tapToPlay = tapToPlay;
        game.gameLogo = gameLogo;
        game.shopButton = shopButton;
        game.settingsButton = settingsButton;
        game.menuBestCounter = menuBest;
        game.gameContainer = gameContainer;
        game.scoreCounter = scoreCounter;
        game.gameoverContainer = gameover;
        game.gameoverButtons = gameoverButtons;
        game.videoPanel = videoPanel;
        game.ratePanel = ratePanel;
        game.giftPanel = giftPanel;
        game.ballPanel = ballPanel;
        game.ballReminderPanel = ballReminderPanel;
        game.giftReminderPanel = giftReminderPanel;
        game.likePanel = likePanel;
        game.floorsPanel = floorsPanel;
        game.bonusWordPanel = bonusWordPanel;
        game.bonusWordLetter = bonusWordLetter.transform;
        game.whatsNewPanel = whatsNew;
        game.bonusWordGameplay = (RectTransform)bonusWordGameplay.transform;
        game.defaultBlueDarkColor = blueDark;
        game.defaultDarkColor = dark;
        game.defaultDarkColor2 = dark2;
        game.day = new Sprite();
        game.night = new Sprite();
        game.customEase = Curve();
        game.tileGrowEase = Curve();
        game.fadeCurve = Curve();
        game.wordTimer = wordTimer;
        game.giftTimer = giftTimer;

        // Both shop views reach the game through this link.
        shopBalls.coreLink = game;
        shopTiles.coreLink = game;
        // Connected while the timers are still inactive, so a timer that is ready at its first
        // wake already has its listener.
        giftTimer.onReady.AddListener(game.GiftReady);
        wordTimer.onReady.AddListener(game.WordReady);

        // Activation runs the waiting Awake methods, now that every field and listener is in
        // place.
        soundObject.SetActive(true);
        giftTimer.gameObject.SetActive(true);
        wordTimer.gameObject.SetActive(true);

        // Initial states, as in the game's scene: the menu shows and the rest waits.
        foreach (GameObject go in new GameObject[] { gameContainer, gameover, settings, shop, reward, videoPanel, ratePanel, giftPanel,
            ballPanel, ballReminderPanel, giftReminderPanel, likePanel, floorsPanel, bonusWordPanel, oneMore, getWordNow, whitePanel,
            flash, sharePic, fallSign, bonusWordLetter, whatsNew, rewardBox, shareGameLogo, shareGameScore, shopTiles.gameObject })
        {
            // Hides the game, game over, settings, shop and reward screens, every offer panel and
            // the share and reward objects; the tiles view is hidden too, so the shop opens on its
            // balls view.
            go.SetActive(false);
        }
    }
}
