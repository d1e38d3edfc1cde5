/*
 * Throws a spear burst at one random boss and removes half of that boss's current health. Awake
 * caches each spear's local X, and Init restores those X values and hides the spears before every
 * cast. DelayAnimation snaps the object to the caster and picks a target. After 0.4 s it launches
 * the spear tweens and applies the damage in the same frame. A separate coroutine returns the
 * object 3 s later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Skill_G_9 : MonoBehaviour
{
    private Transform myTransform;
    public Transform[] spears;
    private float[] localX;
    void Awake()
    {
        myTransform = transform;
        localX = new float[spears.Length];
        for (int i = 0; i < localX.Length; i++)
        {
            localX[i] = spears[i].localPosition.x;
        }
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
    private void Init()
    {
        for (int i = 0; i < spears.Length; i++)
        {
            // Spears end each throw 2 units to the right, so their X is reset here before the next
            // cast.
            spears[i].localPosition = new Vector2(localX[i], spears[i].localPosition.y);
            spears[i].gameObject.SetActive(false);
        }
    }
    public void DoAnimation(LivingEntity standardMob)
    {
        Init();
        StartCoroutine("DelayAnimation", standardMob);
    }
    IEnumerator DelayAnimation(LivingEntity standardMob)
    {
        standardMob.targetMob = FightManager.Instance.GetRandomBoss();
        myTransform.position = standardMob.myTransform.position;
        yield return new WaitForSeconds(0.4f);
        SoundManager.Instacne.DoSkillSound((int)SkillSound.Throw);
        for (int i = 0; i < spears.Length; i++)
        {
            int index = i;
            // Each spear starts after a random 0 to 0.1 s delay, moves 2 units right in 0.2 s, and
            // shows or hides itself at start and end.
            spears[index].DOLocalMoveX(localX[index] + 2, 0.2f).SetEase(Ease.Linear).SetDelay(UnityEngine.Random.Range(0f, 0.1f)).OnStart(() =>
            {
                spears[index].gameObject.SetActive(true);
            }).OnComplete(() => { spears[index].gameObject.SetActive(false); });
        }
        // Damage is applied as soon as the spears launch, not when they arrive.
        if (standardMob.isAlive)
        {
            // Half of the target's current health, rounded: a boss at 300 health takes 150.
            float damage = Mathf.Round(standardMob.targetMob.health / 2);
            standardMob.targetMob.TakeDamage(standardMob, damage, (int)DamageType.skill);
        }
        // The arrival effect plays at the target even when the caster is dead and no damage was
        // dealt.
        ParticleManager.Instance.Skill_G_9_Arrived(standardMob.targetMob.HitStandard.position);
        StartCoroutine("DelayDespawn");
    }
    IEnumerator DelayDespawn()
    {
        yield return new WaitForSeconds(3);
        GameManager.SetDespawn(myTransform);
    }
}
