/*
 * While a game runs, shows the flyover indicator over the crab once per interval. Reset hides it
 * and destroys every object tagged Seagull.
 */
using UnityEngine;

public class SeagullSpawner : MonoBehaviour
{
    public FlyoverIndicator indicator;
    public Transform crab;
    public float spawnInterval = 10f;

    private float timer = 0f;

    void Update()
    {
        if (!GameController.gameIsStarted)
            return;

        // With the 10 s default and 0.02 s frames, the indicator shows every 500 frames. The timer
        // pauses while no game is started.
        timer += Time.deltaTime;
        if (timer >= spawnInterval)
        {
            // The indicator warns over the crab, then drops the seagull where it stands.
            timer = 0f;
            indicator.transform.position = crab.position;
            indicator.gameObject.SetActive(true);
        }
    }

    public void ResetIndicators()
    {
        indicator.gameObject.SetActive(false);
        // The timer restarts here, so a full interval passes before the next warning.
        timer = 0f;
    }

    public void Reset()
    {
        ResetIndicators();
        foreach (GameObject seagull in GameObject.FindGameObjectsWithTag("Seagull"))
        {
            Destroy(seagull);
        }
    }
}
