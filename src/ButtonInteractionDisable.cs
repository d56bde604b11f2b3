/*
 * Makes every Selectable in Selectable.allSelectables non-interactable. Nothing here turns them
 * back on.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonInteractionDisable : MonoBehaviour
{
    public void DisableSelectable()
    {
        foreach(Selectable selectable in Selectable.allSelectables)
        {
            selectable.interactable = false;
        }
    }
}
