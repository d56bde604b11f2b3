using UnityEngine;

public class Tutorial : MonoBehaviour
{
    public void StartTutorial()
    {
        PlayerPrefsManager.SetTutorialIsActive(true);
    }

    // GameController switches the tutorial off when it has ended or been left.
    void OnDisable()
    {
        PlayerPrefsManager.SetTutorialIsActive(false);
    }
}
