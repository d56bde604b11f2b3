/*
 * Copies the player's world position onto this object every frame.
 */
using UnityEngine;

public class Follow : MonoBehaviour
{

    public GameObject player;

    void Update()
    {
        transform.position = player.transform.position;
    }
}
