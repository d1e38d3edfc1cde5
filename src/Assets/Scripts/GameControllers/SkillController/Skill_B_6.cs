/*
 * Plays a pooled skill effect that swings a body sprite above the field's center and, if the
 * caster still lives when the swing ends, damages every boss in the fight list. DoAnimation places
 * the object and hides the body, then DelayAni waits a quarter second, shows the body and tweens
 * its rotation with DOTween. The tween's completion callback deals damage, plays sound and
 * particles and starts DelayDespawn. OnSpawned and OnDespawned add and remove the transform from
 * SkillManager's list, and despawning stops coroutines so a reused instance does not resume an old
 * run.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Skill_B_6 : MonoBehaviour {
    public Transform Body;
    Transform myTransform;

    void Awake() {
        myTransform = transform;
    }

    public void OnSpawned() {
        SkillManager.Instance.AddOnList(myTransform);
    }

    public void OnDespawned() {
        StopAllCoroutines();
        SkillManager.Instance.RemoveOnList(myTransform);
    }

    public void DoAnimation(LivingEntity standardMob) {
        myTransform.position = new Vector2(Enums.CenterPosition.x, 6.25f);
        Body.gameObject.SetActive(false);

        StartCoroutine("DelayAni", standardMob);
    }

    IEnumerator DelayAni(LivingEntity standardMob) {
        yield return new WaitForSeconds(0.25f);
        Body.rotation = Quaternion.Euler(0f, 0f, 20f);
        Body.gameObject.SetActive(true);
       
        if (!standardMob.isAlive) {
            GameManager.SetDespawn(myTransform);
            yield break;
        }

        // The body starts at 20 degrees and bounces to -110 over 0.375 s, a swing of 130 degrees.
        Quaternion endRot = Quaternion.Euler(0f,0f,-110f);

        SoundManager.Instacne.DoSkillSound(6);
        Body.DORotateQuaternion(endRot, 0.375f).SetEase(Ease.OutBounce).OnComplete(() => {
            if (standardMob.isAlive) {
                DoAttackAll(standardMob);
            }

            StartCoroutine("DelayDespawn");
            SoundManager.Instacne.DoSkillSound(4);
            ParticleManager.Instance.SpawnSkillP_8_Poof(new Vector2(9f, 5f));

        });
    }

    IEnumerator DelayDespawn() {
        Body.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        GameManager.SetDespawn(myTransform);
    }

    void DoAttackAll(LivingEntity standardMob) {
        if (!FightManager.Instance.StartFight) {
            return;
        }

        float damage = GameManager.ReturnSkillDamage(standardMob.CurrentDamage, 1.2f);

        // Walking from the last index down keeps the loop in range if an entry leaves the list
        // during the pass.
        for (int i = FightManager.Instance.bossMobList.Count - 1; i >= 0; i--) {
                FightManager.Instance.bossMobList[i].TakeDamage(standardMob, damage , (int)DamageType.skill);
        }
    }
}
