using UnityEngine;

/// <summary>
/// 유저스킬 타입
/// </summary>
public enum UserSkillType
{
    /// <summary>
    /// ATKALL is 0 and therefore the default value of this type.
    /// </summary>
    ATKALL,
    HEAL,
    BUFF_ATK,
    BUFF_SPD
}
