/*
 * Picks gyro or touch steering once, at Awake, into a static. Gyro needs both the device gyro
 * enabled and the stored setting on.
 */
using UnityEngine;

public class Rotation : MonoBehaviour
{
    public static RotationType rotationType;

    void Awake()
    {
        // The same choice that InGameSettings.SetUseGyro makes.
        if (Input.gyro.enabled && PlayerPrefsManager.UseGyro())
        {
            rotationType = RotationType.Gyro;
        }
        else
        {
            rotationType = RotationType.Touch;
        }
    }
}
