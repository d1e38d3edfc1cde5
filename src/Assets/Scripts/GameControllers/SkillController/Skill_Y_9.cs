/*
 * Launches a wave of spears from the top-center area and damages every boss. Awake caches each
 * spear's local X and hides the spears. DelayShoot waits 0.15 s, aborts if the caster died, and
 * tweens each spear 5 units right with a random delay. It triggers a screen flash 0.1 s later and
 * deals the area damage after another 0.25 s. A separate coroutine returns the object 3 s after
 * the damage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Skill_Y_9 : MonoBehaviour
{
    private Transform myTransform;
    public Transform[] spears;
    private float[] localX;
    void Awake()
    {
        myTransform = transform;
        // Resting local X per spear, used as the fixed base for every flight.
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
            spears[i].localPosition = new Vector2(localX[i], spears[i].localPosition.y);
            spears[i].gameObject.SetActive(false);
        }
    }
    public void DoAnimation(LivingEntity standardMob)
    {
        myTransform.position = new Vector2(Enums.CenterPosition.x, 6.25f);
        StartCoroutine("DelayShoot", standardMob);
    }
    IEnumerator DelayShoot(LivingEntity standardMob)
    {
        yield return new WaitForSeconds(0.15f);
        if (!standardMob.isAlive)
        {
            GameManager.SetDespawn(myTransform);
            yield break;
        }
        for (int i = 0; i < spears.Length; i++)
        {
            int index = i;
            // The tween target is absolute (cached X + 5), so each spear ends at the same spot on
            // every cast. Each spear starts after a random 0 to 0.25 s delay and plays its own
            // sound when it appears.
            spears[index].DOLocalMoveX(localX[index] + 5, 0.4f).SetEase(Ease.InBack).SetDelay(UnityEngine.Random.Range(0f, 0.25f)).OnStart(() =>
            {
                spears[index].gameObject.SetActive(true);
                SoundManager.Instacne.DoSkillSound((int)SkillSound.FireDart);
            }).OnComplete(() => { spears[index].gameObject.SetActive(false); });
        }
        yield return new WaitForSeconds(0.1f);
        SkillManager.Instance.SetSkillFlash(true);
        // Damage comes about 0.5 s after DoAnimation, so the caster's life is checked again here.
        yield return new WaitForSeconds(0.25f);
        if (standardMob.isAlive)
        {
            DoAttackAllByParticle(standardMob);
        }
        StartCoroutine("DelayDespawn");
    }
    IEnumerator DelayDespawn()
    {
        yield return new WaitForSeconds(3);
        GameManager.SetDespawn(myTransform);
    }
    void DoAttackAllByParticle(LivingEntity standardMob)
    {
        if (!FightManager.Instance.StartFight)
        {
            return;
        }
        float damage = GameManager.ReturnSkillDamage(standardMob.CurrentDamage, 1.5f);
        for (int i = FightManager.Instance.bossMobList.Count - 1; i >= 0; i--)
        {
            FightManager.Instance.bossMobList[i].TakeDamage(standardMob, damage, (int)DamageType.skill);
            // Each boss gets its own hit particle with style index 1.
            ParticleManager.Instance.SpawnHitParticle(FightManager.Instance.bossMobList[i].HitStandard.position, 1);
        }
    }
}
