/*
 * Sets up an engine with a splash scene and 01_GameScene, whose builder methods create each
 * object, add its components and fill their fields. Static fields keep the built components, so
 * callers can read them after a scene loads. Open must come first; Launch, Frames and Hold then
 * advance the engine in fixed 0.02 s frames. Hold also feeds a touch at a given x.
 */
using CloudOnce.QuickStart;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// What the scene files and the player do: builds the splash scene and 01_GameScene (each object,
/// its components and the fields the scene sets), loads them and feeds touches.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// This is the frame length in seconds, so 50 frames make one second of game time.
    /// </summary>
    public const float Step = 0.02f;
    /// <summary>
    /// These are screen x positions for touches; Hold always touches at y 540.
    /// </summary>
    public const float Left = 100f, Middle = 960f, Right = 1800f;

    /// <summary>
    /// BuildSplash sets these each time the splash scene is built.
    /// </summary>
    public static Animator splashAnimator;
    public static ExitGame exitGame;

    /// <summary>
    /// BuildGame sets these each time the game scene is built; each build replaces the references
    /// from the last one.
    /// </summary>
    public static GameController controller;
    public static CrabBehaviour crab;
    public static Movement movement;
    public static InGameSettings settings;
    public static DeathScreenDisplay endScreen;
    public static Button playButton;
    public static GameObject wave, fakeGyro, resetButton, mainCamera, homeCamera, settingsContainer;

    // A fresh engine with both scenes in build order and scene 0 loaded.
    public static void Open()
    {
        Engine.Reset();
        Engine.AddScene("00_Splash", BuildSplash);
        Engine.AddScene("01_GameScene", BuildGame);
        // Build index 0 is 00_Splash, because it was added first.
        SceneManager.LoadScene(0);
    }

    // Opens the game on a device online or not, and runs frames until the game scene is up and
    // started; returns the frames run.
    public static int Launch(bool online = false)
    {
        // Open resets the engine, so each Launch starts from a fresh engine.
        Open();
        // Reachability is set before any frame runs.
        if (online)
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        int frames = 0;
        // This counts the frames run while scene 0 is still active. For example, if the scene
        // switches during the 30th frame, the loop ends with frames at 30.
        for (; SceneManager.GetActiveScene().buildIndex == 0; frames++)
            Engine.Frame(Step);
        // One more frame lets the newly loaded scene's objects start, so the result counts it: 30
        // becomes 31.
        Engine.Frame(Step);
        return frames + 1;
    }

    public static void Frames(int count)
    {
        // Input.touches is left as it stands, so after Hold these frames run with no touch.
        for (int i = 0; i < count; i++)
            Engine.Frame(Step);
    }

    // A finger held at screen x for the given frames, then lifted.
    public static void Hold(float x, int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            // The first frame reports Began and later frames report Stationary, matching a finger
            // that lands and stays still.
            Input.touches = new[] { new Touch { position = new Vector2(x, 540), phase = i == 0 ? TouchPhase.Began : TouchPhase.Stationary } };
            Engine.Frame(Step);
        }
        // The empty array lifts the finger, and one last frame lets scripts see that. So Hold(x,
        // 8) runs 9 frames.
        Input.touches = new Touch[0];
        Engine.Frame(Step);
    }

    public static void BuildSplash()
    {
        GameObject splash = Obj("Splash");
        splashAnimator = splash.AddComponent<Animator>();
        // DataInitializer gets the same animator that sits on the splash object.
        splash.AddComponent<DataInitializer>().splashScreenAnimator = splashAnimator;

        // MuteController keeps this object, and so the others here, for the whole game.
        GameObject manager = Obj("GameManager");
        manager.AddComponent<MuteController>();
        manager.AddComponent<CheckInternetConnection>();
        manager.AddComponent<AutoRotationLocker>();
        exitGame = manager.AddComponent<ExitGame>();
        // The exit canvas starts inactive, as a child of the manager.
        exitGame.exit = Obj("ExitCanvas", manager.transform, false).AddComponent<Canvas>();

        Obj("FPS").AddComponent<FPS>();
    }

    public static void BuildGame()
    {
        // Templates for Instantiate; their inactive parent keeps them out of play.
        Transform prefabs = Obj("Prefabs", null, false).transform;

        // The crab. Its model holder comes first, since ModelSelector takes child 0 as the model
        // and Movement the first animator below the crab.
        GameObject crabObject = Obj("Crab");
        // The crab's hit circle has radius 2, against 2 for pickups and 20 for the wave.
        crabObject.AddComponent<Collider2D>().radius = 2f;
        AudioSource crabAudio = crabObject.AddComponent<AudioSource>();
        movement = crabObject.AddComponent<Movement>();
        crab = crabObject.AddComponent<CrabBehaviour>();
        // The model template sits under the inactive Prefabs parent, so only instances of it take
        // part in play.
        GameObject crabModel = Obj("crab", prefabs);
        crabModel.AddComponent<Animator>();
        crabModel.AddComponent<Renderer>();
        GameObject model = Obj("Model", crabObject.transform);
        ModelSelector modelSelector = model.AddComponent<ModelSelector>();
        // The name "crab" matches the default that PlayerPrefsManager.SetInitialValues stores for
        // the character model.
        modelSelector.characterModels = new[] { new ModelSelector.CharacterModel { modelName = "crab", model = crabModel } };
        modelSelector.movement = movement;
        model.AddComponent<TextureSelector>().textures = new[] { new Texture { name = "crab_skin_0" }, new Texture { name = "crab_skin_1" } };
        // Goggles and knife start hidden; they are handed to the crab as glass and knife further
        // down.
        GameObject goggles = Obj("Goggles", crabObject.transform, false);
        GameObject knife = Obj("Knife", crabObject.transform, false);
        knife.AddComponent<Animator>();

        // The gyro's reset button rides with the crab, on the UI layer, at the screen's middle.
        resetButton = Obj("ResetButton", crabObject.transform);
        // Layer 5 matches the mask 1 << 5, which is 32, given to ResetRotation, so the mask
        // selects this button's layer.
        resetButton.layer = 5;
        resetButton.transform.position = new Vector3(Middle, 540, 0);
        resetButton.AddComponent<Collider2D>().radius = 3f;
        ResetRotation resetRotation = resetButton.AddComponent<ResetRotation>();
        fakeGyro = Obj("FakeGyro");
        resetRotation.fakeGyro = fakeGyro;
        resetRotation.layerMask = new LayerMask { value = 1 << 5 };

        // Both cameras carry the MainCamera tag; the shop camera starts inactive.
        mainCamera = Obj("MainCamera", null, true, "MainCamera");
        Camera camera = mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<Follow>().player = crabObject;
        FollowRotation followRotation = mainCamera.AddComponent<FollowRotation>();
        followRotation.aimedRotation = fakeGyro;
        homeCamera = Obj("HomeCamera", null, true, "MainCamera");
        homeCamera.AddComponent<Camera>();
        GameObject shopCamera = Obj("ShopCamera", null, false);
        shopCamera.AddComponent<Camera>();

        // Canvases and prompts.
        GameObject menuCanvas = Obj("MenuCanvas");
        GameObject play = Obj("PlayButton", menuCanvas.transform);
        playButton = play.AddComponent<Button>();
        play.AddComponent<Image>();
        // Only the pressed sprite is set on the play button.
        play.AddComponent<ButtonStateSpriteChange>().pressed = new Sprite { name = "play_pressed" };
        play.AddComponent<ButtonInteractionDisable>();
        GameObject menuSignIn = Obj("SignInButton", menuCanvas.transform);
        menuSignIn.AddComponent<GoogleSignOutButton>();
        menuSignIn.AddComponent<Text>();
        GameObject inGameCanvas = Obj("InGameCanvas", null, false);
        // The press image is a child of the inactive in-game canvas, so it is hidden until that
        // canvas shows.
        movement.press = Obj("Press", inGameCanvas.transform).AddComponent<Image>();
        GameObject scoreCounter = Obj("ScoreCounter", null, false);
        GameObject signInLoading = Obj("SignInLoading", null, false);
        GameObject tutorialCanvas = Obj("TutorialCanvas", null, false);
        tutorialCanvas.AddComponent<Canvas>();
        GameObject achievementCanvas = Obj("AchievementCanvas", null, false);
        AchievementMenu achievementMenu = achievementCanvas.AddComponent<AchievementMenu>();
        // One text per achievement name: five entries, indexed like AchievementManager's arrays.
        achievementMenu.achievementTexts = new Text[AchievementManager.names.Length];
        for (int i = 0; i < achievementMenu.achievementTexts.Length; i++)
            achievementMenu.achievementTexts[i] = Obj("Achievement" + i, achievementCanvas.transform).AddComponent<Text>();

        ScoreKeeper scoreKeeper = Obj("ScoreKeeper").AddComponent<ScoreKeeper>();
        scoreKeeper.myText = scoreCounter.AddComponent<Text>();
        scoreKeeper.position = movement;
        // Four zero thresholds mean Progression, which skips zeros and starts at index 1, keeps
        // zone 0 until a threshold is recorded.
        scoreKeeper.zoneTresholdPosition = new int[4];

        // The end screen.
        GameObject gameOverCanvas = Obj("GameOverCanvas", null, false);
        endScreen = gameOverCanvas.AddComponent<DeathScreenDisplay>();
        endScreen.currencyText = Obj("CurrencyText", gameOverCanvas.transform).AddComponent<Text>();
        endScreen.scoreText = Obj("ScoreText", gameOverCanvas.transform).AddComponent<Text>();
        endScreen.highscoreText = Obj("HighscoreText", gameOverCanvas.transform).AddComponent<Text>();
        endScreen.submitScoreButton = Obj("SubmitScoreButton", gameOverCanvas.transform);
        endScreen.signInProblemDialog = Obj("SignInProblemDialog", gameOverCanvas.transform, false);
        endScreen.signInLoading = signInLoading;
        endScreen.scoreKeeper = scoreKeeper;

        // The beach: tide, seagulls, pickups and hazards, sand.
        wave = Obj("Wave", null, true, "Wave");
        // FloodTide's Awake stores this (60, 0, 0) as the point ResetFlood returns to.
        wave.transform.position = new Vector3(60, 0, 0);
        wave.AddComponent<Collider2D>().radius = 20f;
        FloodTide floodTide = wave.AddComponent<FloodTide>();
        floodTide.crab = crabObject.transform;
        floodTide.menuPosition = new Vector3(60, -200, 0);

        GameObject indicator = Obj("FlyoverIndicator", null, false);
        FlyoverIndicator flyoverIndicator = indicator.AddComponent<FlyoverIndicator>();
        // The indicator starts inactive, so its OnEnable, which counts a seagull and starts the
        // landing wait, runs only when SeagullSpawner shows it.
        flyoverIndicator.seagull = Prefab(prefabs, "Seagull", 0f, 2f);
        SeagullSpawner seagullSpawner = Obj("SeagullSpawner").AddComponent<SeagullSpawner>();
        seagullSpawner.indicator = flyoverIndicator;
        seagullSpawner.crab = crabObject.transform;

        SpawnLists spawnLists = Obj("SpawnLists").AddComponent<SpawnLists>();
        GameObject octopod = Prefab(prefabs, "Octopod", -44f, 2f);
        octopod.AddComponent<Animator>();
        // SpawnLists.Reset makes one instance of each of these six templates. The two eggs sit at
        // x -12 and -20, and the furthest template, the urchin, at -80.
        spawnLists.spawnList = new[] { Prefab(prefabs, "Egg", -12f, 2f), Prefab(prefabs, "Egg", -20f, 2f), Prefab(prefabs, "Barnacle", -28f, 2f),
            octopod, Prefab(prefabs, "Chest", -60f, 2f), Prefab(prefabs, "Urchin", -80f, 2f) };
        SandController sandController = Obj("Sand").AddComponent<SandController>();
        // SandController lays its tiles from this template, 20 of them, 10 units apart by default.
        sandController.sandTile = Prefab(prefabs, "Terrain", 0f, 5f);

        GameObject inkObject = Obj("Ink");
        InkSpawner inkSpawner = inkObject.AddComponent<InkSpawner>();
        inkSpawner.inkSplat = Obj("InkSplat", prefabs);
        Progression progression = Obj("Progression").AddComponent<Progression>();
        progression.scoreKeeper = scoreKeeper;
        progression.movement = movement;

        GameObject lightObject = Obj("Light");
        lightObject.AddComponent<Light>();
        LightingModes lightingModes = lightObject.AddComponent<LightingModes>();
        // Each entry maps to an angle, an intensity and a sky color. The color uses the intensity
        // for red and green with blue at 1, so evening at 0.4 gives (0.4, 0.4, 1, 1).
        lightingModes.lightModes = new[] { TimeOfDay("morning", 20f, 0.6f), TimeOfDay("noon", 90f, 1f), TimeOfDay("evening", 160f, 0.4f) };

        GameObject popupsObject = Obj("Popups");
        Popups popups = popupsObject.AddComponent<Popups>();
        // Both popups start hidden, and Popups shows or hides them together.
        popups.popups = new[] { Obj("BarnaclesPopup", popupsObject.transform, false), Obj("ShopPopup", popupsObject.transform, false) };
        GameObject postcardObject = Obj("DeathPostcard");
        DeathPostcard deathPostcard = postcardObject.AddComponent<DeathPostcard>();
        // The order must follow CauseOfDeath (Flood, Seagull, Urchin), since DeathPostcard indexes
        // this array by that enum.
        deathPostcard.postcards = new[] { Obj("FloodPostcard", postcardObject.transform, false),
            Obj("SeagullPostcard", postcardObject.transform, false), Obj("UrchinPostcard", postcardObject.transform, false) };

        // The tutorial object starts inactive, so its OnDisable, which stores the tutorial as
        // done, runs only after it has been enabled.
        Tutorial tutorial = Obj("Tutorial", null, false).AddComponent<Tutorial>();
        CurrencyKeeper currencyKeeper = Obj("CurrencyKeeper").AddComponent<CurrencyKeeper>();
        AchievementManager achievementManager = Obj("AchievementManager").AddComponent<AchievementManager>();
        Obj("Rotation").AddComponent<Rotation>();

        controller = Obj("GameController").AddComponent<GameController>();
        controller.inGameCanvas = inGameCanvas;
        controller.menuCanvas = menuCanvas;
        controller.achievementCanvas = achievementCanvas;
        controller.shopCanvas = Obj("ShopCanvas", null, false);
        controller.gameOverCanvas = gameOverCanvas;
        // Index 0 is the restart button, the one that Program checks.
        controller.gameOverButtons = new[] { Obj("RestartButton", gameOverCanvas.transform, false), Obj("MenuButton", gameOverCanvas.transform, false) };
        controller.tutorialCanvas = tutorialCanvas;
        controller.continueGameCanvas = Obj("ContinueCanvas", null, false);
        controller.signInLoading = signInLoading;
        // This prompt and the settings' ReturnPrompt share the tag "Prompt".
        controller.signInPrompt = Obj("SignInPrompt", null, false, "Prompt");
        controller.scoreCounter = scoreCounter;
        controller.shopLight = Obj("ShopLight", null, false);
        controller.fakeGyro = fakeGyro;
        controller.mainCamera = mainCamera;
        controller.shopCamera = shopCamera;
        controller.homeCamera = homeCamera;
        controller.aMenu = achievementMenu;
        controller.ink = inkSpawner;
        controller.progression = progression;
        controller.gameLight = lightingModes;
        controller.crabBehaviour = crab;
        controller.floodTide = floodTide;
        controller.seagullSpawner = seagullSpawner;
        controller.spawnLists = spawnLists;
        controller.sandController = sandController;
        controller.scoreKeeper = scoreKeeper;
        controller.tutorial = tutorial;
        controller.deathPostcardAnimator = postcardObject.AddComponent<Animator>();
        controller.popups = popups;
        controller.deathPostcard = deathPostcard;
        // The play button's click goes straight to StartGame, so invoking onClick starts a run the
        // way a tap would.
        playButton.onClick.AddListener(controller.StartGame);

        // The clips carry only names.
        crab.pop = new AudioClip { name = "pop" };
        crab.bling = new AudioClip { name = "bling" };
        crab.death = new AudioClip { name = "death" };
        crab.chest = new AudioClip { name = "chest" };
        crab.splat = new AudioClip { name = "splat" };
        crab.gameController = controller;
        crab.ink = inkObject;
        crab.glass = goggles;
        crab.knife = knife;
        crab.myAudio = crabAudio;
        crab.scoreKeeper = scoreKeeper;
        crab.currencyKeeper = currencyKeeper;
        crab.achievementManager = achievementManager;
        crab.tutorial = tutorial;
        crab.resetRotation = resetRotation;

        // The in-game settings panel inside the SettingsContainer.
        settingsContainer = Obj("SettingsContainer");
        Animator settingsAnimator = settingsContainer.AddComponent<Animator>();
        Obj("PauseOnTab").AddComponent<PauseOnTab>().inGameSettingsContainerAnimator = settingsAnimator;
        GameObject panel = Obj("InGameSettings", settingsContainer.transform);
        settings = panel.AddComponent<InGameSettings>();
        settings.animator = settingsAnimator;
        settings.useGyroButton = SettingsButton("GyroButton", panel);
        settings.muteButton = SettingsButton("MuteButton", panel);
        Button signInButton = SettingsButton("SignInButton", panel);
        // Child 0 is the hidden "Extra" object that SettingsButton makes, so the sign-in script
        // and its text sit there, not on the button itself.
        signInButton.transform.GetChild(0).gameObject.AddComponent<GoogleSignOutButton>();
        signInButton.transform.GetChild(0).gameObject.AddComponent<Text>();
        settings.gameUI = new[] { settings.useGyroButton, settings.muteButton, signInButton };
        settings.muteIcon = new Sprite { name = "mute" };
        settings.unmuteIcon = new Sprite { name = "unmute" };
        settings.gyroOnIcon = new Sprite { name = "gyro_on" };
        settings.gyroOffIcon = new Sprite { name = "gyro_off" };
        settings.showIcon = SettingsButton("ShowIcon", panel);
        settings.hideIcon = SettingsButton("HideIcon", panel);
        // Only the show icon starts visible; the hide icon starts hidden.
        settings.hideIcon.gameObject.SetActive(false);
        settings.settingsContainer = settingsContainer;
        settings.prompt = Obj("ReturnPrompt", settingsContainer.transform, false, "Prompt");
        settings.tutorialCanvas = tutorialCanvas.GetComponent<Canvas>();
        settings.tutorial = tutorial;
        settings.gyroButton = Obj("GyroChoice", tutorialCanvas.transform);
        settings.gesturesButton = Obj("GesturesChoice", tutorialCanvas.transform);
        settings.crabBehaviour = crab;
        settings.resetRotation = resetRotation;
        settings.floodTide = floodTide;
        settings.mainCamera = camera;
        settings.followRotation = followRotation;
        // The list holds just this panel itself.
        settings.inGameSettings = new[] { settings };
    }

    /// <summary>
    /// The parent is set before activation, so an object made inactive under an inactive parent
    /// stays hidden along with its children.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true, string tag = "Untagged")
    {
        GameObject gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.parent = parent;
        gameObject.SetActive(active);
        return gameObject;
    }

    // A template tagged as named, with a trigger circle, at x on the crab's line.
    static GameObject Prefab(Transform prefabs, string tag, float x, float radius)
    {
        GameObject prefab = Obj(tag, prefabs, true, tag);
        prefab.transform.position = new Vector3(x, 0, 0);
        prefab.AddComponent<Collider2D>().radius = radius;
        return prefab;
    }

    // A button with its icon, and its extra control as child 0, hidden.
    static Button SettingsButton(string name, GameObject panel)
    {
        GameObject button = Obj(name, panel.transform);
        button.AddComponent<Image>();
        Obj(name + "Extra", button.transform, false);
        return button.AddComponent<Button>();
    }

    /// <summary>
    /// The orientation holds only an x angle, for example 90 for noon.
    /// </summary>
    static LightingModes.TimeOfDay TimeOfDay(string id, float angle, float intensity)
    {
        return new LightingModes.TimeOfDay { id = id, orientation = new Vector3(angle, 0, 0), intensity = intensity, skyBox = new Color(intensity, intensity, 1f, 1f) };
    }
}
