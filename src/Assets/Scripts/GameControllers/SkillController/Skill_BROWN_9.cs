/*
 * Drops a rock on the boss side. After a puff at the caster and 0.3 s, it despawns if the caster
 * is dead or the fight has stopped. Otherwise the rock falls from 8 units above the boss head over
 * 0.4 s. On landing, if the caster still lives, it deals 1.5 times the caster's damage to all
 * enemies and stuns each boss-list entry for the caster's SkillContinuesTime. The particle, sound
 * and delayed despawn happen either way.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// N-BR-9 : 바위를 떨어뜨려 모든 적에게 데미지 + 스턴
/// </summary>
public class Skill_BROWN_9 : ISkill
{
    private float AnimationTime = 0.4f;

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
        StartCoroutine("DelayDrop", standardMob);
    }
    IEnumerator DelayDrop(LivingEntity standardMob)
    {
        ParticleManager.Instance.SpawnSkill_BROWN_10_Poof(standardMob.HitStandard.position);
        yield return new WaitForSeconds(0.3f);
        if (!standardMob.isAlive || !FightManager.Instance.StartFight)
        {
            GameManager.SetDespawn(myTransform);
            yield break;
        }
        Vector3 endPos = FightManager.Instance.BossHeadObj.myTransform.position;
        myTransform.position = endPos + Vector3.up * 8f;
        myBody.gameObject.SetActive(true);
        SoundManager.Instacne.DoSkillSound((int)SkillSound.Throw);
        myTransform.DOMove(endPos, AnimationTime).SetEase(Ease.InQuad).OnComplete(() =>
        {
            if (standardMob.isAlive)
            {
                // Mathf.Round rounds halves to the even number, so CurrentDamage 15 gives 22.5,
                // which rounds to 22.
                float damage = GameManager.ReturnSkillDamage(standardMob.CurrentDamage, 1.5f);
                DoAttackAll(standardMob, damage);
                for (int i = FightManager.Instance.bossMobList.Count - 1; i >= 0; i--)
                {
                    FightManager.Instance.bossMobList[i].GetSturn(standardMob.SkillContinuesTime);
                }
            }
            ParticleManager.Instance.Skill_BROWN_8_Arrived(endPos);
            SoundManager.Instacne.DoSkillSound((int)SkillSound.BlackAttack);
            // Started on this component, so StopAllCoroutines in OnDespawned also cancels the
            // pending despawn.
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
