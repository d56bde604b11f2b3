using System.Collections;
using UnityEngine;

/// <summary>
/// Unlike scaled waits, this keeps counting while Time.timeScale is 0.
/// </summary>
public static class CoroutineUtil
{
    /// <summary>
    /// Start a coroutine using this WaitForRealSeconds like:
    /// StartCoroutine(WaitForRealSeconds(time));
    /// </summary>
    public static IEnumerator WaitForRealSeconds(float time)
    {
        float start = Time.realtimeSinceStartup;

        // With time 0 or less the loop never runs and the coroutine ends at once.
        while (Time.realtimeSinceStartup < start + time)
        {
            yield return null;
        }
    }
}
