/*
 * Adds an ink splat under this object only when goggles are off, and lists each one so Reset can
 * destroy them all.
 */
using System.Collections.Generic;
using UnityEngine;

public class InkSpawner : MonoBehaviour
{
    public GameObject inkSplat;

    private List<GameObject> splats = new List<GameObject>();

    public void SpawnInk(bool gogglesOn)
    {
        if (!gogglesOn)
            splats.Add(Instantiate(inkSplat, transform));
    }

    public void Reset()
    {
        foreach (GameObject splat in splats)
        {
            Destroy(splat);
        }
        // The list is cleared after the loop, so the next run starts with no splats tracked.
        splats.Clear();
    }
}
