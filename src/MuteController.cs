/*
 * Keeps one instance across scene loads and reapplies the stored mute preference to
 * AudioListener.volume on startup and after every scene load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MuteController : MonoBehaviour
{
    public static MuteController instance = null;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // Destroy is deferred to the end of the frame, so the rest of Awake, including the
            // volume setting, still runs for a duplicate.
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);

        if(PlayerPrefsManager.MuteSound())
        {
            AudioListener.volume = 0.0f;
        }
        else
        {
            AudioListener.volume = 1.0f;
        }
    }

    void OnEnable()
    {
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        // Reapplied on every load so a volume changed earlier, such as one zeroed by the exit
        // dialog, matches the preference again.
        if (PlayerPrefsManager.MuteSound())
        {
            AudioListener.volume = 0.0f;
        }
        else
        {
            AudioListener.volume = 1.0f;
        }
    }
}
