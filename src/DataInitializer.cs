/*
 * Startup sequence: turns off logging, caps the frame rate at 60, initializes ads, achievements
 * and stored preferences, and loads the game scene in the background. The switch to the game scene
 * waits until the splash animation has played once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DataInitializer : MonoBehaviour
{
    [SerializeField]
    public Animator splashScreenAnimator;

    void Start()//DATA INITIALIZER
    {
        Debug.unityLogger.logEnabled = false;
        // The coroutine runs up to its first yield right here, so loading begins before the other
        // initialization.
        StartCoroutine(LoadGame());

        Application.targetFrameRate = 60;

        AdButton.AdInitialize();
        AchievementManager.InitializeAchievements();

        PlayerPrefsManager.SetInitialValues();
    }

    IEnumerator LoadGame()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync("01_GameScene");

        // Activation is held only when starting from build index 0; otherwise the scene switches
        // as soon as it finishes loading.
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            async.allowSceneActivation = false;
        }

        // While activation is held, isDone stays false, so the wait ends when the splash state's
        // normalizedTime reaches 1.0, one full play.
        while (!async.isDone && async.allowSceneActivation == false && splashScreenAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
        {
            yield return null;
        }

        async.allowSceneActivation = true;
    }
}
