/*
 * Four stage challenge states, numbered 0 to 3 in declaration order.
 */
using UnityEngine;

public enum StageChallengeState
{
    StageChallenge_Battle,
    StageChallenge_Movement,
    StageChallenge_Wait,
    StageChallenge_Animation
}
