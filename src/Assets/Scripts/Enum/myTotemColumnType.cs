/*
 * Fifteen columns: SUPPLY, GOLD and DIA (0 to 2), then attack/HP pairs for six colors, each attack
 * value odd.
 */
using UnityEngine;

public enum myTotemColumnType
{
    SUPPLY,
    GOLD,
    DIA,
    RED_ATTACK,
    RED_HP,
    YELLOW_ATTACK,
    YELLOW_HP,
    GREEN_ATTACK,
    GREEN_HP,
    BROWN_ATTACK,
    BROWN_HP,
    PURPLE_ATTACK,
    PURPLE_HP,
    BLUE_ATTACK,
    BLUE_HP
}
