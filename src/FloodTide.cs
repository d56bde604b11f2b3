using UnityEngine;

/// <summary>
/// Moves the tide wave to one of three spots: its Awake position, a set menu position, or
/// distanceBehindCrab below the crab's y, with its own x and z kept.
/// </summary>
public class FloodTide : MonoBehaviour
{
    public Transform crab;
    public float distanceBehindCrab = 30f;
    public Vector3 menuPosition;

    private Vector3 startPosition;

    void Awake()
    {
        startPosition = transform.position;
    }

    public void ResetFlood()
    {
        transform.position = startPosition;
    }

    // Puts the wave back behind the crab, e.g. for a continued run.
    public void ResetDistance()
    {
        // For example, with the crab at y 100 and the default distance of 30, the wave moves to y
        // 70.
        transform.position = new Vector3(transform.position.x, crab.position.y - distanceBehindCrab, transform.position.z);
    }

    public void MenuFloodPos()
    {
        transform.position = menuPosition;
    }
}
