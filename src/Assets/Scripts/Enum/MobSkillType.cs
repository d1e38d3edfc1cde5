using UnityEngine;

/// <summary>
/// 몬스터의 액티브 스킬 타입 (SkillManager.DO_*)
/// </summary>
public enum MobSkillType
{
    NONE,
    A,
    B,
    C,
    D,
    E,
    F,
    G,
    H,
    I,
    J,
    K,
    L,
    M,
    N,
    O,
    P,
    Q,
    R,
    S,
    T,
    U,
    V,
    W,
    X,
    Y,
    Z,
    ZZ,
    ZZZ
}
