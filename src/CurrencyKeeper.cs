/*
 * Counts the barnacles gathered this run in a static total that Reset sets back to zero.
 */
using UnityEngine;

public class CurrencyKeeper : MonoBehaviour
{
    public static int barnaclesCollectedInRun = 0;

    public void Currency(int barnacles)
    {
        barnaclesCollectedInRun += barnacles;
    }

    public static void Reset()
    {
        barnaclesCollectedInRun = 0;
    }
}
