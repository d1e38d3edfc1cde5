/*
 * Fires a randomized boomerang sweep across the top-center area and damages every boss. Awake
 * sizes a per-boomerang direction array and hides all boomerangs. DoAnimation places each
 * boomerang on a random side, tweens it to the opposite side, and starts DelayDespawn.
 * DelayDespawn deals the area damage after 0.5 s and returns the object 2 s later. OnSpawned and
 * OnDespawned register and unregister the transform with SkillManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Skill_B_9 : MonoBehaviour
{
    public Transform[] Boomerangs;
    /// <summary>
    /// One entry per boomerang: true means it starts at x = -9 and flies right, false means it
    /// starts at x = 9 and flies left.
    /// </summary>
    private bool[] temps;
    private Transform myTransform;
    void Awake()
    {
        myTransform = transform;
        temps = new bool[Boomerangs.Length];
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
        for (int i = 0; i < Boomerangs.Length; i++)
        {
            Boomerangs[i].gameObject.SetActive(false);
        }
    }
    public void DoAnimation(LivingEntity standardMob)
    {
        Init();
        myTransform.position = new Vector2(Enums.CenterPosition.x, 6.25f);
        for (int i = 0; i < Boomerangs.Length; i++)
        {
            int index = i;
            Boomerangs[index].gameObject.SetActive(true);
            // The integer Random.Range excludes its upper bound, so this yields 0 or 1 and each
            // direction has equal odds.
            temps[index] = UnityEngine.Random.Range(0, 2).Equals(0);
            float postX = temps[index] ? -9 : 9;
            float endX = temps[index] ? 9 : -9;
            // The start and end heights are drawn separately in [-5, 5], so paths cross the area
            // diagonally.
            Boomerangs[index].localPosition = new Vector3(postX, UnityEngine.Random.Range(-5f, 5f), 0f);
            Vector3 endPos = new Vector3(endX, UnityEngine.Random.Range(-5f, 5f), 0f);
            // The delay is a random float from 0 to 1.1 s, so the last boomerang can finish at
            // about 1.6 s.
            Boomerangs[index].DOLocalMove(endPos, 0.5f).SetDelay(UnityEngine.Random.Range(0, 1.1f)).SetEase(Ease.InBack).SetEase(Ease.Linear).OnComplete(() =>
            {
                Boomerangs[index].gameObject.SetActive(false);
            });
        }
        StartCoroutine("DelayDespawn", standardMob);
    }
    IEnumerator DelayDespawn(LivingEntity standardMob)
    {
        // Damage is timed from the cast at 0.5 s, not from any boomerang's arrival.
        yield return new WaitForSeconds(0.5f);
        DoAttackAll(standardMob);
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
        for (int i = FightManager.Instance.bossMobList.Count - 1; i >= 0; i--)
        {
            FightManager.Instance.bossMobList[i].TakeDamage(standardMob, damage, (int)DamageType.skill);
            // Each boss gets its own hit particle with style index 4.
            ParticleManager.Instance.SpawnHitParticle(FightManager.Instance.bossMobList[i].HitStandard.position, 4);
        }
    }
}
