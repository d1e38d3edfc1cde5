/*
 * Each value, cast to int, picks a skill clip, so declaration order matters.
 */
using UnityEngine;

/// <summary>
/// SoundManager.SkillClips 인덱스
/// </summary>
public enum SkillSound
{
    FireDart,
    Arrow,
    ArrowHit,
    Throw,
    HolyStrike,
    RedMagic,
    BlackAttack,
    Slash,
    PurpleSlash,
    LightningBolt
}
