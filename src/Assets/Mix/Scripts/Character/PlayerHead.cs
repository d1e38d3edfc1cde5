/*
 * Each frame eases this object toward a target point. During a fight its x heads to the value set
 * by SetX, otherwise it keeps its own x, and y always comes from GameManager.GetCurrentY.
 */
using UnityEngine;

public class PlayerHead : MonoBehaviour {
    public Transform myTransform;
    float targetX = 0;
    void Awake()
    {
        myTransform = transform;
    }

    void Update()
    {
        Vector2 tempPos = new Vector2((FightManager.Instance.StartFight ? targetX : myTransform.position.x), GameManager.GetCurrentY(myTransform, 0.3f));
        if (Vector2.Distance(myTransform.position, tempPos) >= 0.1f)
        {
            float speed = (FightManager.Instance.StartFight ? Enums.HeadsMovsSpeed : 6);
            myTransform.position = Vector2.Lerp(myTransform.position, tempPos, Time.deltaTime * speed);
        }
    }
    /// <summary>
    /// Percentage 0.2 gives Character_HalfX minus 0.8 × Heads_Offset_OnPull; from 0.5 up the target
    /// is Character_HalfX plus percentage × Heads_Offset_OnPush.
    /// </summary>
    public void SetX(float percentage)
    {
        if (percentage < 0.5f)
        {
            targetX = Enums.Character_HalfX - (Enums.Heads_Offset_OnPull*(1-percentage));
        }
        else
        {
            targetX = Enums.Character_HalfX + (Enums.Heads_Offset_OnPush * percentage);
        }
    }
}
