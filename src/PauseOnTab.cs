/*
 * On both gaining and losing focus, plays ShowInGame on the settings container animator, provided
 * that animator is active and enabled.
 */
using UnityEngine;

public class PauseOnTab : MonoBehaviour {

    public Animator inGameSettingsContainerAnimator;

    public void OnApplicationFocus(bool focus)
    {
        if (inGameSettingsContainerAnimator.isActiveAndEnabled)
        {
            inGameSettingsContainerAnimator.Play("ShowInGame");
        }
    }
}
