using UnityEngine;

/// <summary>
/// 데미지 텍스트 타입 (DamageTextManager)
/// </summary>
public enum DamageType
{
    enemy,
    player,
    skill
}
