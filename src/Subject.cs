/*
 * Sends achievement events to every delegate added; Notify does nothing when none has been added.
 */
using System;

public class Subject
{
    private Action<AchievementEvent, int> observers;

    public void AddObserver(Action<AchievementEvent, int> observer)
    {
        // The delegates are combined, so adding the same one twice makes it run twice per event.
        observers += observer;
    }

    public void Notify(AchievementEvent achievementEvent, int value)
    {
        if (observers != null)
            observers(achievementEvent, value);
    }
}
