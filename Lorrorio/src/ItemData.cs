/*
 * A ScriptableObject asset describing one item: display data, per-level stats and prices, and a
 * runtime Status that is not serialized and is assigned from the profile. The level methods read
 * Levels at Status.lvl or the next index and return fallbacks when out of range.
 */
using System;
using Lorrorio.Core;
using UnityEngine;

[CreateAssetMenu(fileName = "Item_", menuName = "GameData/Item Data", order = 1)]
public class ItemData : ScriptableObject
{
    public string NameKey;
    public string DesriptionKey;
    public Sprite Icon;
    public Color BgColor;

    [SerializeField] private ItemType ItemType;
    [SerializeField] private BoosterType BoosterType;

    public bool IsConsumable;    
    public bool IsHidden;


    [Serializable]
    public class Level
    {
        [HideInInspector]
        public string name;
        public Stat[] stats;
        public CurrencyAmount levelPrice;
        public int levelRequired;
    }

    [Serializable]
    public class Stat
    {
        [HideInInspector]
        public string name;
        public StatType type;
        public float sumValue;
    }

    public Level[] Levels = new Level[0];
    [NonSerialized] public ItemStatus Status = new ItemStatus();

    /// <summary>
    /// The id comes from whichever of the two type enums is set; an asset with both set or neither
    /// set has id 0.
    /// </summary>
    public int Id
    {
        get
        {
            if (ItemType == ItemType.None && BoosterType > BoosterType.None)
                return (int) BoosterType;

            else if (BoosterType == BoosterType.None && ItemType > ItemType.None)
                return (int) ItemType;

            return 0;
        }
    }
    public bool IsMaxLevel
    {
        // With 3 levels the maximum is lvl 2; an item with no levels is never at max.
        get { return Levels.Length > 0 && Status.lvl == Levels.Length - 1; }
    }

    /// <summary>
    /// Searches from the current level down to 0 for the type, so a stat defined only at a lower
    /// level still yields its value. Returns -1 when the level is out of range or the stat is
    /// absent.
    /// </summary>
    public float GetStatValue(StatType type)
    {
        if (Status.lvl >= Levels.Length)
            return -1;
        var playerLevel = Status.lvl;
        for (var level = playerLevel; level >= 0; level--)
        {
            for (int i = 0; i < Levels[level].stats.Length; i++)
            {
                if (Levels[level].stats[i].type == type)
                {
                    return Levels[level].stats[i].sumValue;
                }
            }
        }
        return -1;
    }

    public Stat[] GetLevelStats(int level)
    {
        return level < Levels.Length ? Levels[level].stats : new Stat[]{};
    }

    public int GetUpgradeLevelRequired()
    {
        // Returns 99999 when there is no next level.
        return (Status.lvl + 1) < Levels.Length ? Levels[Status.lvl + 1].levelRequired : 99999;
    }

    public bool CanUpgradeItem()
    {
        return ((Status.lvl + 1) < Levels.Length) &&
            (SingletonBehaviour<Profile>.Instance.Data.VisualLevel >= GetUpgradeLevelRequired());
    }

    public CurrencyAmount GetUpgradePrice()
    {
        return (Status.lvl + 1) < Levels.Length ? Levels[Status.lvl + 1].levelPrice : new CurrencyAmount();
    }

    public CurrencyAmount GetUnlockPrice()
    {
        // The unlock price is always the first level's price; the lvl check yields an empty
        // CurrencyAmount only when lvl is out of range.
        return Status.lvl < Levels.Length ? Levels[0].levelPrice : new CurrencyAmount();
    }

    public Stat GetStat(StatType type, int level)
    {
        if (level >= Levels.Length)
            return null;
        for (int i = 0; i < Levels[level].stats.Length; i++)
        {
            if (Levels[level].stats[i].type == type)
                return Levels[level].stats[i];
        }

        return null;
    }
}
