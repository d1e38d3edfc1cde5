/*
 * Four stage kinds, numbered 0 to 3 from Normal to BigBoss.
 */
using UnityEngine;

public enum StageTypes
{
    Normal,
    MiddleBoss,
    Boss,
    BigBoss,
}
