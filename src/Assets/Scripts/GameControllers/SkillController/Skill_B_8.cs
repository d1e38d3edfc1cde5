/*
 * Plays a spear-volley skill and damages every boss at once. Awake caches each spear's
 * SpriteRenderer and starting local X, so each cast can restore alpha and position. DoAnimation
 * hides the spears, then the DelayShoot coroutine charges for 0.25 s and starts a 2 s despawn
 * timer. It then applies area damage and launches the spear tweens. OnSpawned and OnDespawned
 * register and unregister the transform with SkillManager, and OnDespawned also stops the pending
 * coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Skill_B_8 : MonoBehaviour
{
    private Transform myTransform;
    public Transform[] Spears;
    private SpriteRenderer[] renders;
    /// <summary>
    /// Each spear's resting local X, read once in Awake and used as the start of every flight.
    /// </summary>
    private float[] DefaultXs;
    void Awake()
    {
        myTransform = transform;
        DefaultXs = new float[Spears.Length];
        renders = new SpriteRenderer[Spears.Length];
        for (int i = 0; i < renders.Length; i++)
        {
            renders[i] = Spears[i].GetComponent<SpriteRenderer>();
        }
        for (int i = 0; i < DefaultXs.Length; i++)
        {
            DefaultXs[i] = Spears[i].localPosition.x;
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

    void Init()
    {
        for (int i = 0; i < Spears.Length; i++)
        {
            Spears[i].gameObject.SetActive(false);
        }
    }

    public void DoAnimation(LivingEntity standardMob)
    {
        Init();
        StartCoroutine("DelayShoot", standardMob);
    }
    IEnumerator DelayShoot(LivingEntity standardMob)
    {
        // The charge effect appears at the caster, not at the skill object, because the skill has
        // not been moved yet.
        ParticleManager.Instance.SpawnChargeParticle_Blue_8(standardMob.HitStandard.position);
        yield return new WaitForSeconds(0.25f);
        // The despawn timer starts before damage and tweens, so the object is returned 2 s after
        // this point whatever happens next.
        StartCoroutine("DelayDespawn");
        // Damage lands before any spear is visible, so hits do not depend on the tweens finishing.
        DoAttackAll(standardMob);
        myTransform.position = new Vector2(Enums.CenterPosition.x, 6.25f);
        for (int i = 0; i < renders.Length; i++)
        {
            // A zero-duration fade resets alpha to 1, undoing the fade-out left by the previous
            // cast.
            renders[i].DOFade(1f, 0f);
        }
        for (int i = 0; i < Spears.Length; i++)
        {
            // The loop variable is copied because the tween callbacks run later and would
            // otherwise all see its final value.
            int index = i;
            Spears[index].DOLocalMoveX(DefaultXs[index], 0f);
            // Each spear waits a random 0 to 0.3 s, then slides 3 units right in 0.2 s. The worst
            // case, 0.3 + 0.2 + 0.25 s fade = 0.75 s, ends well inside the 2 s despawn.
            Spears[index].DOLocalMoveX(DefaultXs[index] + 3f, 0.2f).SetDelay(UnityEngine.Random.Range(0f, 0.3f)).OnStart(() =>
                      {
                          SoundManager.Instacne.DoSkillSound((int)SkillSound.FireDart);
                          Spears[index].gameObject.SetActive(true);
                      }).OnComplete(() =>
                      {
                          renders[index].DOFade(0f, 0.25f).OnComplete(() =>{Spears[index].gameObject.SetActive(false);});
                      });
        }
    }
    IEnumerator DelayDespawn()
    {
        yield return new WaitForSeconds(2f);
        GameManager.SetDespawn(myTransform);
    }
    void DoAttackAll(LivingEntity standardMob)
    {
        if (!FightManager.Instance.StartFight)
        {
            return;
        }
        if (!standardMob.isAlive)
        {
            GameManager.SetDespawn(myTransform);
            return;
        }
        float damage = GameManager.ReturnSkillDamage(standardMob.CurrentDamage, 1.5f);
        // The boss list is walked from the end, so the loop stays valid if TakeDamage removes an
        // entry.
        for (int i = FightManager.Instance.bossMobList.Count - 1; i >= 0; i--)
        {
            FightManager.Instance.bossMobList[i].TakeDamage(standardMob, damage, (int)DamageType.skill);
        }
    }
}
