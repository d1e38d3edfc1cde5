using UnityEngine;

/// <summary>
/// 몬스터 몸 조각 (그림자 여부, y 값에 따른 정렬)
/// </summary>
public class BodyPieces : MonoBehaviour
{
    public SpriteRenderer myRender;
    public bool isShadow;
    public int DefaultOrder;

    void Awake()
    {
        if (myRender == null) myRender = GetComponent<SpriteRenderer>();
        DefaultOrder = myRender.sortingOrder;
    }

    public void DoScaling(int value)
    {
        myRender.sortingOrder = DefaultOrder + value;
    }
}
