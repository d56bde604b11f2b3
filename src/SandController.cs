using System.Collections.Generic;
using UnityEngine;

public class SandController : MonoBehaviour
{
    public GameObject sandTile;
    public int tileCount = 20;
    public float tileLength = 10f;

    private List<GameObject> tiles = new List<GameObject>();

    // Lays the tiles in a column from the crab's start, where this object stands.
    public void Reset()
    {
        foreach (GameObject tile in tiles)
        {
            Destroy(tile);
        }
        tiles.Clear();

        for (int i = 0; i < tileCount; i++)
        {
            GameObject tile = Instantiate(sandTile);
            tile.transform.position = transform.position + Vector3.up * (i * tileLength);
            tiles.Add(tile);
        }
    }
}
