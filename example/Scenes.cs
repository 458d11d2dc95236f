// The host's part of the game: the two levels, built with the objects that the scripts' fields and lookups ask for,
// wired as the editor would.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        // Level 0 is only the Loading object; level 1 is built by BuildGame when it is loaded, not
        // now.
        Host.RegisterLevel(0, () => new GameObject("Loading").AddComponent<LoadingScreenCs>());
        Host.RegisterLevel(1, BuildGame);
    }

    static GameObject Make(string name, Transform parent, float x, float y, float z)
    {
        GameObject go = new GameObject(name);
        // The parent setter keeps the world position, so the localPosition set after it makes x,
        // y, z relative to the parent. Yes at (-1.5, -2, 0) under FreeContinue (0, 0, 8), on the
        // camera at (0, -1.65, -150), lands at world (-1.5, -3.65, -142) while nothing is rotated
        // or scaled.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Box(string name, Transform parent, float x, float y, float z, Vector3 size, string tag, bool trigger)
    {
        GameObject go = Make(name, parent, x, y, z);
        go.tag = tag;
        // The size is in local units. The trigger flag is on for Coin, PathEnd and Player, and off
        // for cars and buttons.
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return go;
    }

    // A popup button: tag Button on layer 12, optionally with a label child.
    static GameObject Btn(string name, Transform parent, float x, float y, List<GameObject> items)
    {
        GameObject go = Box(name, parent, x, y, 0, new Vector3(1.6f, 0.8f, 0.5f), "Button", false);
        go.layer = 12;
        go.AddComponent<MeshRenderer>();
        go.SetActive(false);
        items.Add(go);
        return go;
    }

    // Five coins down one lane of a piece of scenery, which stands 1.5 below the road.
    static GameObject Coins(GameObject scenery, float x)
    {
        // Coins sit at local z -60, -30, 0, 30 and 60. With y 1.5 in scenery at y -6, on a path at
        // 0, they land at world y -4.5, the player's height.
        for (int c = 0; c < 5; c++)
            Box("Coin", scenery.transform, x, 1.5f, -60f + 30f * c, new Vector3(1f, 1f, 1f), "Coin", true);
        return scenery;
    }

    static TextMesh Text(string name, Transform parent, float x, float y)
    {
        GameObject go = Make(name, parent, x, y, 0);
        go.AddComponent<MeshRenderer>();
        // Returns the TextMesh itself so callers can store it in text fields.
        return go.AddComponent<TextMesh>();
    }

    static GUIItem Item(string name, Transform parent, float x, float y)
    {
        // The collider is needed because GUIItem raycasts on release and reports only a hit on its
        // own collider.
        GameObject go = Box(name, parent, x, y, 0, new Vector3(1.2f, 0.6f, 0.5f), "Untagged", false);
        return go.AddComponent<GUIItem>();
    }

    static void BuildGame()
    {
        // Camera: the main and orthographic camera; the overlay and screens ride on it.
        GameObject cam = Make("Main Camera", null, 0, -1.65f, -150f);
        // The MainCamera tag lets Camera.main find this camera for the tap command and GUIItem.
        cam.tag = "MainCamera";
        Camera camera = cam.AddComponent<Camera>();
        cam.AddComponent<iOS_CameraAspetFix>();
        // Children of ui are placed in camera space and move with the camera.
        Transform ui = cam.transform;

        // Prefabs: kept under an inactive root, copied by Instantiate.
        GameObject prefabs = Make("Prefabs", null, 0, 0, 0);
        // Everything under this inactive root is inactive in the hierarchy. AddComponent therefore
        // does not wake their scripts, and Find and the look command skip them.
        prefabs.SetActive(false);
        GameObject[] cars = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            cars[i] = Box("Car" + i, prefabs.transform, 0, 0, 0, new Vector3(3f, 1.5f, 5f), "Obstacle", false);
            cars[i].AddComponent<MeshRenderer>();
            cars[i].AddComponent<VehicleScript>();
        }
        GameObject coinParticle = Make("CoinParticle", prefabs.transform, 0, 0, 0);
        coinParticle.AddComponent<DestroyAfterTime>()._LifeTime = 1f;
        GameObject blast = Make("BlastParticle", prefabs.transform, 0, 0, 0);
        TextMesh highScore = Text("HighScoreEffect", prefabs.transform, 0, 2f);
        // Its own flag is off too, so it stays hidden even outside the inactive root.
        highScore.gameObject.AddComponent<FadeIn>().mb_isTxt = true;
        highScore.gameObject.SetActive(false);

        // Road: three paths of the three types, each with its PathEnd and first scenery; the scenery, first and renewed
        // from the type's bag, holds the coins down the type's lane.
        GameObject road = Make("Road", null, 0, 0, 0);
        PathPoolManager pool = road.AddComponent<PathPoolManager>();
        pool._DistanceToSwap = 600f;
        pool._PathObj = new List<PathAssets>();
        pool._StadiumObsToCreate = new List<StadiumObsAssets>();
        pool._TunnelObsToCreate = new List<TunnelObsAssets>();
        pool._CityObsToCreate = new List<CityObsAssets>();
        // Two scenery prefabs per type; their coin lanes are x -7 for the stadium, 0 for the
        // tunnel and 7 for the city.
        for (int i = 0; i < 2; i++)
        {
            pool._StadiumObsToCreate.Add(new StadiumObsAssets { _ObsPrefab = Coins(Make("Stands" + i, prefabs.transform, 0, 0, 0), -7f) });
            pool._TunnelObsToCreate.Add(new TunnelObsAssets { _ObsPrefab = Coins(Make("TunnelWall" + i, prefabs.transform, 0, 0, 0), 0f) });
            pool._CityObsToCreate.Add(new CityObsAssets { _ObsPrefab = Coins(Make("Buildings" + i, prefabs.transform, 0, 0, 0), 7f) });
        }
        string[] pathNames = { "Stadium", "Tunnel", "City" };
        for (int i = 0; i < 3; i++)
        {
            // Paths lie 200 apart, at z 0, 200 and 400, with PathEnds at world z 100, 300 and 500.
            GameObject path = Make(pathNames[i] + "Path", road.transform, 0, 0, 200f * i);
            PathHandler handler = path.AddComponent<PathHandler>();
            // The cast takes the enum's values 0, 1, 2 in the order of pathNames.
            handler._PathType = (PathType)i;
            // Lane 7 * (i - 1) gives -7, 0 and 7, matching the lane of that type's bag.
            handler._ObsCreated = Coins(Make(pathNames[i] + "Scenery", path.transform, 0, -6f, 0), 7f * (i - 1));
            // Thirty wide, so the trigger spans all three lanes.
            Box("PathEnd", path.transform, 0, -4.5f, 100f, new Vector3(30f, 1f, 1f), "PathEnd", true);
            pool._PathObj.Add(new PathAssets { _Path = path.transform });
        }
        pool.mg_BG = Make("Background", null, 0, 0, 50f);
        pool.mg_BG.AddComponent<MeshRenderer>();
        pool.mg_particleEffect = Make("SnowEffect", null, 0, 0, 0);
        pool.mg_particleRainEffect = Make("RainEffect", null, 0, 0, 0);
        pool.mg_moon = Make("Moon", null, 0, 0, 0);
        pool.mg_highscorePrefab = highScore.gameObject;
        pool._scoreText = Make("ScoreText", null, 0, 0, 0).AddComponent<GUIText>();
        pool._BestScoreTxt = Make("BestScoreText", null, 0, 0, 0).AddComponent<GUIText>();

        // Player, with its model and shadow; the pause button and the tutorial hand (off until the
        // tutorial shows it) sit on the camera.
        GameObject player = Box("Player", null, 0, -4.5f, 0, new Vector3(2f, 1.5f, 4f), "Player", true);
        // Gravity is off so the player stays at y -4.5, the height of the coins, the PathEnds and
        // the car spawn points.
        player.AddComponent<Rigidbody>().useGravity = false;
        GameObject fbx = Make("PlayerFBX", player.transform, 0, 0, 0);
        fbx.AddComponent<Animator>();
        fbx.AddComponent<animatorTest>();
        PlayerController controller = player.AddComponent<PlayerController>();
        CollisionManager collision = player.AddComponent<CollisionManager>();
        GameObject pauseBtn = Box("Btn_Pause", ui, 3f, 4.3f, 9f, new Vector3(0.8f, 0.8f, 0.5f), "Button", false);
        pauseBtn.AddComponent<SpriteRenderer>();
        pauseBtn.AddComponent<ButtonAnimation3DCs>();
        GameObject hand = Make("HandTutorial", ui, 0, -2f, 9f);
        hand.AddComponent<SpriteRenderer>();
        hand.AddComponent<Animation>();
        hand.SetActive(false);
        controller._PlayerFBX = fbx;
        controller.mg_handanim = hand;
        controller.mg_pauseBtn = pauseBtn;
        controller._CameraObject = cam.transform;
        controller._ShadowObject = Make("Shadow", null, 0, 0, 0).transform;
        controller._PlayerMovementValues = new PlayerMovementValues();
        collision.sPathPoolManager = pool;
        collision._CoinParticle = coinParticle;
        collision._particlePrefab = blast;
        pool.mg_pauseBtn = pauseBtn;

        // Traffic, off until play.
        GameObject traffic = Make("Traffic", null, 0, 0, 0);
        // Inactive, so the generator added next is not woken until the object is turned on.
        traffic.SetActive(false);
        RandomObjectsGenerationCs generation = traffic.AddComponent<RandomObjectsGenerationCs>();
        generation._CarPrefabs = cars;
        // Spawn points in the three lanes, at z 250.
        generation._Car_GenrationPositions = new[] { new Vector3(7f, -4.5f, 250f), new Vector3(-7f, -4.5f, 250f), new Vector3(0f, -4.5f, 250f) };
        generation._setParent = road.transform;
        generation._handTutorial = hand;
        generation._pauseBtn = pauseBtn;
        generation._orthographic_camera = camera;

        // The overlay: menu, game over and pause popups with their buttons and texts.
        GameObject overlay = Make("PopupHandler", ui, 0, 0, 10f);
        PopupHandler popups = overlay.AddComponent<PopupHandler>();
        GameObject menu = Make("Popup_Menu", overlay.transform, 0, 0, 0);
        GameObject gameOver = Make("Popup_GAMEOVER", overlay.transform, 0, 0, 0);
        GameObject pause = Make("Popup_Pause", overlay.transform, 0, 0, 0);
        List<GameObject> menuItems = new List<GameObject>(), pauseItems = new List<GameObject>(), overItems = new List<GameObject>();
        Btn("Btn_Play_MENU", menu.transform, 0, 2f, menuItems);
        // The label is a child of the button, so it shows and hides with it.
        popups.txt_sound_menu = Text("SoundLabel", Btn("Btn_Sound", menu.transform, -1.8f, 0.8f, menuItems).transform, 0, 0);
        popups.txt_MUSIC_menu = Text("MusicLabel", Btn("Btn_Music", menu.transform, 1.8f, 0.8f, menuItems).transform, 0, 0);
        Btn("Btn_LeaderBoard", menu.transform, -1.8f, -0.4f, menuItems);
        Btn("Btn_RateApp", menu.transform, 1.8f, -0.4f, menuItems);
        Btn("Btn_RemoveAds", menu.transform, 0, -1.6f, menuItems);
        Btn("Btn_Play_Gameover", gameOver.transform, 0, 2f, overItems);
        Btn("Btn_Play_MainMenu", gameOver.transform, 0, 0.8f, overItems);
        Btn("Btn_Share", gameOver.transform, 0, -0.4f, overItems);
        Btn("Btn_Play_Continue", pause.transform, 0, 2f, pauseItems);
        // A second Btn_Play_MainMenu besides the game over one. Find returns the first live match,
        // so which one a tap reaches depends on which popup is showing.
        Btn("Btn_Play_MainMenu", pause.transform, 0, 0.8f, pauseItems);
        popups.txt_sound_pause = Text("SoundLabel", Btn("Btn_Sound", pause.transform, -1.8f, -0.4f, pauseItems).transform, 0, 0);
        popups.txt_MUSIC_pause = Text("MusicLabel", Btn("Btn_Music", pause.transform, 1.8f, -0.4f, pauseItems).transform, 0, 0);
        popups._Score = Text("ScoreLabel", gameOver.transform, 0, 3.5f);
        popups._bestScore = Text("BestScoreLabel", overlay.transform, 0, 4.2f);
        // Popups in the order menu, game over, pause.
        popups.mg_PopupName = new[] { menu, gameOver, pause };
        popups.mg_PopupMenuItems = menuItems.ToArray();
        popups.mg_PopupPauseItems = pauseItems.ToArray();
        popups.mg_PopupGameOverItems = overItems.ToArray();
        popups._player = player;
        popups._pauseBtn = pauseBtn;
        popups._handTutorial = hand;
        popups._poolmanager = pool;
        popups._orthographic_camera = camera;
        popups._ObjGeneration = traffic;
        generation._popupHandler = overlay;
        collision._PopupHandler = overlay;
        pool.mg_popupHandler = overlay;
        pool.mg_popUpGameOver = gameOver;
        pool.mg_popUpPause = pause;

        // Free continue: Yes and No wired to the player's collision manager.
        GameObject freeContinue = Make("FreeContinue", ui, 0, 0, 8f);
        // Plain UI Buttons without colliders: the tap command reaches them through onClick.
        Make("Yes", freeContinue.transform, -1.5f, -2f, 0).AddComponent<Button>().onClick.AddListener(collision.VideoYesBtnclick);
        Make("No", freeContinue.transform, 1.5f, -2f, 0).AddComponent<Button>().onClick.AddListener(collision.VidoeNoBtnclick);
        // Turned off after its children exist, so Yes and No start hidden with it.
        freeContinue.SetActive(false);
        collision.mg_videogo = freeContinue;

        // The game manager with its sounds and lives, and the screens: the older menu and the HUD, with its coin bar and
        // lives, are on from the start; the older menu's PlayButton turns the menu off.
        GameObject managerObj = Make("GameManager", null, 0, 0, 0);
        AudioSource bg = managerObj.AddComponent<AudioSource>();
        // This first AudioSource is _BgSource; the second, added below, is _ClipSource.
        // GetComponent<AudioSource> returns the first.
        bg.clip = new AudioClip("MenuTune");
        GameManager manager = managerObj.AddComponent<GameManager>();
        manager._PlayerController = controller;
        manager._SoundHandler = new SoundHandler
        {
            _GameTuneClip = new AudioClip("GameTune"), _ButtonClip = new AudioClip("Button"), _CoinCollectClip = new AudioClip("CoinCollect"),
            _StartAudio = new AudioClip("Start"), _CollidedClip = new AudioClip("Collided"), _ExtraLifeWon = new AudioClip("ExtraLife"),
            _DeathClip = new AudioClip("Death"), _BgSource = bg, _ClipSource = managerObj.AddComponent<AudioSource>()
        };
        Texture filled = new Texture("FilledLife"), empty = new Texture("EmptyLife");
        // Two lives, matching the HUD, whose first two icons get the filled texture.
        manager._LifeManager = new LifeManager { _LifeCount = 2, _FilledLife = filled, _EmptyLife = empty };

        GameObject screens = Make("Screens", ui, 0, 0, 12f);
        // LoadScreen picks among MainMenu, GameHUD, TutorialScreen and GameOver by name.
        manager.sMainScreenManager = screens.AddComponent<ScreenManager>();
        GameObject mainMenu = Make("MainMenu", screens.transform, 0, 0, 0);
        mainMenu.AddComponent<MainMenuManager>();
        // These items get their manager from GUIItemsManager.Init, which collects only active
        // GUIItems.
        Item("PlayButton", mainMenu.transform, -2.6f, -4f);
        Item("HowToButton", mainMenu.transform, 2.6f, -4f);
        GameObject hud = Make("GameHUD", screens.transform, 0, 0, 0);
        GameHUDManager hudManager = hud.AddComponent<GameHUDManager>();
        hudManager._ScoreText = Make("HUDScore", hud.transform, 0, 4.3f, 0).AddComponent<GUIText>();
        GameObject[] lives = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Icons sit at x 1, 1.6 and 2.2.
            lives[i] = Make("Life" + (i + 1), hud.transform, 1f + 0.6f * i, 4.3f, 0);
            lives[i].AddComponent<GUITexture>().texture = i < 2 ? filled : empty;
        }
        hudManager._Life1 = lives[0];
        hudManager._Life2 = lives[1];
        hudManager._Life3 = lives[2];
        hudManager._ProgressBar = Make("ProgressBar", hud.transform, -3.3f, 0.55f, 0).transform;
        hudManager._ProgressBar.localScale = new Vector3(0.2f, 0.01f, 1f);
        Item("ReloadButton", hud.transform, -3f, 4.3f);
        Make("TutorialScreen", screens.transform, 0, 0, 0).SetActive(false);
        GameObject over = Make("GameOver", screens.transform, 0, 0, 0);
        over.AddComponent<GameOverScreen>();
        // Same name as the HUD's ReloadButton. While GameOver is off, Init does not find this
        // item.
        Item("ReloadButton", over.transform, -3f, 4.3f);
        over.SetActive(false);

        new GameObject("Weather").AddComponent<WeatherReport>();
    }
}
