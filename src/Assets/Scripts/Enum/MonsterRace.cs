/*
 * Seven monster races with implicit values, HUMAN being 0 and BOSS 6.
 */
using UnityEngine;

public enum MonsterRace
{
    HUMAN,   
    ANIMAL,
    ELF,
    FOREST,
    DARK,
    MACHINE,
    BOSS
}
