using UnityEngine;

public class Progression : MonoBehaviour
{
    public ScoreKeeper scoreKeeper;
    public Movement movement;
    public int zone = 0;

    void Update()
    {
        if (!GameController.gameIsStarted)
            return;

        // The highest zone whose recorded threshold the crab has reached; 0 is never recorded.
        int[] thresholds = scoreKeeper.zoneTresholdPosition;
        for (int i = 1; i < thresholds.Length; i++)
        {
            if (thresholds[i] != 0 && movement.currentTile.y >= thresholds[i])
                zone = i;
        }
    }

    public void Reset()
    {
        zone = 0;
    }
}
