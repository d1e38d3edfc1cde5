/*
 * Shoots a single poison arrow from the caster at a randomly chosen boss. DoAnimation hides the
 * body and starts DelayShoot. DelayShoot picks the target, aims the object, waits 0.25 s, then
 * flies it linearly to where the target stood at launch. On arrival, a living caster deals direct
 * damage plus poison, and DelayDespawn hides the body and returns the object after 1 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Skill_G_10 : ISkill
{
    private float AnimationTime = .25f;
    private Vector3 endPos = new Vector3(9, 5, 0f);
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
        // The chosen boss is stored on the caster as targetMob and read again in the arrival
        // callback.
        standardMob.targetMob = FightManager.Instance.GetRandomBoss();
        Vector2 startPos = standardMob.ShootPos.position;
        // The target position is captured once, so the arrow flies to where the boss was, not
        // where it moves to.
        endPos = standardMob.targetMob.myTransform.position;
        myTransform.position = startPos;
        GameManager.SetRot(myTransform, endPos);
        yield return new WaitForSeconds(.25f);
        myBody.gameObject.SetActive(true);
        SoundManager.Instacne.DoSkillSound((int)SkillSound.Arrow);
        // Both damage values are computed before the flight, so they use the caster's
        // CurrentDamage at launch time.
        float damage = GameManager.ReturnSkillDamage(standardMob.CurrentDamage, 3.5f);
        float poisionDamage = standardMob.CurrentDamage;
        myTransform.DOMove(endPos, AnimationTime).SetEase(Ease.Linear).OnComplete(() =>
        {
            // If the caster died during the 0.25 s flight, no damage or effects are applied, but
            // the object still despawns.
            if (standardMob.isAlive)
            {
                AttackOne(standardMob, damage);
                standardMob.targetMob.GetPoison(2, poisionDamage);
                ParticleManager.Instance.SpawnSkill_G_10_Arrived(standardMob.targetMob.HitStandard.position);
                SoundManager.Instacne.DoSkillSound((int)SkillSound.ArrowHit);
            }
            StartCoroutine("DelayDespawn");
        });
    }
    IEnumerator DelayDespawn()
    {
        myBody.gameObject.SetActive(false);
        yield return new WaitForSeconds(1);
        GameManager.SetDespawn(myTransform);
    }
}
