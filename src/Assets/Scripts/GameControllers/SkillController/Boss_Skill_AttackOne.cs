/*
 * Fires one boss projectile at a random monster as a pooled effect. After a random delay of 0.3 to
 * 0.6 s, it despawns if the boss is dead, the fight has stopped or no monster is found. Otherwise
 * it starts at the boss, turns toward the target and flies there. On arrival it hits only if both
 * are still alive, but it always plays the arrival particle and despawns.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 보스 스킬 : 몬스터 하나에게 발사 (ATTACKTHREE 에서 세 번)
/// </summary>
public class Boss_Skill_AttackOne : ISkill
{
    /// <summary>
    /// Used as units per second because of SetSpeedBased; a distance of 6 takes 0.5 s.
    /// </summary>
    private float spd = 12f;

    void Awake()
    {
        Init();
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
        myBody.gameObject.SetActive(false);
        StartCoroutine("DelayShoot", standardMob);
    }
    IEnumerator DelayShoot(LivingEntity standardMob)
    {
        yield return new WaitForSeconds(Random.Range(0.3f, 0.6f));
        LivingEntity target = FightManager.Instance.GetRandomMonster();
        if (!standardMob.isAlive || !FightManager.Instance.StartFight || target == null)
        {
            GameManager.SetDespawn(myTransform);
            yield break;
        }
        // The end point is captured at launch, so the projectile flies to where the target was and
        // does not follow it.
        Vector3 endPos = target.HitStandard.position;
        myTransform.position = standardMob.HitStandard.position;
        GameManager.SetRot(myTransform, endPos);
        myBody.gameObject.SetActive(true);
        SoundManager.Instacne.DoSkillSound((int)SkillSound.Arrow);
        myTransform.DOMove(endPos, spd).SetSpeedBased().SetEase(Ease.Linear).OnComplete(() =>
        {
            if (standardMob.isAlive && target.isAlive)
            {
                SkillManager.Instance.AttackTarget(standardMob, target);
            }
            ParticleManager.Instance.Particle_AttackOneArrived(endPos);
            myBody.gameObject.SetActive(false);
            GameManager.SetDespawn(myTransform);
        });
    }
}
