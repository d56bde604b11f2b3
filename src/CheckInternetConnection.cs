/*
 * Tests reachability by requesting a fixed URL and stores the result in the static connected flag,
 * which other code reads without a reference. A check starts on Awake and again after every scene
 * load.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CheckInternetConnection : MonoBehaviour
{
    /// <summary>
    /// Stays false until a check succeeds, and is set back to false whenever a check fails or times
    /// out.
    /// </summary>
    public static bool connected = false;
    private void Awake()
    {
        StartCoroutine(CheckConnection("https://www.google.com/"));
    }

    IEnumerator CheckConnection(string url)
    {
        // Get website to ping
        WWW www = new WWW(url);

        float elapsedTime = 0.0f;

        // Wait for request to complete
        while (!www.isDone)
        {
            elapsedTime += Time.deltaTime;

            // Gives up only when 10 seconds pass while the request is at most half done; a request
            // past 50% waits without limit. Time.deltaTime is scaled time, so while timeScale is 0
            // this timer does not advance.
            if(elapsedTime >= 10f && www.progress <= 0.5f)
            {
                break;
            }

            yield return null;
        }

        // Check if the website is reachable
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Debug.Log("Connected");
            connected = true;
        }
        else
        {
            Debug.LogError("Not Connected");
            connected = false;
        }

        www.Dispose();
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
        StartCoroutine(CheckConnection("https://www.google.com/"));
    }
}
