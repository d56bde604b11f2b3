/*
 * Counts eggs for the score display and, as each multiple of treshold is reached, records a zone
 * threshold ahead of the player's current tile.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreKeeper : MonoBehaviour {
    public int eggs;

    public Text myText;
    public Movement position;
    public int[] zoneTresholdPosition;
    public int treshold = 50;

    void Start() {
        Reset();
    }

    void Update() {
        SetZoneTresholds();
    }

    private void SetZoneTresholds() {
        for(int i=1; i<zoneTresholdPosition.Length; i++) {
            if(eggs >= treshold*i && zoneTresholdPosition[i] == 0) {
                // With treshold 50, reaching 100 eggs sets slots 1 and 2, each to tile y plus 60;
                // a slot that would not pass the previous one gets the previous value plus 30
                // instead. Slot 0 stays 0, and a set slot is kept until Reset.
                zoneTresholdPosition[i] = (int)position.currentTile.y + 60;
                if (i>0 && zoneTresholdPosition[i] <= zoneTresholdPosition[i - 1])
                    zoneTresholdPosition[i] = zoneTresholdPosition[i - 1] + 30;
            }
        }
    }
    
    public void AddScore(int points) {
        eggs += points;
        myText.text = eggs.ToString();
    }

    public void Reset() {
        eggs = 0;
        myText.text = eggs.ToString();
        for(int i=0; i<zoneTresholdPosition.Length; i++) {
            zoneTresholdPosition[i] = 0;
        }
    }
}
