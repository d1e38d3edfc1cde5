/*
 * Swings a blade from the caster, then damages one random boss and heals the caster. DoAnimation
 * places the object at the caster and rotates Body from 20° to -90° over 0.5 s with an InBack
 * ease. When the swing finishes, DoAttack runs and the object is despawned in the same callback,
 * so no coroutine or timer is involved.
 */
using UnityEngine;
using DG.Tweening;

public class Skill_P_9 : MonoBehaviour
{
    public Transform Body;
    private Transform myTransform;
    void Awake()
    {
        myTransform = transform;
    }
    public void OnSpawned()
    {
        SkillManager.Instance.AddOnList(myTransform);
    }
    public void OnDespawned()
    {
        StopAllCoroutines();
        SkillManager.Instance.RemoveOnList(myTransform);
    }
    public void DoAnimation(LivingEntity standardMob)
    {
        myTransform.position = standardMob.myTransform.position;
        Body.rotation = Quaternion.Euler(0, 0, 20);
        Quaternion endRot = Quaternion.Euler(0, 0, -90);
        Body.DORotateQuaternion(endRot, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
        {
            DoAttack(standardMob);
            GameManager.SetDespawn(myTransform);
        });
    }
    void DoAttack(LivingEntity standardMob)
    {
        ParticleManager.Instance.Skill_P_9_Arrived(standardMob.HitStandard.position);
        float damage = GameManager.ReturnSkillDamage(standardMob.CurrentDamage, 2.3f);
        standardMob.targetMob = FightManager.Instance.GetRandomBoss();
        // With no boss to hit, the caster's particle still plays, but no damage, sound or heal
        // follows.
        if (standardMob.targetMob == null) return;
        standardMob.targetMob.TakeDamage(standardMob, damage, (int)DamageType.skill);
        ParticleManager.Instance.SpawnHitParticle(standardMob.targetMob.HitStandard.position, 3);
        SoundManager.Instacne.DoSkillSound((int)SkillSound.HolyStrike);
        // The caster is healed for half the damage dealt, rounded: 100 damage heals 50.
        standardMob.GetHeal(Mathf.Round(damage / 2));
    }
}
