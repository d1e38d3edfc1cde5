using UnityEngine;

/// <summary>
/// 보스 스킬 타입 (SkillManager.BOSS_DO_*)
/// </summary>
public enum BossSkillType
{
    NONE,
    AGGRO,
    ATTACKALL,
    ATTACKTHREE,
    HEAL,
    STURN
}
