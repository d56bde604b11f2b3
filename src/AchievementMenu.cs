/*
 * Fills each achievement text with its name and locked or unlocked state, reading
 * AchievementManager's arrays at the same index.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementMenu : MonoBehaviour
{
    // One text for each achievement, in AchievementEvent order.
    public Text[] achievementTexts;

    public void UpdateAchievemnets()
    {
        for (int i = 0; i < achievementTexts.Length; i++)
        {
            // AchievementManager.names and unlocked need at least as many entries as
            // achievementTexts has.
            achievementTexts[i].text = AchievementManager.names[i] + (AchievementManager.unlocked[i] ? ": unlocked" : ": locked");
        }
    }
}
