/*
 * Locks landscape auto-rotation to whichever landscape side the device is on once the game scene
 * loads, and allows both sides again in every other scene. The sceneLoaded handler sets the two
 * flags. Update then polls each frame until a lock takes hold.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AutoRotationLocker : MonoBehaviour
{
    private bool gameSceneLoaded;
    private bool locked;

    void Update()
    {
        // The device can report flat, portrait or unknown right after loading. Locking waits for a
        // LandscapeLeft or LandscapeRight reading, and until then it is retried every frame.
        if (gameSceneLoaded && !locked)
        {
            LockScreenRotation();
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
        if (scene.name == "01_GameScene")
        {
            gameSceneLoaded = true;
            // Cleared on every load of the game scene, so reloading it locks again from the
            // current orientation.
            locked = false;
        }
        else
        {
            gameSceneLoaded = false;
            // Undoes an earlier lock: both landscape sides are allowed outside the game scene.
            Screen.autorotateToLandscapeRight = true;
            Screen.autorotateToLandscapeLeft = true;
        }
    }

    void LockScreenRotation()
    {
        if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
        {
            Debug.Log("Locking rotation to left");
            Screen.autorotateToLandscapeRight = false;
            locked = true;
        }
        else if(Input.deviceOrientation == DeviceOrientation.LandscapeRight)
        {
            Debug.Log("Locking rotation to right");
            Screen.autorotateToLandscapeLeft = false;
            locked = true;
        }
    }
}
