/*
 * Shoots a pooled projectile from a caster at a randomly picked boss and deals single-target
 * damage on arrival. After half a second DelayShoot despawns early if the caster has died or no
 * boss is returned. Otherwise it places the object at the caster's shoot point, aims it and moves
 * it at a constant speed. The completion callback applies 1.5 times the scaled damage through
 * AttackOne while the caster lives, spawns the arrival particle and despawns.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Skill_G_7 : ISkill {

    float spd = 15;

    Vector3 startPos = new Vector3(3.5f, 12.75f, 0);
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
        StartCoroutine("DelayShoot", standardMob);
    }

    IEnumerator DelayShoot(LivingEntity standardMob) {
        yield return new WaitForSeconds(0.5f);
        
        if (!standardMob.isAlive) {
            GameManager.SetDespawn(myTransform);
            yield break;
        }

        standardMob.targetMob = FightManager.Instance.GetRandomBoss();
        if (standardMob.targetMob == null) {
            GameManager.SetDespawn(myTransform);
            yield break;
        }

        startPos = standardMob.ShootPos.position;
        endPos = standardMob.targetMob.HitStandard.position;

        myTransform.position = startPos;
        GameManager.SetRot(myTransform, endPos);

        // SetSpeedBased makes 15 a speed in units per second, so flight time grows with distance:
        // a target 7.5 units away is reached in 0.5 s.
        myTransform.DOMove(endPos, spd).SetSpeedBased().SetEase(Ease.Linear).OnComplete(() => {
            if(standardMob.isAlive) {
                float damage = GameManager.ReturnSkillDamage(standardMob.CurrentDamage, 1.5f);
                AttackOne(standardMob, damage);
            }

            ParticleManager.Instance.Skill_G_7_Arrived(myTransform.position);
            GameManager.SetDespawn(myTransform);
        });
    }

}
