/*
 * Base component for skill effects. Init caches the transform, its child "Body" and that child's
 * SpriteRenderer. Two overridable helpers deal skill-typed damage: DoAttackAll hits every entry of
 * FightManager's boss list, but only while a fight is running, and AttackOne hits the attacker's
 * current target when it has one.
 */
using UnityEngine;

public class ISkill : MonoBehaviour
{
    [HideInInspector]
    public Transform myTransform;
    [HideInInspector]
    public Transform myBody;
    [HideInInspector]
    public SpriteRenderer myRender;

    public virtual void Init()
    {
        myTransform = transform;
        myBody = myTransform.Find("Body");
        myRender = myBody.GetComponent<SpriteRenderer>();
    }

    public virtual void DoAttackAll(LivingEntity standardMob, float dmg)
    {
        if (!FightManager.Instance.StartFight)
            return;

        // Walks from the last index down, which keeps the loop valid if a hit removes its current
        // entry from the list.
        for (int i = FightManager.Instance.bossMobList.Count - 1; i >= 0; i--)
        {
            FightManager.Instance.bossMobList[i].TakeDamage(standardMob, dmg, (int)DamageType.skill);
        }
    }

    public virtual void AttackOne(LivingEntity standardMob, float dmg)
    {
        if (standardMob.targetMob == null)
            return;

        standardMob.targetMob.TakeDamage(standardMob, dmg, (int)DamageType.skill);
    }
}
