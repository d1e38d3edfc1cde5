/*
 * Fires a pooled poison projectile from a caster at a randomly chosen boss. DoAnimation hides the
 * body and starts DelayShoot, which spawns a charge particle, waits half a second and picks the
 * target, despawning at once if none is returned. Otherwise the object is placed at the caster's
 * shoot point, aimed and moved in a linear 0.35 s tween. On arrival it applies poison lasting the
 * caster's SkillContinuesTime at 1.5 times the scaled damage, but only while the fight runs and
 * the caster lives, and then despawns.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Skill_G_6 : ISkill {

    float AnimationTime = 0.35f;

    Vector3 endPos = new Vector3(9f, 5f, 0);

    void Awake() {
        Init();
    }

    public void OnSpawned() {
        SkillManager.Instance.AddOnList(myTransform);
    }

    public void OnDespawned() {
        StopAllCoroutines();
        SkillManager.Instance.RemoveOnList(myTransform);
    }

    public void DoAnimation(LivingEntity standardMob) {
        myBody.gameObject.SetActive(false);
        StartCoroutine("DelayShoot",standardMob);
    }

    IEnumerator DelayShoot(LivingEntity standardMob) {
        ParticleManager.Instance.SpawnChargeParticle_Green_6(standardMob.HitStandard.position);
        yield return new WaitForSeconds(0.5f);

        // The target is stored on the caster, and the completion callback reads it from there.
        standardMob.targetMob = FightManager.Instance.GetRandomBoss();
        if (standardMob.targetMob == null) {
            GameManager.SetDespawn(myTransform);
            yield break;
        }
        endPos = standardMob.targetMob.HitStandard.position;

        myTransform.position = standardMob.ShootPos.position;
        GameManager.SetRot(myTransform, endPos);
        myBody.gameObject.SetActive(true);

        SoundManager.Instacne.DoSkillSound(0);

        myTransform.DOMove(endPos, AnimationTime).SetEase(Ease.Linear).OnComplete(() => {
            ParticleManager.Instance.Skill_G_6_Arrived(myTransform.position);
            SoundManager.Instacne.DoSkillSound(1);

            if (FightManager.Instance.StartFight && standardMob.isAlive) {
                float damage = GameManager.ReturnSkillDamage(standardMob.CurrentDamage, 1.5f);
                standardMob.targetMob.GetPoison(standardMob.SkillContinuesTime , damage);
            }

            myBody.gameObject.SetActive(false);
            GameManager.SetDespawn(myTransform);
        });
    }

    
}
