/*
 * Eases an enemy head toward a target each frame: its height comes from GameManager.GetCurrentY,
 * and once the fight starts its x is the value SetX derives from a 0 to 1 percentage.
 */
using UnityEngine;

public class EnemyHead : MonoBehaviour
{
    public Transform myTransform;
    private float targetX;

    private void Awake()
    {
        myTransform = transform;
    }

    private void Update()
    {
        Vector2 to = new Vector2(FightManager.Instance.StartFight ? targetX : myTransform.position.x, GameManager.GetCurrentY(myTransform, 0.3f));
        // Easing stops within 0.1 units, since Lerp alone only creeps closer.
        if (Vector2.Distance(myTransform.position, to) >= 0.1f)
        {
            float speed = FightManager.Instance.StartFight ? Enums.HeadsMovsSpeed : 6f;
            myTransform.position = Vector2.Lerp(myTransform.position, to, Time.deltaTime * speed);
        }
    }

    public void SetX(float percentage)
    {
        if (percentage < 0.5f)
        {
            // Example: 0.2 gives Enemy_HalfX plus 0.8 of the pull offset; 0.5 or more moves left
            // of Enemy_HalfX by percentage times the push offset.
            targetX = Enums.Enemy_HalfX + Enums.Heads_Offset_OnPull * (1f - percentage);
        }
        else
        {
            targetX = Enums.Enemy_HalfX - Enums.Heads_Offset_OnPush * percentage;
        }
    }
}
