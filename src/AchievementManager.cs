/*
 * Keeps one unlock flag per achievement in static arrays indexed by AchievementEvent. A notified
 * value at or above its goal unlocks the flag, and InitializeAchievements and SaveAchievements
 * copy the flags from and to PlayerPrefs.
 */
using System;
using UnityEngine;

public class AchievementManager : MonoBehaviour
{
    // One achievement for each AchievementEvent, in its order.
    public static string[] names = { "Impaled", "Inked", "Egg Hunter", "Barnacle Hoarder", "Seagull Dodger" };
    /// <summary>
    /// For example, Egg Hunter needs 50: a value of 49 leaves it locked and 50 unlocks it. Inked's
    /// goal of 0 unlocks on any value of 0 or more.
    /// </summary>
    public static int[] goals = { 1, 0, 50, 20, 10 };
    public static bool[] unlocked = new bool[names.Length];

    /// <summary>
    /// This is a delegate in the form that Subject.AddObserver takes.
    /// </summary>
    public Action<AchievementEvent, int> achievementObserver = OnNotify;

    // A value at or above the goal unlocks the achievement.
    static void OnNotify(AchievementEvent achievementEvent, int value)
    {
        if (value >= goals[(int)achievementEvent])
            unlocked[(int)achievementEvent] = true;
    }

    public static void InitializeAchievements()
    {
        for (int i = 0; i < unlocked.Length; i++)
        {
            // A missing key reads as 0, so the achievement loads as locked. Each key is
            // "achievement_" plus the enum member's name.
            unlocked[i] = PlayerPrefs.GetInt("achievement_" + (AchievementEvent)i) == 1;
        }
    }

    public static void SaveAchievements()
    {
        for (int i = 0; i < unlocked.Length; i++)
        {
            // Unlocked is stored as 1 and locked as 0, the form that InitializeAchievements reads
            // back.
            PlayerPrefs.SetInt("achievement_" + (AchievementEvent)i, unlocked[i] ? 1 : 0);
        }
    }
}
