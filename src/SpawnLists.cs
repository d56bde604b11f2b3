using System.Collections.Generic;
using UnityEngine;

public class SpawnLists : MonoBehaviour
{
    // Eggs, barnacles, urchins, octopods and chests, each at its own position.
    public GameObject[] spawnList;

    private List<GameObject> spawned = new List<GameObject>();

    public void Reset()
    {
        foreach (GameObject spawn in spawned)
        {
            Destroy(spawn);
        }
        spawned.Clear();

        foreach (GameObject prefab in spawnList)
        {
            spawned.Add(Instantiate(prefab));
        }
    }
}
