using UnityEngine;

/// <summary>
/// 튜토리얼 스텝 타입
/// </summary>
public enum TutorialSteps
{
    /// <summary>
    /// NONE is 0, and STEP_1 through STEP_5 map to 1 through 5.
    /// </summary>
    NONE,
    STEP_1,
    STEP_2,
    STEP_3,
    STEP_4,
    STEP_5
}
