using UnityEngine;

/// <summary>
/// 공격 타입
/// </summary>
public enum AttackType
{
    Melee,
    Missile
}
