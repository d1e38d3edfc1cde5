using System;
using UnityEngine;

/// <summary>
/// 게임 전체에서 쓰는 공용 이벤트와 계산
/// </summary>
public static class GameManager
{
    public static Action OnRebirth;
    public static Action OnResetFight;

    public static CurrentPopupBox CurrentPopupBox;

    public static float CanvasWidth = 1080f;
    public static float CanvasHeight = 1920f;

    /// <summary>
    /// 풀매니저로 디스폰
    /// </summary>
    public static void SetDespawn(Transform tp)
    {
        EZ_Pooling.EZ_PoolManager.Despawn(tp);
    }

    /// <summary>
    /// 타겟 방향으로 회전
    /// </summary>
    public static void SetRot(Transform standardPos, Vector3 targetPos)
    {
        standardPos.up = targetPos - new Vector3(standardPos.position.x, standardPos.position.y, 0);
    }

    public static float ReturnSkillDamage(float damage, float pow)
    {
        return Mathf.Round(damage * pow);
    }

    /// <summary>
    /// 레벨을 나눈 이미지 인덱스
    /// </summary>
    public static int returnInvideIndex(int level, int invideLevel)
    {
        return level / invideLevel;
    }

    /// <summary>
    /// 필드의 x 위치에서 가장 높은 y (Enums.CenterPosition 을 중심으로 한 원호)
    /// </summary>
    public static float GetMaxY(Vector2 pos)
    {
        return ReturnArcY(pos.x, Enums.MOB_IDLE_MAX_Y_DEFAULT);
    }

    /// <summary>
    /// 헤드가 서야 할 현재 y
    /// </summary>
    public static float GetCurrentY(Transform tp, float offset)
    {
        return ReturnArcY(tp.position.x, Enums.MOB_IDLE_MIN_Y_DEFAULT) + offset;
    }

    static float ReturnArcY(float x, float topY)
    {
        float radius = topY - Enums.CenterPosition.y;
        float dx = x - Enums.CenterPosition.x;
        return Enums.CenterPosition.y + Mathf.Sqrt(Mathf.Max(0, radius * radius - dx * dx));
    }

    public static void sendAnalyticsLog(string category, string action, string label)
    {
        Debug.Log(string.Format("[Analytics] {0} / {1} / {2}", category, action, label));
    }
}
