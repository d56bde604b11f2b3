/*
 * When started in build index 0, loads the game scene in the background and holds activation until
 * an Animator has played once. QuitRequest just quits.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    void Start()//LEVEL MANAGER
    {
        if(SceneManager.GetActiveScene().buildIndex == 0)
        {
            StartCoroutine(LoadLevelAsync("01_GameScene"));
        }
    }

    public void QuitRequest()
    {
        Application.Quit();
    }

    IEnumerator LoadLevelAsync(string sceneName)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);


        // Always true when called from Start, which already checked build index 0.
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            async.allowSceneActivation = false;
        }

        // With activation held, isDone stays false, so the wait ends when the first Animator
        // FindObjectOfType returns, looked up again each frame, reaches normalizedTime 1.0.
        while (!async.isDone && async.allowSceneActivation == false &&
            FindObjectOfType<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
        {
            yield return null;
        }

        async.allowSceneActivation = true;
    }
}
