/*
 * Holds the designer-set data for one booster kind as a ScriptableObject asset: text keys, icon,
 * timing, the stat it changes, cast limits and bundle details. The bundle price is read from the
 * game settings each time it is asked for. Status is marked NonSerialized, so it is not saved with
 * the asset and is filled at runtime from the player's inventory.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DRAVETIA.Core.Extensions;
using DRAVETIA.Core;
using DRAVETIA;

[CreateAssetMenu(fileName = "Booster_", menuName = "GameData/Booster Data", order = 1)]
public class BoosterData : ScriptableObject
{
    public string NameKey;
    public string DesriptionKey;
    public Sprite Icon;
    public Color BgColor;
    public BoosterType Type;
    public float Duration;
    public float Cooldown;
    public Stat TempStat;
    public int MaxGameCasts;
    public bool AllowMultiCast;
    public int BundleAmount;
    public int BundlePrice()
    {
        // Uses 30 when the game settings have no entry under ConfigKeyValue, and the cast narrows
        // the stored long to int.
        return (int)CytaTo.Instance.Settings.Game.GetValueOrDefault(ConfigKeyValue, 30L);
    }
    public int UnlockAtLevel;
    public int InitialAmount;
    public string ConfigKeyValue;
    public string TutorialPrefKey;

    public int Id
    {
        get
        {
            // The enum's numeric value is the inventory id, so two assets with the same Type point
            // at one inventory entry.
            return (int)Type;
        }
    }

    [NonSerialized] public ItemStatus Status = new ItemStatus();

    [Serializable]
    public class Stat
    {
        [HideInInspector] public string name;
        public StatType type;
        public float sumValue;
    }
}
