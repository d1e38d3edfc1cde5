/*
 * Drops a pooled object from a fixed point above the field onto a fixed point and, on impact, hits
 * every boss with 1.2 times the scaled skill damage. DoAnimation places and aims the object, shows
 * the body and starts delayDo. After 0.05 s, delayDo despawns the object if the caster has died or
 * the fight has not started. Otherwise it moves the object over one second with an InBack ease.
 * The completion callback deals damage if the caster still lives, plays sound and particles, hides
 * the body and despawns 2.5 s later.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Skill_R_6 : ISkill {
    float AnimationTime = 1f;

    Vector3 startPos = new Vector3(4f, 13.75f, 0);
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
        myTransform.position = startPos;
        GameManager.SetRot(myTransform, endPos);

        myBody.gameObject.SetActive(true);
        StartCoroutine("delayDo",standardMob);
    }

    IEnumerator delayDo(LivingEntity standardMob) {
        yield return new WaitForSeconds(0.05f);

        if (!standardMob.isAlive) {
            GameManager.SetDespawn(myTransform);
            yield break;
        }

        if (!FightManager.Instance.StartFight) {
            GameManager.SetDespawn(myTransform);
            yield break;
        }

        SoundManager.Instacne.DoSkillSound(3);
        myTransform.DOMove(endPos, AnimationTime).SetEase(Ease.InBack).OnComplete(() => {
            if (standardMob.isAlive) {
                float damage = GameManager.ReturnSkillDamage(standardMob.CurrentDamage, 1.2f);
                DoAttackAll(standardMob , damage);
            }

            SoundManager.Instacne.DoSkillSound(4);

            ParticleManager.Instance.Skill_R_6_Arrived(myTransform.position);
            ParticleManager.Instance.SpawnSkillP_8_Poof(myTransform.position);

            myBody.gameObject.SetActive(false);

            StartCoroutine("DelayDespawn",2.5f);
        });
    }

    IEnumerator DelayDespawn(float t) {
        yield return new WaitForSeconds(t);
        GameManager.SetDespawn(myTransform);
    }
}
