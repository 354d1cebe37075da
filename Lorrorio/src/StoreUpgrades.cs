/*
 * Plain enums naming the inventory categories, the item kinds (stones, gems and robes), the
 * special balls and the upgradable game stats. ItemType, SpecialBalls and StatType each start with
 * none as their zero value.
 */
using UnityEngine;

public enum InventoryType {
    VisualItems,
    Boosters
}
public enum ItemType { 
    none,
    CoolStone,
    LapStone,
    MultStone,
    RewStone,
    SlowStone,
    TimeStone,
    LauncherGem,
    LimiterGem,
    MultiplierGem,

    RedRobe,
    BlueRobe,
    YellowRobe,
    GreenRobe,
    OrangeRobe,
    PurpleRobe,
}

public enum SpecialBalls
{
    none,
    BonusMultBall,
}

public enum StatType
{
    none,
    LauncherRewindSpeed,
    LauncherRewindAngle,
    LauncherSpeed,
    StartingLaps,
    GameDurationTimer,
    MultiplerTime,
    MaxMultipler,
    BoosterCooldown,
    EndGameExtraTime
}
