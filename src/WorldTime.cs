using System;
using UnityEngine;

/// <summary>
/// The game's clock: each day has a day part and then a night part; when a day ends the counter
/// goes up and DayChanged is raised with the new day.
/// </summary>
public class WorldTime : MonoBehaviour
{
    public float dayDuration = 60f;
    public float nightDuration = 30f;

    public event EventHandler<int> DayChanged;

    private int currentDay = 1;
    private float timeOfDay;

    void Update()
    {
        timeOfDay += Time.deltaTime;

        if (timeOfDay >= dayDuration + nightDuration)
        {
            timeOfDay -= dayDuration + nightDuration;
            currentDay++;
            DayChanged?.Invoke(this, currentDay);
        }
    }

    public bool IsNightTime()
    {
        return timeOfDay >= dayDuration;
    }

    public int GetCurrentDay()
    {
        return currentDay;
    }
}
