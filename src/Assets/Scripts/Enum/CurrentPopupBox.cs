using UnityEngine;

/// <summary>
/// 하단 탭 (믹스, 환생, 상점, 설정)
/// </summary>
public enum CurrentPopupBox
{
    BOX_1,
    BOX_2,
    BOX_3,
    BOX_4
}
