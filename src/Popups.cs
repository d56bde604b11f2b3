/*
 * Shows or hides every popup in the array at once.
 */
using UnityEngine;

public class Popups : MonoBehaviour
{
    public GameObject[] popups;

    /// <summary>
    /// Activate and Deactivate differ only in the flag they pass.
    /// </summary>
    public void Activate()
    {
        foreach (GameObject popup in popups)
        {
            popup.SetActive(true);
        }
    }

    public void Deactivate()
    {
        foreach (GameObject popup in popups)
        {
            popup.SetActive(false);
        }
    }
}
