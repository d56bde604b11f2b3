using System.Collections;
using UnityEngine;

public class FlyoverIndicator : MonoBehaviour
{
    public static int seagullsSpawned = 0;

    public GameObject seagull;
    public float warningTime = 2f;

    void OnEnable()
    {
        seagullsSpawned++;
        StartCoroutine(LandSeagull());
    }

    IEnumerator LandSeagull()
    {
        // Hiding the indicator before the warning ends stops this, so no seagull lands.
        yield return new WaitForSeconds(warningTime);

        Instantiate(seagull).transform.position = transform.position;
        gameObject.SetActive(false);
    }
}
