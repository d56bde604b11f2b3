/*
 * Runs the game's jobs end to end on the stub engine. Each test starts through Scenes.Launch,
 * Scenes.Open or Run, then drives frames, touches, key presses and button clicks by setting Input
 * and invoking handlers directly. It then checks the state left in components, PlayerPrefs, Time,
 * AudioListener and static fields. Engine, Input, Time and PlayerPrefs are all static, so the
 * assembly attribute switches off test parallelization and no two tests touch them at once. Checks
 * that count frames depend on how much time each Scenes.Frames frame covers.
 */
using CloudOnce;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job, each from a fresh start of the example's scenes.
public class JobTests
{
    // A launch past the first one (tutorial done), the shop's starting buff, then Play.
    internal static GameController Run(bool online = false, BuffPickupType startingBuff = BuffPickupType.None)
    {
        Scenes.Launch(online);
        // Cleared after launch and before Play, so Play starts a normal run; the tutorial test
        // below leaves it set and gets the TutorialCanvas instead.
        PlayerPrefsManager.SetTutorialIsActive(false);
        Scenes.controller.SetStartingPowerUp(startingBuff);
        Scenes.playButton.onClick.Invoke();
        return Scenes.controller;
    }

    /// <summary>
    /// GameObject.Find in the stub matches only objects active in the hierarchy, so this is true
    /// only when the named object exists and is shown.
    /// </summary>
    internal static bool Shown(string name) { return GameObject.Find(name) != null; }

    [Fact]
    public void SplashWritesDefaultsAndOpensTheGameSceneAfterItsFirstLoop()
    {
        Scenes.Open();
        // Stored before any frame runs; after 45 frames it must appear as unlocked in
        // AchievementManager.
        PlayerPrefs.SetInt("achievement_INKED", 1);
        Scenes.Frames(45);
        // Still on build index 0 after 45 frames, and on 01_GameScene within the next 10, which
        // brackets when the splash hands over.
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.True(AdButton.initialized);
        Assert.True(AchievementManager.unlocked[(int)AchievementEvent.INKED]);
        Assert.Equal(60, Application.targetFrameRate);
        Assert.False(Debug.unityLogger.logEnabled);
        Assert.Equal("crab", PlayerPrefsManager.GetCharacterModel());
        Assert.True(PlayerPrefsManager.TutorialIsActive());
        // The splash writes other defaults but must leave automatic_sign_in unset.
        Assert.False(PlayerPrefs.HasKey("automatic_sign_in"));
        Scenes.Frames(10);
        Assert.Equal("01_GameScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SignInPromptShowsOnFirstLaunchAndNoIsStored()
    {
        Scenes.Launch();
        // A first launch leaves the game paused at timeScale 0 while the sign-in prompt is up.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Scenes.controller.signInPrompt.activeSelf);
        // Answering no and then running the automatic sign-in must leave both the prompt and the
        // loading panel hidden.
        Scenes.controller.SignInPrompt(false);
        Scenes.controller.AutomaticGoogleSignIn();
        Assert.False(Scenes.controller.signInPrompt.activeSelf);
        Assert.False(Scenes.controller.signInLoading.activeSelf);

        // With acceptSignIn set, answering yes signs in and the sign-in button's text turns to
        // Sign out.
        Cloud.acceptSignIn = true;
        Scenes.controller.SignInPrompt(true);
        Assert.True(Cloud.IsSignedIn);
        Assert.Equal("Sign out", GameObject.Find("SignInButton").GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void TouchesSteerTheCrabOntoEggsAndABarnacle()
    {
        GameController controller = Run();
        Assert.Equal(1, Time.timeScale);
        Assert.True(GameController.gameIsStarted);
        // Input.touches keeps this array until it is replaced, so the same left touch is held
        // through every following frame.
        Input.touches = new[] { new Touch { position = new Vector2(Scenes.Left, 540) } };
        Scenes.Frames(7);
        Assert.True(Scenes.movement.press.enabled);
        Scenes.Hold(Scenes.Left, 0);
        Assert.False(Scenes.movement.press.enabled);
        Assert.Equal("2", controller.scoreKeeper.myText.text);
        Assert.Equal(1, CurrencyKeeper.barnaclesCollectedInRun);
        Assert.True(Scenes.crab.transform.position.x < -25);
    }

    [Fact]
    public void OctopodInksChestSoundsAndUrchinKillsWithAchievementsSaved()
    {
        Run();
        // The holds run one after another, so each check sees what all earlier frames left: ink
        // after 11 frames, the chest clip after 4 more and the urchin's postcard after 5 more.
        Scenes.Hold(Scenes.Left, 11);
        Assert.Equal(1, GameObject.Find("Ink").transform.childCount);
        Scenes.Hold(Scenes.Left, 4);
        Assert.Equal(Scenes.crab.chest, Scenes.crab.myAudio.lastOneShot);
        Scenes.Hold(Scenes.Left, 5);
        Assert.True(Shown("UrchinPostcard"));
        Assert.Equal(1, PlayerPrefs.GetInt("achievement_IMPALED"));
        Assert.Equal(1, PlayerPrefs.GetInt("achievement_INKED"));
        Assert.Equal(0, PlayerPrefs.GetInt("achievement_EGG_COLLECTED"));
    }

    [Fact]
    public void StartingSpeedBuffSurvivesTheResetAndPickupsAddTimeWithoutCompounding()
    {
        // The run starts with the speed buff and another Speed pickup comes 100 frames in. At 440
        // frames the speed is still 300 rather than higher, and 70 frames later it is back to 200,
        // so the pickup lengthened the buff without stacking its speed.
        Run(false, BuffPickupType.Speed);
        Scenes.Frames(100);
        Scenes.crab.BuffPickup(BuffPickupType.Speed);
        Scenes.Frames(340);
        Assert.Equal(300f, Scenes.movement.moveSpeed);
        Scenes.Frames(70);
        Assert.Equal(200f, Scenes.movement.moveSpeed);
    }

    [Fact]
    public void ContinueRemovesTheUrchinAndResumesOnTheNextTouch()
    {
        Run(true);
        // With the run online and 18 points added, dying on the urchin must show the continue
        // canvas and not the game-over one.
        Scenes.controller.scoreKeeper.AddScore(18);
        Scenes.Hold(Scenes.Left, 20);
        Assert.True(Scenes.controller.continueGameCanvas.activeSelf);
        Assert.False(Scenes.controller.gameOverCanvas.activeSelf);

        Scenes.controller.ContinueGame();
        // After ContinueGame no Urchin-tagged object is active and the wave sits at y = -30. Time
        // stays paused until a touch in the middle sets timeScale back to 1.
        Scenes.Frames(2);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Urchin"));
        Assert.Equal(-30f, Scenes.wave.transform.position.y);
        Assert.Equal(0, Time.timeScale);
        Scenes.Hold(Scenes.Middle, 2);
        Assert.Equal(1, Time.timeScale);
        Assert.True(GameController.gameIsStarted);
    }

    [Fact]
    public void GameOverShowsPostcardPopupsAndButtonsAfterRealTime()
    {
        Run();
        // Steering left for 7 frames and then right for 18 ends the run with the flood postcard,
        // score 2 as a new best and one barnacle stored.
        Scenes.Hold(Scenes.Left, 7);
        Scenes.Hold(Scenes.Right, 18);
        Assert.True(Shown("FloodPostcard"));
        Assert.True(Shown("BarnaclesPopup"));
        Assert.Equal("2", Scenes.endScreen.scoreText.text);
        Assert.Equal("NEW BEST", Scenes.endScreen.highscoreText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("barnacles"));
        // The restart button waits on real time: it is still hidden after 70 frames and shown
        // within 10 more. The stub advances realtimeSinceStartup by the unscaled step even when
        // timeScale is 0.
        Scenes.Frames(70);
        Assert.False(Shown("RestartButton"));
        Scenes.Frames(10);
        Assert.True(Shown("RestartButton"));
    }

    [Fact]
    public void FirstPlayRunsTheTutorialWhichDeathRestartsAndEndTutorialEnds()
    {
        Scenes.Launch();
        // Without SetTutorialIsActive(false), Play starts the tutorial.
        Scenes.playButton.onClick.Invoke();
        Assert.True(Shown("TutorialCanvas"));
        // Dying in the tutorial must show no postcard, keep the tutorial on, leave the score at 0
        // and store no achievement.
        Scenes.Hold(Scenes.Left, 20);
        Assert.False(Shown("UrchinPostcard"));
        Assert.True(GameController.tutorialIsActive);
        Assert.Equal("0", Scenes.controller.scoreKeeper.myText.text);
        Assert.Equal(0, PlayerPrefs.GetInt("achievement_IMPALED"));

        Scenes.controller.EndTutorial();
        Assert.False(PlayerPrefsManager.TutorialIsActive());
        // The stub's Animator reports the last state passed to Play, so HideInGame here is the
        // last state SkipTutorial or EndTutorial requested.
        Scenes.settings.SkipTutorial();
        Assert.False(Scenes.settings.gyroButton.activeSelf);
        Assert.True(Scenes.settingsContainer.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("HideInGame"));
    }

    [Fact]
    public void MenusShowAchievementsShopAndMenu()
    {
        GameController controller = Run();
        Scenes.Hold(Scenes.Right, 18);
        controller.ShowMenu();
        // ShowMenu moves the wave down to y = -200, and RestartStart brings it back to 0 with x
        // kept at 60.
        Assert.Equal(new Vector3(60, -200, 0), Scenes.wave.transform.position);
        Assert.False(Shown("GameOverCanvas"));
        Assert.True(Shown("MenuCanvas"));
        controller.ShowAchievements();
        Assert.Equal("Inked: locked", GameObject.Find("Achievement1").GetComponent<UnityEngine.UI.Text>().text);
        controller.ShowShop();
        Assert.True(Shown("ShopCamera") && Shown("ShopLight") && Shown("ShopCanvas"));
        controller.RestartStart();
        Assert.True(GameController.gameIsStarted);
        Assert.Equal(new Vector3(60, 0, 0), Scenes.wave.transform.position);
    }

    [Fact]
    public void SettingsShowMoreGyroAndMuteToggles()
    {
        Scenes.Launch();
        InGameSettings settings = Scenes.settings;
        // ShowMoreToggle flips: the first call shows the extra sign-in button and the hide icon,
        // and the second hides both.
        settings.ShowMoreToggle();
        Assert.True(Shown("SignInButtonExtra") && Shown("HideIcon"));
        Assert.Equal("Sign in", GameObject.Find("SignInButtonExtra").GetComponent<UnityEngine.UI.Text>().text);
        settings.ShowMoreToggle();
        Assert.False(Shown("SignInButtonExtra") || Shown("HideIcon"));

        // Each setting toggles, so a second call brings volume back to 1 and the rotation back to
        // Touch.
        settings.SetMuteSound();
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(settings.muteIcon, settings.muteButton.GetComponent<UnityEngine.UI.Image>().sprite);
        settings.SetMuteSound();
        Assert.Equal(1f, AudioListener.volume);

        settings.SetUseGyro();
        Assert.Equal(RotationType.Gyro, Rotation.rotationType);
        Assert.Equal(settings.gyroOnIcon, settings.useGyroButton.GetComponent<UnityEngine.UI.Image>().sprite);
        settings.SetUseGyro();
        Assert.Equal(RotationType.Touch, Rotation.rotationType);
        // Back on touch rotation the camera is left at x = -40 and followRotation is switched off.
        Assert.Equal(new Vector3(-40, 0, 0), Scenes.mainCamera.transform.localEulerAngles);
        Assert.False(settings.followRotation.enabled);
    }

    [Fact]
    public void EscapeOpensTheExitPromptAndConfirmSavesAndQuits()
    {
        Run();
        // Engine.Frame clears keysDown at its end, so each added Escape press counts for exactly
        // one frame.
        Input.keysDown.Add(KeyCode.Escape);
        Scenes.Frames(1);
        Assert.True(Scenes.exitGame.exit.gameObject.activeSelf);
        // The exit prompt hides the sign-in prompt and the settings, pauses time and mutes audio;
        // No then restores all four.
        Assert.False(Shown("SignInPrompt") || Shown("InGameSettings"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, AudioListener.volume);

        Scenes.exitGame.No();
        Assert.True(Shown("SignInPrompt") && Shown("InGameSettings"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, AudioListener.volume);

        // Pressed twice after the prompt was answered: No brings back only what it hid.
        Scenes.controller.SignInPrompt(false);
        for (int i = 0; i < 2; i++)
        {
            Input.keysDown.Add(KeyCode.Escape);
            Scenes.Frames(1);
        }
        Scenes.exitGame.No();
        Assert.True(!Shown("SignInPrompt") && Shown("InGameSettings"));
        Assert.Equal(1f, Time.timeScale);

        bool quit = false;
        // The stub's Application.Quit only raises quitting, so the test can see the quit while the
        // process keeps running.
        Application.quitting += () => quit = true;
        Scenes.exitGame.Confirm();
        Assert.True(quit);
        // Confirm must have saved to Cloud storage exactly once before quitting.
        Assert.Equal(1, Cloud.Storage.saves);
    }

    [Fact]
    public void StoredMuteHoldsOnEverySceneLoadWithOneMuteController()
    {
        Scenes.Open();
        // Mute is stored after the splash opens but before its frames run, and volume must be 0
        // once the game scene is up.
        PlayerPrefsManager.SetMuteSound(true);
        Scenes.Frames(60);
        Assert.Equal(0f, AudioListener.volume);
        // In the stub LoadScene runs at once: roots not kept are killed and scene 0 is built
        // again. The next checks therefore pass only if exactly one active GameManager remains and
        // MuteController.instance is the only MuteController found.
        SceneManager.LoadScene(0);
        Scenes.Frames(1);
        Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), o => o.name == "GameManager");
        Assert.Same(MuteController.instance, Object.FindObjectOfType<MuteController>());
    }

    [Fact]
    public void RotationLocksToTheLandscapeSideOnceTheGameSceneIsUp()
    {
        Scenes.Open();
        // With the device held LandscapeLeft, once the game scene is up autorotation to the right
        // side is off and to the left side stays on.
        Input.deviceOrientation = DeviceOrientation.LandscapeLeft;
        Scenes.Frames(60);
        Assert.False(Screen.autorotateToLandscapeRight);
        Assert.True(Screen.autorotateToLandscapeLeft);
    }

    [Fact]
    public void ConnectionFollowsTheNetworkOnEverySceneLoad()
    {
        Scenes.Launch(true);
        Assert.True(CheckInternetConnection.connected);
        Application.internetReachability = NetworkReachability.NotReachable;
        // The stub's LoadScene runs Awake, OnEnable and the sceneLoaded listeners before it
        // returns, so the connection can be checked with no frame in between.
        SceneManager.LoadScene(1);
        Assert.False(CheckInternetConnection.connected);
    }

    [Fact]
    public void CameraFollowsTheCrabAndTheFakeGyro()
    {
        Run();
        // The fake gyro's z of 15 must show up as the camera's z angle beside its fixed x of -40,
        // while the camera sits on the crab's position.
        Scenes.fakeGyro.transform.localEulerAngles = new Vector3(0, 0, 15);
        Scenes.Hold(Scenes.Left, 3);
        Assert.Equal(Scenes.crab.transform.position, Scenes.mainCamera.transform.position);
        Assert.Equal(new Vector3(-40, 0, 15), Scenes.mainCamera.transform.localEulerAngles);

        Scenes.settings.SetUseGyro();
        Scenes.crab.transform.eulerAngles = new Vector3(0, 0, 30);
        // Screen points stand one to one on world x and y in the stub, so this holds a touch at
        // the reset button's x; the reset must zero both the crab's and the fake gyro's angles.
        Scenes.Hold(Scenes.resetButton.transform.position.x, 1);
        Assert.Equal(Vector3.zero, Scenes.crab.transform.eulerAngles);
        Assert.Equal(Vector3.zero, Scenes.fakeGyro.transform.eulerAngles);
    }

    [Fact]
    public void LookUsesTheStoredSkinAndFallsBackFromAnUnknownOne()
    {
        Scenes.Launch();
        PlayerPrefsManager.SetCharacterTexture("crab_skin_1");
        SceneManager.LoadScene(1);
        Assert.Equal("crab_skin_1", Scenes.crab.GetComponentInChildren<Renderer>().material.mainTexture.name);
        PlayerPrefsManager.SetCharacterTexture("crab_skin_9");
        SceneManager.LoadScene(1);
        // The unknown skin falls back to crab_skin_0 only after a frame, which also writes
        // crab_skin_0 back to the stored texture.
        Scenes.Frames(1);
        Assert.Equal("crab_skin_0", Scenes.crab.GetComponentInChildren<Renderer>().material.mainTexture.name);
        Assert.Equal("crab_skin_0", PlayerPrefsManager.GetCharacterTexture());

        Transform model = Scenes.crab.transform.GetChild(0);
        // After ChangeModel and one frame, the crab's first child must hold exactly one model, and
        // movement's animator must be that model's Animator.
        model.GetComponent<ModelSelector>().ChangeModel();
        Scenes.Frames(1);
        Assert.Equal(1, model.childCount);
        Assert.Same(model.GetChild(0).GetComponent<Animator>(), Scenes.movement.animator);
        // GUI.lastStyle and lastText hold the last GUI.Label drawn in OnGUI, here one with font
        // size 21 whose text contains fps.
        Assert.Equal(21, GUI.lastStyle.fontSize);
        Assert.Contains("fps", GUI.lastText);
    }

    [Fact]
    public void LootTableGivesRangesPercentsAndPicksByWeight()
    {
        LootTable table = new LootTable();
        table.dropTable.Add(new LootTable.ItemDrop { item = new GameObject("crab"), skins = new[] {
            new LootTable.SkinDrop { texture = new Texture { name = "crab_skin_0" }, dropWeight = 3 },
            new LootTable.SkinDrop { texture = new Texture { name = "crab_skin_1" }, dropWeight = 1 } } });
        table.CalculateLoot();
        LootTable.SkinDrop[] skins = table.dropTable[0].skins;
        Assert.Equal("crab", table.dropTable[0].name);
        // Weights 3 and 1 total 4 and are laid end to end: crab_skin_0 covers 0 to 3 and
        // crab_skin_1 covers 3 to 4, each rangeTo being rangeFrom plus the weight.
        Assert.Equal(new[] { 0, 3, 3, 4 }, new[] { skins[0].rangeFrom, skins[0].rangeTo, skins[1].rangeFrom, skins[1].rangeTo });
        // Each percent is its weight over the total: 3 / 4 gives 75 and 1 / 4 gives 25.
        Assert.Equal(new[] { 75f, 25f }, new[] { skins[0].dropPercent, skins[1].dropPercent });
        Assert.Equal("crab_skin_1", skins[1].name);

        // The stub's Random wraps System.Random, so seed 7 makes the 400 picks and the count the
        // same on every run.
        Random.InitState(7);
        int rare = 0;
        for (int i = 0; i < 400; i++)
            if (table.PickLootDropItem().Value == skins[1].texture) rare++;
        // At 25 percent, 400 picks give about 100 rare skins; 70 to 130 allows 30 either way.
        Assert.InRange(rare, 70, 130);
    }

    [Fact]
    public void UiHelpersPressDisableOpenSettingsAndWaitInRealTime()
    {
        Scenes.Launch();
        Scenes.playButton.onClick.Invoke();
        Assert.Equal("play_pressed", Scenes.playButton.GetComponent<UnityEngine.UI.Image>().sprite.name);
        Scenes.playButton.GetComponent<ButtonInteractionDisable>().DisableSelectable();
        // DisableSelectable turns the mute button off but leaves the hide icon interactable.
        Assert.False(Scenes.settings.muteButton.interactable);
        Assert.True(Scenes.settings.hideIcon.interactable);

        // Losing focus sends OnApplicationFocus(false) to each active and enabled behaviour, after
        // which the settings container's Animator must be in ShowInGame.
        Engine.Focus(false);
        Assert.True(Scenes.settingsContainer.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("ShowInGame"));

        // With timeScale 0 only realtimeSinceStartup advances in the stub, so the wait still
        // running after 20 frames and ending within 6 more shows that it counts real seconds.
        Time.timeScale = 0;
        System.Collections.IEnumerator wait = CoroutineUtil.WaitForRealSeconds(0.5f);
        Assert.True(wait.MoveNext());
        Scenes.Frames(20);
        Assert.True(wait.MoveNext());
        Scenes.Frames(6);
        Assert.False(wait.MoveNext());
    }
}
