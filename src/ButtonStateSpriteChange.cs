/*
 * When the Button on this object is clicked, the sprite of the first Image on the object or its
 * children becomes pressed. The change is never reverted here.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonStateSpriteChange : MonoBehaviour
{
    [SerializeField]
    public Sprite pressed;

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(ChangeToPressed);
    }

    public void ChangeToPressed()
    {
        GetComponentInChildren<Image>().sprite = pressed;
    }
}
