using UnityEngine;

/// <summary>
/// 보스 종류 (미사일 선택)
/// </summary>
public enum BossType
{
    TYPE_1,
    TYPE_2,
    TYPE_3,
    TYPE_4,
    TYPE_5,
    TYPE_6,
    TYPE_7,
    TYPE_8,
    TYPE_9
}
