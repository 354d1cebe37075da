/*
 * Holds additive gameplay modifiers for the launcher, starting laps, game timer and multiplier.
 * Aggregate adds values by stat type, whether given a single value, an item level's stat array or
 * a numeric id. ClearStat zeros one stat and Clear zeros them all; the private setters mean values
 * change only through these methods.
 */
using Lorrorio.Core;
using UnityEngine;

public class Stats
{
    public float LauncherRewindSpeed { get; private set; }

    public float LauncherRewindAngle { get; private set; }

    public float LauncherSpeed { get; private set; }

    public int StartingLaps { get; private set; }

    public float GameDurationTimer { get; private set; }

    public float MultiplerTime { get; private set; }

    public int MaxMultipler { get; private set; }
    
    /// <summary>
    /// Values accumulate, so two items that each give LauncherSpeed 0.5 total 1.0; unlisted types
    /// are ignored.
    /// </summary>
    public void Aggregate(StatType type, float value)
    {
        switch (type)
        {
            case StatType.LauncherRewindSpeed:
                LauncherRewindSpeed += value;
                break;
            case StatType.LauncherRewindAngle:
                LauncherRewindAngle += value;
                break;
            case StatType.LauncherSpeed:
                LauncherSpeed += value;
                break;
            case StatType.MultiplerTime:
                MultiplerTime += value;
                break;
            case StatType.GameDurationTimer:
                GameDurationTimer += value;
                break;
            case StatType.StartingLaps:
                // Each value is truncated before it is added: 1.9 adds 1, so two values of 1.9
                // give 2, not 3.
                StartingLaps += (int) value;
                break;
            case StatType.MaxMultipler:
                MaxMultipler += (int) value;
                break;
            default:
                break;
        }
    }

    public void Aggregate(ItemData.Stat[] stats)
    {
        for (int i = 0; i < stats.Length; i++)
        {
            Aggregate(stats[i].type, stats[i].sumValue);
        }
    }

    /// <summary>
    /// The id is cast straight to StatType; an id matching no case changes nothing.
    /// </summary>
    public void Aggregate(int statId, float value)
    {
        Aggregate((StatType)statId, value);
    }

    public void ClearStat(StatType type)
    {
        switch (type)
        {
            case StatType.LauncherRewindSpeed:
                LauncherRewindSpeed = 0;
                break;
            case StatType.LauncherRewindAngle:
                LauncherRewindAngle= 0;
                break;
            case StatType.LauncherSpeed:
                LauncherSpeed = 0;
                break;
            case StatType.StartingLaps:
                StartingLaps = 0;
                break;
            case StatType.GameDurationTimer:
                GameDurationTimer = 0;
                break;
            case StatType.MultiplerTime:
                MultiplerTime = 0;
                break;
            case StatType.MaxMultipler:
                MaxMultipler = 0;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Resets the same seven properties that ClearStat handles one at a time.
    /// </summary>
    public void Clear()
    {
        LauncherRewindSpeed = 0;
        LauncherRewindAngle = 0;
        LauncherSpeed = 0;
        StartingLaps = 0;
        GameDurationTimer = 0;
        MultiplerTime = 0;
        MaxMultipler = 0;
    }
}
