/*
 * Shows a pooled effect that grows in at a fixed point above the field centre. After 0.5 s, if the
 * caster is alive and the fight is running, it flashes, hits all enemies with the caster's damage
 * times 2 and heals each spawned monster by half that. For example, CurrentDamage 101 gives 202
 * damage and a heal of 101. The effect then shrinks and despawns after 1 s, whether or not the
 * attack happened.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// N-BR-10 : 대지의 힘으로 모든 적을 치고, 준 데미지만큼 아군 회복
/// </summary>
public class Skill_BROWN_10 : ISkill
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
        myTransform.position = new Vector2(Enums.CenterPosition.x, 6.25f);
        myBody.gameObject.SetActive(true);
        // Scale starts at zero so the OutBack tween in DelayAttack grows it from nothing.
        myBody.localScale = Vector3.zero;
        StartCoroutine("DelayAttack", standardMob);
    }
    IEnumerator DelayAttack(LivingEntity standardMob)
    {
        ParticleManager.Instance.SpawnSkill_BROWN_10_Poof(standardMob.HitStandard.position);
        myBody.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(0.5f);
        if (standardMob.isAlive && FightManager.Instance.StartFight)
        {
            SoundManager.Instacne.DoSkillSound((int)SkillSound.BlackAttack);
            SkillManager.Instance.SetSkillFlash(true);
            float damage = GameManager.ReturnSkillDamage(standardMob.CurrentDamage, 2f);
            DoAttackAll(standardMob, damage);
            for (int i = 0; i < MixManager.Instance.CurrentSpawnedMonster.Count; i++)
            {
                // Every monster in the list is healed, whatever its health.
                MixManager.Instance.CurrentSpawnedMonster[i].GetHeal(Mathf.Round(damage / 2));
            }
            ParticleManager.Instance.Skill_BR_6(standardMob.HitStandard.position);
        }
        myBody.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack);
        yield return new WaitForSeconds(1f);
        GameManager.SetDespawn(myTransform);
    }
}
