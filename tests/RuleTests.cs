/*
 * Rule tests that drive a simulated engine frame by frame, hold touches at screen x positions and
 * then check scene, score, buff, dialog and settings state. Most tests start a run through
 * JobTests.Run and reach the live objects through the Scenes helpers. Some state lives in statics
 * that carry across runs, such as GameController.startingBuff, AchievementManager.unlocked and the
 * saved high score, so the order of calls inside each test matters.
 */
using System.Collections.Generic;
using CloudOnce;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The rules that the jobs rest on.
public class RuleTests
{
    /// <summary>
    /// Reads Scenes.settings on every access, so each use gets whatever InGameSettings the helper
    /// holds at that moment rather than a copy taken once.
    /// </summary>
    static InGameSettings Settings { get { return Scenes.settings; } }

    [Fact]
    public void LevelManagerHoldsTheGameSceneUntilTheSplashLoopEndsAndQuits()
    {
        // Set from inside the splash scene's builder lambda, so QuitRequest can be called after
        // that scene has loaded.
        LevelManager levelManager = null;
        Engine.Reset();
        Engine.AddScene("00_Splash", () => { GameObject splash = new GameObject("Splash"); splash.AddComponent<Animator>(); levelManager = splash.AddComponent<LevelManager>(); });
        Engine.AddScene("01_GameScene", () => { });
        SceneManager.LoadScene(0);
        // After 45 frames the splash must still be active, and after 55 the game scene must be, so
        // the switch falls somewhere in frames 46 to 55.
        Scenes.Frames(45);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Scenes.Frames(10);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);

        bool quit = false;
        // The handler is attached before QuitRequest, so quit becomes true only if the quit event
        // actually fires.
        Application.quitting += () => quit = true;
        levelManager.QuitRequest();
        Assert.True(quit);
    }

    [Fact]
    public void TouchSteersByHalvesAndGyroByTheOuterFifths()
    {
        JobTests.Run();
        Transform crab = Scenes.crab.transform;
        // A touch held at x 960 leaves the crab at 0, while x 1000 moves it right.
        Scenes.Hold(960, 2);
        Assert.Equal(0f, crab.position.x);
        Scenes.Hold(1000, 2);
        Assert.True(crab.position.x > 0);

        // With gyro on, touches at 900 and 1100 no longer steer, but 700 still moves the crab
        // left.
        Settings.SetUseGyro();
        float x = crab.position.x;
        Scenes.Hold(900, 2);
        Scenes.Hold(1100, 2);
        Assert.Equal(x, crab.position.x);
        Scenes.Hold(700, 2);
        Assert.True(crab.position.x < x);
    }

    [Fact]
    public void ZoneThresholdsAreRecordedEveryFiftyEggsAndTheZoneAdvancesPastThem()
    {
        GameController controller = JobTests.Run();
        // Each AddScore(50) is followed by a frame, which records the next threshold: slots 1 and
        // 2 get 60 and 90, and slots 0 and 3 stay 0.
        controller.scoreKeeper.AddScore(50);
        Scenes.Frames(1);
        controller.scoreKeeper.AddScore(50);
        Scenes.Frames(1);
        Assert.Equal(new[] { 0, 60, 90, 0 }, controller.scoreKeeper.zoneTresholdPosition);
        Assert.Equal(0, controller.progression.zone);
        // Putting the crab at y 60 and running two frames makes currentTile (0,60) and moves the
        // zone to 1; y 90 moves it to 2.
        Scenes.crab.transform.position = new Vector3(0, 60, 0);
        Scenes.Frames(2);
        Assert.Equal(new Vector2(0, 60), Scenes.movement.currentTile);
        Assert.Equal(1, controller.progression.zone);
        Scenes.crab.transform.position = new Vector3(0, 90, 0);
        Scenes.Frames(2);
        Assert.Equal(2, controller.progression.zone);
    }

    [Fact]
    public void StartingGogglesAreKeptOnceBlockInkAndLastFourSeconds()
    {
        // The starting buff is cleared to None once applied, so it only counts for this run.
        JobTests.Run(false, BuffPickupType.Googles);
        Assert.Equal(BuffPickupType.None, GameController.startingBuff);
        // After 11 frames held left, Ink has no children, so the goggles blocked the ink. The
        // glass is still up 180 frames later and gone 10 frames after that.
        Scenes.Hold(Scenes.Left, 11);
        Assert.Equal(0, GameObject.Find("Ink").transform.childCount);
        Scenes.Frames(180);
        Assert.True(Scenes.crab.glass.activeSelf);
        Scenes.Frames(10);
        Assert.False(Scenes.crab.glass.activeSelf);
    }

    [Fact]
    public void SeagullsLandAfterTheirWarningAndTheKnifeSwipesOnlyOne()
    {
        JobTests.Run();
        Scenes.crab.BuffPickup(BuffPickupType.Knife);
        // After 500 frames the flyover warning is shown but no Seagull-tagged object exists yet.
        Scenes.Frames(500);
        Assert.True(JobTests.Shown("FlyoverIndicator"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("Seagull"));
        Scenes.Frames(102);
        // 102 frames later the knife plays Swipe and the game is still running. The knife is
        // hidden 20 frames on, so the next seagull ends the run and shows the postcard.
        Assert.True(Scenes.crab.knife.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Swipe"));
        Assert.True(GameController.gameIsStarted);
        Scenes.Frames(20);
        Assert.False(Scenes.crab.knife.activeSelf);
        Scenes.Frames(500);
        Assert.True(JobTests.Shown("SeagullPostcard"));
    }

    // Dies on the urchin with the given eggs beside the two on the way.
    static void DieOnTheUrchin(bool online, int eggs)
    {
        // The first argument sets whether the run is online, and eggs are added on top of the two
        // picked up on the way. A left hold of 20 frames reaches the urchin.
        JobTests.Run(online);
        Scenes.controller.scoreKeeper.AddScore(eggs);
        Scenes.Hold(Scenes.Left, 20);
    }

    [Fact]
    public void ContinueNeedsTwentyEggsAConnectionAndNoContinueUsed()
    {
        // 17 plus the two on the way gives 19, short of twenty, so the game-over canvas shows.
        // Offline with 20 it also shows, and only online with 20 is it replaced by the continue
        // offer.
        DieOnTheUrchin(true, 17);
        Assert.True(Scenes.controller.gameOverCanvas.activeSelf);
        DieOnTheUrchin(false, 18);
        Assert.True(Scenes.controller.gameOverCanvas.activeSelf);
        DieOnTheUrchin(true, 18);
        Assert.False(Scenes.controller.gameOverCanvas.activeSelf);
        // After continuing, the next death shows the seagull postcard with no second continue
        // offer, because the one continue is used.
        Scenes.controller.ContinueGame();
        Scenes.Hold(Scenes.Middle, 1);
        Scenes.Frames(620);
        Assert.True(JobTests.Shown("SeagullPostcard"));
        Assert.False(Scenes.controller.continueGameCanvas.activeSelf);
    }

    [Fact]
    public void EndScreenShowsTheLocalBestOnATieAndTheOnlineBestOnceSignedIn()
    {
        GameController controller = JobTests.Run();
        // The stored best of 2 is set before this run, which dies with an equal score, so the end
        // screen shows the local best.
        PlayerPrefsManager.SetHighScore(2);
        Scenes.Hold(Scenes.Left, 7);
        Scenes.Hold(Scenes.Right, 18);
        DeathScreenDisplay endScreen = Scenes.endScreen;
        Assert.Equal("LOCAL BEST: 2", endScreen.highscoreText.text);

        // Submitting while not signed in opens the problem dialog. Closing it must leave both the
        // dialog and the loading spinner hidden.
        endScreen.SubmitScore();
        Assert.True(endScreen.signInProblemDialog.activeSelf);
        endScreen.CloseSignInProblemDialog();
        Assert.False(endScreen.signInProblemDialog.activeSelf || endScreen.signInLoading.activeSelf);

        // Once sign-in is accepted, one frame is enough to hide the submit button and show NEW
        // BEST.
        Cloud.acceptSignIn = true;
        endScreen.SubmitScore();
        Scenes.Frames(1);
        Assert.False(endScreen.submitScoreButton.activeSelf);
        Assert.Equal("NEW BEST", endScreen.highscoreText.text);

        // An online score of 5 beats the local 2, so after the next death the screen shows BEST: 5
        // and the local high score is raised to 5.
        Leaderboards.HighScores.SubmitScore(5);
        controller.RestartStart();
        Scenes.Hold(Scenes.Right, 18);
        Assert.Equal("BEST: 5", endScreen.highscoreText.text);
        Assert.Equal(5, PlayerPrefsManager.GetHighScore());
    }

    [Fact]
    public void AchievementsUnlockAtTheirGoalsAndAreSavedAndLoaded()
    {
        Scenes.Launch();
        System.Action<AchievementEvent, int> observer = Scenes.crab.achievementManager.achievementObserver;
        // These counts are fed straight to the observer and unlock only slot 3.
        observer(AchievementEvent.EGG_COLLECTED, 49);
        observer(AchievementEvent.BARNACLE_COLLECTED, 20);
        observer(AchievementEvent.SEAGULL_PASSED, 9);
        Assert.Equal(new[] { false, false, false, true, false }, AchievementManager.unlocked);
        AchievementManager.SaveAchievements();
        // Slot 3 is cleared after saving, so finding it true again shows that
        // InitializeAchievements reloads the saved flags.
        AchievementManager.unlocked[3] = false;
        AchievementManager.InitializeAchievements();
        Assert.True(AchievementManager.unlocked[3]);
    }

    [Fact]
    public void RestartPicksTheTimeOfDayFromEveryLightMode()
    {
        GameController controller = JobTests.Run();
        // Seeding with 1 makes the 30 restarts repeatable, and they must produce exactly three
        // distinct light intensities.
        Random.InitState(1);
        HashSet<float> intensities = new HashSet<float>();
        for (int i = 0; i < 30; i++)
        {
            controller.RestartStart();
            intensities.Add(controller.gameLight.GetComponent<Light>().intensity);
        }
        Assert.Equal(3, intensities.Count);
    }

    [Fact]
    public void ReturnEndsTheRunThroughDeathAndPromptToggles()
    {
        JobTests.Run();
        Settings.Prompt();
        Assert.True(Settings.prompt.activeSelf);
        Assert.False(Settings.gameObject.activeSelf);
        // Return hides the prompt, brings the settings back, and ends the run through the urchin
        // death, leaving the wave at (60,-200,0).
        Settings.Return();
        Assert.False(Settings.prompt.activeSelf);
        Assert.True(Settings.gameObject.activeSelf);
        Assert.True(JobTests.Shown("UrchinPostcard"));
        Assert.Equal(new Vector3(60, -200, 0), Scenes.wave.transform.position);
    }

    [Fact]
    public void PausingTurnsTheResetOffHidesTheGameUiAndKeepsTheTutorialCanvasToTheTutorial()
    {
        JobTests.Run();
        Settings.SetUseGyro();
        Settings.PauseController();
        Assert.DoesNotContain(Settings.gameUI, b => b.gameObject.activeSelf);
        // The crab is tilted to 30 degrees and the reset button is pressed while paused; the tilt
        // stays, so reset does nothing while paused.
        Scenes.crab.transform.eulerAngles = new Vector3(0, 0, 30);
        Scenes.Hold(Scenes.resetButton.transform.position.x, 1);
        Assert.Equal(30f, Scenes.crab.transform.eulerAngles.z);
        Settings.UnPauseController();
        Assert.All(Settings.gameUI, b => Assert.True(b.gameObject.activeSelf));
        // Unpausing restores every gameUI item but keeps the tutorial canvas hidden until
        // StartTutorial has run.
        Assert.False(Settings.tutorialCanvas.gameObject.activeSelf);

        Scenes.controller.StartTutorial();
        Settings.PauseController();
        Assert.False(Settings.tutorialCanvas.gameObject.activeSelf);
        Settings.UnPauseController();
        Assert.True(Settings.tutorialCanvas.gameObject.activeSelf);
    }

    [Fact]
    public void ExitPromptNoKeepsTimeWhilePausedAndSoundWhileMutedButResumesTheSplash()
    {
        JobTests.Run();
        Settings.SetMuteSound();
        // Muted and paused before Escape opens the exit prompt, so choosing No must keep time at 0
        // and volume at 0.
        Settings.paused = true;
        Input.keysDown.Add(KeyCode.Escape);
        Scenes.Frames(1);
        Scenes.exitGame.No();
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, AudioListener.volume);

        // After Scenes.Open, the prompt stops time, and No sets timeScale back to 1.
        Scenes.Open();
        Input.keysDown.Add(KeyCode.Escape);
        Scenes.Frames(1);
        Assert.Equal(0f, Time.timeScale);
        Scenes.exitGame.No();
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void RotationLockWaitsForALandscapeSideAndOtherScenesAllowBoth()
    {
        Scenes.Launch();
        Assert.True(Screen.autorotateToLandscapeLeft && Screen.autorotateToLandscapeRight);
        // One frame with the device in landscape right locks autorotation to that side. Loading
        // scene 0 allows both sides again.
        Input.deviceOrientation = DeviceOrientation.LandscapeRight;
        Scenes.Frames(1);
        Assert.False(Screen.autorotateToLandscapeLeft);
        Assert.True(Screen.autorotateToLandscapeRight);
        SceneManager.LoadScene(0);
        Assert.True(Screen.autorotateToLandscapeLeft && Screen.autorotateToLandscapeRight);
    }
}
