using UnityEngine;

/// <summary>
/// 보상 광고를 부른 곳
/// </summary>
public enum CalledPosition
{
    REWARD_MOB,
    INAPP_SHOP
}
