/*
 * Drops a meteor shower over the top-center area and damages every boss. Awake records each
 * meteor's start position and an end position offset by (+6, -8), and caches the renderers. Each
 * cast runs Init, charges for 0.25 s, and aborts if the caster died. Otherwise it drops the
 * meteors with random delays and starts DelayDespawn. DelayDespawn deals the area damage 0.7 s
 * later and returns the object after another 2.5 s.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Skill_R_10 : MonoBehaviour
{
    private Transform myTransform;
    public Transform[] Meteos;
    private SpriteRenderer[] renders;
    private Vector3[] StartPositions;
    /// <summary>
    /// Landing points, fixed in Awake: a meteor starting at (1, 4) lands at (7, -4).
    /// </summary>
    private Vector3[] EndPositions;
    void Awake()
    {
        myTransform = transform;
        StartPositions = new Vector3[Meteos.Length];
        EndPositions = new Vector3[Meteos.Length];
        renders = new SpriteRenderer[Meteos.Length];
        for (int i = 0; i < StartPositions.Length; i++)
        {
            StartPositions[i] = Meteos[i].localPosition;
            EndPositions[i] = new Vector3(StartPositions[i].x + 6, StartPositions[i].y - 8, 0f);
        }
        for (int i = 0; i < renders.Length; i++)
        {
            renders[i] = Meteos[i].GetComponent<SpriteRenderer>();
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
    public void DoAnimation(LivingEntity standardMob)
    {
        StartCoroutine("DelayDoAni", standardMob);
    }
    IEnumerator DelayDoAni(LivingEntity standardMob)
    {
        // Init re-enables the renderers because each impact turns its meteor's renderer off while
        // the GameObject stays active.
        Init();
        ParticleManager.Instance.SpawnChargeParticle_Red_10(standardMob.HitStandard.position);
        yield return new WaitForSeconds(0.25f);
        // A caster that died during the charge despawns the object before any meteor is shown.
        if (!standardMob.isAlive)
        {
            GameManager.SetDespawn(myTransform);
            yield break;
        }
        SoundManager.Instacne.DoSkillSound((int)SkillSound.RedMagic);
        myTransform.position = new Vector2(Enums.CenterPosition.x, 6.25f);
        for (int i = 0; i < Meteos.Length; i++)
        {
            int index = i;
            Meteos[index].gameObject.SetActive(true);
            // The position is reset before tweening because the previous cast left each meteor at
            // its landing point.
            Meteos[index].localPosition = StartPositions[index];
            // Each meteor waits a random 0 to 0.34 s, then falls for 0.5 s with an InBack ease, so
            // landings spread from 0.5 s to 0.84 s after launch.
            Meteos[index].DOLocalMove(EndPositions[index], 0.5f).SetDelay(UnityEngine.Random.Range(0f, 0.34f)).SetEase(Ease.InBack).OnComplete(() =>
            {
                ParticleManager.Instance.Skill_R_6_Arrived(Meteos[index].position);
                // Only the renderer is hidden, so the meteor's world position stays readable until
                // Init deactivates it on the next cast.
                renders[index].enabled = false;
            });
        }
        StartCoroutine("DelayDespawn", standardMob);
    }
    IEnumerator DelayDespawn(LivingEntity standardMob)
    {
        yield return new WaitForSeconds(0.7f);
        // The impact sound plays even if the caster has died, but damage only follows for a living
        // caster.
        SoundManager.Instacne.DoSkillSound((int)SkillSound.BlackAttack);
        if (standardMob.isAlive)
        {
            DoAttackAll(standardMob);
        }
        yield return new WaitForSeconds(2.5f);
        GameManager.SetDespawn(myTransform);
    }
    void DoAttackAll(LivingEntity standardMob)
    {
        if (!FightManager.Instance.StartFight)
        {
            return;
        }
        float damage = GameManager.ReturnSkillDamage(standardMob.CurrentDamage, 2f);
        for (int i = FightManager.Instance.bossMobList.Count - 1; i >= 0; i--)
        {
            FightManager.Instance.bossMobList[i].TakeDamage(standardMob, damage, (int)DamageType.skill);
        }
    }

    void Init()
    {
        for (int i = 0; i < Meteos.Length; i++)
        {
            Meteos[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < renders.Length; i++)
        {
            renders[i].enabled = true;
        }
    }
}
