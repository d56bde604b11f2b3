using UnityEngine;

public class DeathPostcard : MonoBehaviour
{
    // One postcard for each CauseOfDeath, in its order.
    public GameObject[] postcards;

    public void PostcardFlyIn(CauseOfDeath causeOfDeath)
    {
        postcards[(int)causeOfDeath].SetActive(true);
    }

    public void ResetPostcard()
    {
        foreach (GameObject postcard in postcards)
        {
            postcard.SetActive(false);
        }
    }
}
