/*
 * Runs the screen flow of menu, shop, achievements, tutorial, play, continue offer and game over
 * by switching canvases and cameras. Every gameplay system is reset before each run. The static
 * flags gameIsStarted, tutorialIsActive and startingBuff expose run state to other code.
 * Time.timeScale acts as the pause: 0 at launch and on death, and 1 when a run starts or resumes
 * after a touch.
 */
using System.Collections;
using UnityEngine;

public class GameController : MonoBehaviour
{
    public static bool gameIsStarted = false;
    public static bool tutorialIsActive = false;
    public static BuffPickupType startingBuff = BuffPickupType.None;

    public GameObject inGameCanvas;
    public GameObject menuCanvas;
    public GameObject achievementCanvas;
    public GameObject shopCanvas;
    public GameObject gameOverCanvas;
    public GameObject[] gameOverButtons;
    public GameObject tutorialCanvas;
    public GameObject continueGameCanvas;
    public GameObject signInLoading;
    public GameObject signInPrompt;
    public GameObject scoreCounter;
    public GameObject shopLight;

    public GameObject fakeGyro;
    public GameObject mainCamera;
    public GameObject shopCamera;
    public GameObject homeCamera;

    public AchievementMenu aMenu;
    public InkSpawner ink;
    public Progression progression;
    public LightingModes gameLight;
    public CrabBehaviour crabBehaviour;
    public FloodTide floodTide;
    public SeagullSpawner seagullSpawner;
    public SpawnLists spawnLists;
    public SandController sandController;
    public ScoreKeeper scoreKeeper;
    public Tutorial tutorial;
    public Animator deathPostcardAnimator;
    public Popups popups;
    public DeathPostcard deathPostcard;

    /// <summary>
    /// Minimum eggs for the continue offer. With 20, a death at 19 eggs goes straight to the
    /// game-over screen.
    /// </summary>
    public int showContinueGameScoreThresh = 20;

    /// <summary>
    /// One continue per run: ContinueGame sets this and ShowGameOverScreen clears it, so a
    /// continued run that dies again reaches game over.
    /// </summary>
    private bool usedContinueInThisRun = false;
    private bool optionalTutorialIsActive = false;
    private CauseOfDeath lastGameCauseOfDeath;
    /// <summary>
    /// Set only for urchin deaths, so that ContinueGame can remove the urchin that killed the
    /// player.
    /// </summary>
    private GameObject fatalEnemy;

    void Start()//GAME CONTROLLER
    {
        // Frozen at launch until StartGame or a continue sets it to 1.
        Time.timeScale = 0;
        AutomaticGoogleSignIn();
    }

    //connect to google play if we haven't asked to connect in the past
    public void AutomaticGoogleSignIn()
    {
        // The prompt appears only while PlayerPrefs has no automatic_sign_in key.
        if (!PlayerPrefs.HasKey("automatic_sign_in"))
        {
            signInLoading.SetActive(true);
            signInPrompt.SetActive(true);
        }
    }

    public void SignInPrompt(bool signIn)
    {
        CloudOnce.QuickStart.GoogleSignOutButton googleSignOutButton =
            FindObjectOfType<CloudOnce.QuickStart.GoogleSignOutButton>();

        if (signIn)
        {
            // On sign-in signInLoading stays active; only declining hides it here.
            googleSignOutButton.SignIn();
        }
        else
        {
            signInLoading.SetActive(false);
            PlayerPrefsManager.SetAutomaticSignIn(false);
        }

        signInPrompt.SetActive(false);
    }

    public void RestartStart()
    {
        // Picks a new random time of day, if the light is active, before the next run.
        gameLight.Reset();
        StartGame();
    }

    public void StartGame() //PLAY
    {
        popups.Deactivate();

        inGameCanvas.SetActive(true);
        DisableMenuCanvases();
        menuCanvas.SetActive(false);
        scoreCounter.SetActive(true);

        // Reset before gameIsStarted and timeScale change, so the first running frame sees fresh
        // state.
        ResetGame();

        gameIsStarted = true;
        Time.timeScale = 1;

        // The optional tutorial flag works once: it is cleared after starting, so the next
        // StartGame plays normally unless the stored preference still asks for the tutorial.
        if (PlayerPrefsManager.TutorialIsActive() || optionalTutorialIsActive)
        {
            EnableTutorial();
            tutorial.StartTutorial();
            optionalTutorialIsActive = false;
        }
        else
        {
            DisableTutorial();
        }
    }

    public void EndGame(CauseOfDeath causeOfDeath, GameObject fatalEnemy = null)
    {
        gameIsStarted = false;

        lastGameCauseOfDeath = causeOfDeath;

        if(causeOfDeath == CauseOfDeath.Urchin)
        {
            this.fatalEnemy = fatalEnemy;
        }

        inGameCanvas.SetActive(false);
        DisableTutorial();
        Time.timeScale = 0;

        // All three must hold. For example, a first death at 25 eggs with the last check connected
        // shows the continue offer; offline, it shows game over.
        if (!usedContinueInThisRun && scoreKeeper.eggs >= showContinueGameScoreThresh && CheckInternetConnection.connected)
        {
            continueGameCanvas.SetActive(true);
        }
        else
        {
            ShowGameOverScreen();
        }
    }

    public void ContinueGame()//CONTINUE
    {
        usedContinueInThisRun = true;
        if(lastGameCauseOfDeath == CauseOfDeath.Urchin)
        {
            // Removes the urchin so the resumed run does not start touching it.
            Destroy(fatalEnemy);
        }

        floodTide.ResetDistance();
        seagullSpawner.ResetIndicators();

        inGameCanvas.SetActive(true);
        continueGameCanvas.SetActive(false);

        // Time stays at 0 until the player touches the screen.
        StartCoroutine(ContinueGameAfterFirstTouch());
    }

    public void ShowGameOverScreen()
    {
        // Cleared so the next run may continue once again.
        usedContinueInThisRun = false;
        continueGameCanvas.SetActive(false);

        deathPostcard.PostcardFlyIn(lastGameCauseOfDeath);

        gameOverCanvas.SetActive(true);
        popups.Activate();
        StartCoroutine(ShowButtons());
    }

    IEnumerator ShowButtons()
    {
        // Realtime wait, because timeScale is 0 here; a scaled WaitForSeconds would not finish.
        yield return new WaitForSecondsRealtime(1.5f);

        foreach(GameObject uiWidget in gameOverButtons)
        {
            uiWidget.SetActive(true);
        }
    }

    public void StartTutorial()//TUTORIAL
    {
        optionalTutorialIsActive = true;

        StartGame();
    }

    public void SetStartingPowerUp(BuffPickupType buff)//SHOP
    {
        // Applies the buff at once and records it in the static startingBuff.
        crabBehaviour.BuffPickup(buff);

        startingBuff = buff;
    }

    public void EnableTutorial()
    {
        // The in-game canvas is hidden while the tutorial canvas shows; EndTutorial shows it
        // again.
        inGameCanvas.SetActive(false);
        tutorial.gameObject.SetActive(true);
        tutorialCanvas.SetActive(true);
        tutorialIsActive = true;
    }

    public void EndTutorial()
    {
        DisableTutorial();
        inGameCanvas.SetActive(true);
    }

    public void DisableTutorial()
    {
        tutorial.gameObject.SetActive(false);
        tutorialCanvas.SetActive(false);
        tutorialIsActive = false;
    }

    public void ShowAchievements()//ACHIEVEMENTS
    {
        // Refreshed before the canvas opens so it shows current progress.
        aMenu.UpdateAchievemnets();
        menuCanvas.SetActive(false);
        achievementCanvas.SetActive(true);
    }

    public void ShowShop()
    {
        mainCamera.SetActive(false);
        homeCamera.SetActive(false);
        menuCanvas.SetActive(false);
        shopCanvas.SetActive(true);
        shopCamera.SetActive(true);
        shopLight.SetActive(true);
    }

    public void ShowMenu()//MENU
    {
        DisableTutorial();
        ResetGame();

        // Restores the -40 pitch that touch mode also uses.
        mainCamera.transform.eulerAngles = new Vector3(-40, 0, 0);

        mainCamera.SetActive(false);
        shopCamera.SetActive(false);
        homeCamera.SetActive(true);

        shopLight.SetActive(false);
        shopCanvas.SetActive(false);
        inGameCanvas.SetActive(false);
        achievementCanvas.SetActive(false);
        gameOverCanvas.SetActive(false);

        foreach(GameObject uiWidget in gameOverButtons)
        {
            uiWidget.SetActive(false);
        }

        scoreCounter.SetActive(false);
        menuCanvas.SetActive(true);

        floodTide.MenuFloodPos();
    }

    /// <summary>
    /// Resets each gameplay system. StartGame and ShowMenu both call it, so a new run and the menu
    /// each start from fresh state.
    /// </summary>
    private void ResetGame()
    {
        deathPostcard.ResetPostcard();
        crabBehaviour.ResetPlayer();
        floodTide.ResetFlood();
        scoreKeeper.Reset();
        seagullSpawner.Reset();
        spawnLists.Reset();
        sandController.Reset();
        CurrencyKeeper.Reset();
        progression.Reset();
        ink.Reset();
    }

    private void DisableMenuCanvases()
    {
        shopCamera.gameObject.SetActive(false);
        shopCanvas.SetActive(false);
        achievementCanvas.SetActive(false);
        gameOverCanvas.SetActive(false);

        foreach (GameObject uiWidget in gameOverButtons)
        {
            uiWidget.SetActive(false);
        }

        menuCanvas.SetActive(false);
    }

    IEnumerator ContinueGameAfterFirstTouch()
    {
        bool done = false;

        while(!done)
        {
            // Only touches count; yield return null still resumes every frame while timeScale is
            // 0, so polling works during the freeze.
            if(Input.touchCount > 0)
            {
                done = true;
            }
            yield return null;
        }

        Time.timeScale = 1;
        gameIsStarted = true;
    }
}
