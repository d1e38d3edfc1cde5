using UnityEngine;

public class EnemyHead : MonoBehaviour
{
    public Transform myTransform;
    private float targetX;

    private void Awake()
    {
        myTransform = base.transform;
    }

    private void Update()
    {
        Vector2 to = new Vector2(FightManager.Instance.StartFight ? targetX : myTransform.position.x, GameManager.GetCurrentY(myTransform, 0.3f));
        if (Vector2.Distance(myTransform.position, to) >= 0.1f)
        {
            float d = FightManager.Instance.StartFight ? 1f : 6f;
            myTransform.position = Vector2.Lerp(myTransform.position, to, Time.deltaTime * d);
        }
    }

    public void SetX(float percentage)
    {
        float num = 0f;
        if (percentage < 0.5f)
        {
            num = 9f + 0.75f * (1f - percentage);
        }
        else
        {
            num = 9f - 2.5f * percentage;
        }
        targetX = num;
    }
}
