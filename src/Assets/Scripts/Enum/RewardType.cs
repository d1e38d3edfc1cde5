/*
 * Three reward kinds with implicit values: GOLD 0, DIA 1, POTION 2.
 */
using UnityEngine;

public enum RewardType
{
    GOLD,
    DIA,
    POTION
}
