/*
 * Runs the boss's hit-all skill as a pooled effect that registers with SkillManager on spawn and
 * leaves it on despawn. DoAnimation puts the effect at the player head and hides it. DelayAttack
 * then shows a charge at the boss. After 0.75 s it checks that the boss is alive and the fight is
 * running, shows the body, and makes the boss attack each spawned monster. The effect despawns on
 * every path.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 보스 스킬 : 모든 몬스터 공격
/// </summary>
public class Boss_Skill_Atkall : ISkill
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
        // Stopping coroutines first keeps a despawned effect from waking later and despawning
        // itself again after reuse.
        StopAllCoroutines();
        SkillManager.Instance.RemoveOnList(myTransform);
    }
    public void DoAnimation(LivingEntity standardMob)
    {
        myTransform.position = FightManager.Instance.playerHeadObj.myTransform.position;
        myBody.gameObject.SetActive(false);
        StartCoroutine("DelayAttack", standardMob);
    }
    IEnumerator DelayAttack(LivingEntity standardMob)
    {
        ParticleManager.Instance.SpawnBossChagrgeParticle(standardMob.HitStandard.position);
        yield return new WaitForSeconds(0.75f);
        if (!standardMob.isAlive || !FightManager.Instance.StartFight)
        {
            GameManager.SetDespawn(myTransform);
            yield break;
        }
        myBody.gameObject.SetActive(true);
        SoundManager.Instacne.DoSkillSound((int)SkillSound.BlackAttack);
        // Walking the list from the end keeps the loop valid if AttackTarget removes a monster
        // from it.
        for (int i = MixManager.Instance.CurrentSpawnedMonster.Count - 1; i >= 0; i--)
        {
            SkillManager.Instance.AttackTarget(standardMob, MixManager.Instance.CurrentSpawnedMonster[i]);
        }
        yield return new WaitForSeconds(0.5f);
        myBody.gameObject.SetActive(false);
        GameManager.SetDespawn(myTransform);
    }
}
