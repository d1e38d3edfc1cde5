/*
 * Drops a holy sword onto the boss side. After 0.4 s, it despawns if the caster is dead or the
 * fight has stopped. Otherwise the sword starts 10 units above the boss head and falls there in
 * 0.3 s. On arrival, if the caster lives, it deals 2.5 times the caster's damage to all enemies;
 * CurrentDamage 40 gives 100. Particles on each boss, the landing particle, the sound and the
 * delayed despawn happen even when the caster has died.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// N-P-10 : 하늘에서 성스러운 검이 모든 적에게 떨어진다
/// </summary>
public class Skill_P_10 : ISkill
{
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
        StartCoroutine("DelayStrike", standardMob);
    }
    IEnumerator DelayStrike(LivingEntity standardMob)
    {
        yield return new WaitForSeconds(0.4f);
        if (!standardMob.isAlive || !FightManager.Instance.StartFight)
        {
            GameManager.SetDespawn(myTransform);
            yield break;
        }
        Vector3 endPos = FightManager.Instance.BossHeadObj.myTransform.position;
        myTransform.position = endPos + Vector3.up * 10f;
        myBody.gameObject.SetActive(true);
        SoundManager.Instacne.DoSkillSound((int)SkillSound.PurpleSlash);
        // Ease.InBack pulls back briefly before the fall, so the short 0.3 s drop still shows a
        // wind-up.
        myTransform.DOMove(endPos, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
        {
            if (standardMob.isAlive)
            {
                float damage = GameManager.ReturnSkillDamage(standardMob.CurrentDamage, 2.5f);
                DoAttackAll(standardMob, damage);
            }
            for (int i = FightManager.Instance.bossMobList.Count - 1; i >= 0; i--)
            {
                ParticleManager.Instance.SpawnSkill_P_10_Arrived(FightManager.Instance.bossMobList[i].HitStandard.position);
            }
            ParticleManager.Instance.Skill_P_10_Arrived(endPos);
            SoundManager.Instacne.DoSkillSound((int)SkillSound.HolyStrike);
            // Started on this component, so a despawn during the wait also stops it.
            StartCoroutine("DelayDespawn");
        });
    }
    IEnumerator DelayDespawn()
    {
        myBody.gameObject.SetActive(false);
        yield return new WaitForSeconds(1f);
        GameManager.SetDespawn(myTransform);
    }
}
