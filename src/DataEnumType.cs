/*
 * Enumerations shared across the game for materials, block levels, coin kinds, gacha boxes, gacha
 * columns and bonus kinds; none sets explicit values, so each member's number is its position
 * counted from zero.
 */
using UnityEngine;

public enum MaterialTypes
{
    STONE,
    BRONZE,
    IRON,
    GOLD,
    EMERALD,
    TOPAZ,
    RUBY,
    DIAMOND,
    SNOW,


    /// <summary>
    /// Box kinds come after the nine ore and snow entries, so BOX_WOOD is 9 as an integer.
    /// </summary>
    BOX_WOOD,
    BOX_IRON,
    BOX_SILVER,
    BOX_GOLD,
}

public enum BigBlockTypes
{
    LEVEL_1,
    LEVEL_2,
    LEVEL_3,
    LEVEL_4,
    LEVEL_5,
    LEVEL_6,
    LEVEL_7,
    LEVEL_8,
    LEVEL_9,
    LEVEL_10,
    LEVEL_11,
    LEVEL_12,
    LEVEL_13,
    LEVEL_14,
    LEVEL_15,
}

public enum CoinType
{
    NORMAL,
    REWARD,
    EXP,
}

public enum GachaBoxType
{
    WOOD,
    IRON,
    SILVER,
    GOLD,
}

public enum GachaColumnType
{
    GOLD, JEWEL, PET
}

public enum BonusTypes
{
    GOLD,
    MAT,
    EXP,
}
