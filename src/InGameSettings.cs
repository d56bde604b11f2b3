/*
 * Settings panel that switches between gyro and touch steering and mutes sound, storing both
 * through PlayerPrefsManager. It keeps the icons of every panel listed in inGameSettings in step.
 * It also pauses play by hiding game buttons and disabling rotation reset, and alternates itself
 * with a confirmation prompt. Return ends the run through an urchin death. ExitGame calls
 * PauseController and UnPauseController and reads paused to decide whether time resumes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InGameSettings : MonoBehaviour
{
    public Animator animator;
    public Button useGyroButton;
    public Button muteButton;

    public Sprite muteIcon;
    public Sprite unmuteIcon;
    public Sprite gyroOnIcon;
    public Sprite gyroOffIcon;

    public Button showIcon;
    public Button hideIcon;

    public Button[] gameUI;
    public GameObject settingsContainer;
    public GameObject prompt;
    public Canvas tutorialCanvas;

    /*Tutorial*/
    public Tutorial tutorial;
    public GameObject gyroButton;
    public GameObject gesturesButton;


    //controller stuff
    public CrabBehaviour crabBehaviour;
    public ResetRotation resetRotation;
    public FloodTide floodTide;
    public Camera mainCamera;
    public FollowRotation followRotation;

    public bool paused = false;
    /// <summary>
    /// Icon updates go only through this array, so this panel's own icons change only if it lists
    /// itself.
    /// </summary>
    public InGameSettings[] inGameSettings;

    /// <summary>
    /// Recorded so Return can move the panel back.
    /// </summary>
    private Vector3 startPosition;

    void Start()
    {
        startPosition = transform.position;
        Input.gyro.enabled = true;
        // If enabled still reads false after the request above, the else branch stores gyro off
        // and disables this panel's gyro button.
        if (Input.gyro.enabled && PlayerPrefsManager.UseGyro())
        {
            for (int i = 0; i < inGameSettings.Length; i++)
            {
                inGameSettings[i].useGyroButton.GetComponentInChildren<Image>().sprite = gyroOnIcon;
            }

        } else
        {
            for (int i = 0; i < inGameSettings.Length; i++)
            {
                inGameSettings[i].useGyroButton.GetComponentInChildren<Image>().sprite = gyroOffIcon;
            }

            // Whenever gyro is not used at start, the stored preference is forced off so it
            // matches the touch icons.
            PlayerPrefsManager.SetUseGyro(false);

            if (!Input.gyro.enabled)
            {
                useGyroButton.interactable = false;
            }
        }

        if (PlayerPrefsManager.MuteSound())
        {
            for (int i = 0; i < inGameSettings.Length; i++)
            {
                inGameSettings[i].muteButton.GetComponentInChildren<Image>().sprite = muteIcon;
            }
        }
        else
        {
            for (int i = 0; i < inGameSettings.Length; i++)
            {
                inGameSettings[i].muteButton.GetComponentInChildren<Image>().sprite = unmuteIcon;
            }
        }
    }

    public void ShowMoreToggle()
    {
        // An active hideIcon means the panel is open. Opening shows the first child of each button
        // and refreshes the sign-in text; closing saves PlayerPrefs.
        if (!hideIcon.gameObject.activeSelf)
        {
            showIcon.gameObject.SetActive(false);
            hideIcon.gameObject.SetActive(true);
            foreach (Button uiWidget in gameUI)
            {
                // Each button in gameUI needs at least one child, or GetChild throws.
                uiWidget.transform.GetChild(0).gameObject.SetActive(true);
                if(uiWidget.GetComponentInChildren<CloudOnce.QuickStart.GoogleSignOutButton>() != null)
                {
                    uiWidget.GetComponentInChildren<CloudOnce.QuickStart.GoogleSignOutButton>().UpdateButtonText(CloudOnce.Cloud.IsSignedIn);
                }
            }
        }
        else
        {
            showIcon.gameObject.SetActive(true);
            hideIcon.gameObject.SetActive(false);
            foreach (Button uiWidget in gameUI)
            {
                uiWidget.transform.GetChild(0).gameObject.SetActive(false);
            }
            PlayerPrefs.Save();
        }
    }

    private void Pause()
    {
        // If the exit dialog froze time, its No runs first, because No may set timeScale to 1; the
        // pause below then sets 0 again.
        if (Time.timeScale == 0 && FindObjectOfType<ExitGame>() != null)
        {
            FindObjectOfType<ExitGame>().No();
        }

        Time.timeScale = 0;
        paused = true;
        showIcon.gameObject.SetActive(false);
        hideIcon.gameObject.SetActive(true);

        PauseController();
    }

    /// <summary>
    /// Leaves time alone, so ExitGame can hide the controls while managing time itself.
    /// </summary>
    public void PauseController()
    {
        if (resetRotation != null)
        {
            resetRotation.SetResetRotationEnabled(false);
        }

        foreach (Button ui in gameUI)
        {
            ui.gameObject.SetActive(false);
        }

        // The tutorial canvas is hidden only during the tutorial, and UnPauseController shows it
        // again under the same condition.
        if (tutorialCanvas != null && PlayerPrefsManager.TutorialIsActive())
        {
            tutorialCanvas.gameObject.SetActive(false);
        }
    }

    public void UnPauseController()
    {
        if (resetRotation != null)
        {
            resetRotation.SetResetRotationEnabled(true);
        }

        foreach (Button ui in gameUI)
        {
            ui.gameObject.SetActive(true);
        }

        if(tutorialCanvas != null && PlayerPrefsManager.TutorialIsActive())
        {
            tutorialCanvas.gameObject.SetActive(true);
        }
    }

    private void Unpause()
    {
        Time.timeScale = 1;
        paused = false;
        showIcon.gameObject.SetActive(true);
        hideIcon.gameObject.SetActive(false);

        UnPauseController();
    }

    /// <summary>
    /// Puts the panel back and closes the prompt, then ends the run by reporting an urchin death to
    /// the crab. The flood returns to its menu position.
    /// </summary>
    public void Return()//RETURN
    {
        ShowMoreToggle();
        transform.position = startPosition;
        prompt.SetActive(false);
        // Prompt hides this panel while the prompt shows, so it is reactivated here.
        gameObject.SetActive(true);

        crabBehaviour.Death(CauseOfDeath.Urchin);
        floodTide.MenuFloodPos();
    }

    public void Prompt()
    {
        // The prompt and the panel alternate: after each call exactly one of the two is active.
        if(!prompt.activeSelf)
        {
            prompt.SetActive(true);
            gameObject.SetActive(false);
        }
        else
        {
            prompt.SetActive(false);
            gameObject.SetActive(true);
        }
    }

    public void SetUseGyro()
    {
        // Flips the stored value, then rereads it, so icons and mode follow the new setting.
        PlayerPrefsManager.SetUseGyro(!PlayerPrefsManager.UseGyro());

        if (PlayerPrefsManager.UseGyro())
        {
            for (int i = 0; i < inGameSettings.Length; i++)
            {
                inGameSettings[i].useGyroButton.GetComponentInChildren<Image>().sprite = gyroOnIcon;
            }

        }
        else
        {
            for (int i = 0; i < inGameSettings.Length; i++)
            {
                inGameSettings[i].useGyroButton.GetComponentInChildren<Image>().sprite = gyroOffIcon;
            }
        }

        // Gyro mode needs both an enabled gyro and the preference. An interval of 0.05 s means 20
        // samples per second.
        if (Input.gyro.enabled && PlayerPrefsManager.UseGyro())
        {
            Input.gyro.updateInterval = 0.05f;
            if(followRotation != null)
            {
                followRotation.enabled = true;
            }

            if (SceneManager.GetActiveScene().name == "01_GameScene")
            {
                resetRotation.Reset();
            }

            Rotation.rotationType = RotationType.Gyro;
        }
        else
        {
            // Leaving gyro mode puts the camera back at the -40 pitch, only in the game scene with
            // the main camera active.
            if (SceneManager.GetActiveScene().name == "01_GameScene" && mainCamera.isActiveAndEnabled)
            {
                Camera.main.transform.localEulerAngles = new Vector3(-40, 0, 0);
            }

            if (followRotation != null)
            {
                followRotation.enabled = false;
            }

            Rotation.rotationType = RotationType.Touch;
        }
    }

    public void SetMuteSound()
    {
        // Applied to the listener at once as well as stored; MuteController and ExitGame read the
        // stored value later.
        PlayerPrefsManager.SetMuteSound(!PlayerPrefsManager.MuteSound());

        if (PlayerPrefsManager.MuteSound())
        {
            AudioListener.volume = 0.0f;
            for (int i = 0; i < inGameSettings.Length; i++)
            {
                inGameSettings[i].muteButton.GetComponentInChildren<Image>().sprite = muteIcon;
            }
        }
        else
        {
            AudioListener.volume = 1.0f;
            for (int i = 0; i < inGameSettings.Length; i++)
            {
                inGameSettings[i].muteButton.GetComponentInChildren<Image>().sprite = unmuteIcon;
            }
        }
    }

    public void SkipTutorial()
    {
        gyroButton.gameObject.SetActive(false);
        gesturesButton.gameObject.SetActive(false);
        // Looked up by name at call time, so an active object named SettingsContainer with an
        // Animator must exist.
        GameObject.Find("SettingsContainer").GetComponent<Animator>().Play("HideInGame");
    }
}
