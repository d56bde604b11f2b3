/*
 * Picks a random entry from lightModes on Start and on Reset. It applies the entry's intensity and
 * rotation to the Light on this object and its skyBox colour as the scene's ambient light.
 */
using UnityEngine;

public class LightingModes : MonoBehaviour
{
    [System.Serializable]
    public struct TimeOfDay
    {
        public string id;
        public Vector3 orientation;
        [Range(0f, 1f)]
        public float intensity;
        public Color skyBox;
    }

    public TimeOfDay[] lightModes;

    void Start()
    {
        SetTimeOfDay();
    }

    private void SetTimeOfDay()
    {
        // The upper bound is exclusive, so any of the modes may be picked.
        int timeIndex = Random.Range(0, lightModes.Length);

        // Needs at least one entry: with an empty array the index is 0 and the lookup throws.
        GetComponent<Light>().intensity = lightModes[timeIndex].intensity;
        transform.localEulerAngles = lightModes[timeIndex].orientation;
        RenderSettings.ambientLight = lightModes[timeIndex].skyBox;
    }

    public void Reset()
    {
        // While the object or component is inactive, Reset does nothing and the previous mode
        // stays.
        if (isActiveAndEnabled)
        {
            SetTimeOfDay();
        }
    }
}
