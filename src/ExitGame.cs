/*
 * Handles Escape by opening an exit confirmation. It hides and remembers active Prompt-tagged
 * objects, hides the in-game settings, pauses the controller in the game scene, then stops time
 * and silences audio. No reverses each of these, and Confirm saves cloud storage and quits.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ExitGame : MonoBehaviour {

    public Canvas exit;
    private InGameSettings inGameSettings;

    /// <summary>
    /// Prompts hidden by Escape, held until No reactivates them and clears the list.
    /// </summary>
    List<GameObject> activePrompts;

    void Start()
    {
        activePrompts = new List<GameObject>();
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Only active objects are returned, so a prompt already hidden by an earlier press is
            // not added a second time.
            GameObject[] prompts = GameObject.FindGameObjectsWithTag("Prompt");

            foreach (GameObject prompt in prompts)
            {
                if (prompt.activeSelf)
                {
                    prompt.SetActive(false);
                    activePrompts.Add(prompt);
                }
            }

            exit.gameObject.SetActive(true);

            // Settings hidden by an earlier press are kept until No shows them again.
            if (inGameSettings == null || inGameSettings.gameObject.activeSelf)
            {
                inGameSettings = FindObjectOfType<InGameSettings>();
            }

            if (inGameSettings != null)
            {
                inGameSettings.gameObject.SetActive(false);

                if (SceneManager.GetActiveScene().name == "01_GameScene")
                {
                    inGameSettings.PauseController();
                }
            }

            // Frozen after everything is hidden; No decides whether to restore it.
            Time.timeScale = 0;

            AudioListener.volume = 0.0f;

        }
    }

    public void Confirm()
    {
        // Saved before quitting so cloud data is written first.
        CloudOnce.Cloud.Storage.Save();

        Application.Quit();
    }

    public void No()
    {
        if (activePrompts != null)
        {
            foreach(GameObject activePrompt in activePrompts)
            {
                activePrompt.SetActive(true);
            }
            activePrompts.Clear();
        }

        // In the game scene time resumes only when the settings panel is not itself paused. A
        // pause that was open before Escape therefore stays paused.
        if (inGameSettings != null && SceneManager.GetActiveScene().name == "01_GameScene")
        {
            inGameSettings.gameObject.SetActive(true);

            inGameSettings.UnPauseController();

            if(!inGameSettings.paused)
            {
                Time.timeScale = 1;
            }
        }
        else if (SceneManager.GetActiveScene().name != "01_GameScene")
        {
            // Outside the game scene time always resumes, with or without a settings panel.
            if (inGameSettings != null)
            {
                inGameSettings.gameObject.SetActive(true);
            }

            Time.timeScale = 1;
        }


        exit.gameObject.SetActive(false);

        // Volume returns only if the stored preference is unmuted; otherwise it stays at 0.
        if(!PlayerPrefsManager.MuteSound())
        {
            AudioListener.volume = 1.0f;
        }
    }
}
