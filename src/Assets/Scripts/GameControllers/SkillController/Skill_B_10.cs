/*
 * Casts an ice storm over the field centre. After a charge particle at the caster and 0.5 s, it
 * despawns if the caster is dead or the fight has stopped. Otherwise it shows a spinning body,
 * flashes, deals twice the caster's damage to all enemies, then stuns each boss-list entry and
 * puts a particle on it. It hides and despawns after 1 s.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// N-B-10 : 얼음 폭풍, 모든 적에게 데미지 + 스턴
/// </summary>
public class Skill_B_10 : ISkill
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
        myBody.gameObject.SetActive(false);
        StartCoroutine("DelayStorm", standardMob);
    }
    IEnumerator DelayStorm(LivingEntity standardMob)
    {
        ParticleManager.Instance.SpawnChargeParticle_Blue_8(standardMob.HitStandard.position);
        yield return new WaitForSeconds(0.5f);
        if (!standardMob.isAlive || !FightManager.Instance.StartFight)
        {
            GameManager.SetDespawn(myTransform);
            yield break;
        }
        myBody.gameObject.SetActive(true);
        // FastBeyond360 makes the 360-degree end value a full turn instead of no rotation.
        myBody.DORotate(new Vector3(0, 0, 360), 1f, RotateMode.FastBeyond360);
        SoundManager.Instacne.DoSkillSound((int)SkillSound.FireDart);
        SkillManager.Instance.SetSkillFlash(true);
        float damage = GameManager.ReturnSkillDamage(standardMob.CurrentDamage, 2f);
        // Damage is dealt before the stun loop, so only entries still in the boss list afterward
        // are stunned.
        DoAttackAll(standardMob, damage);
        for (int i = FightManager.Instance.bossMobList.Count - 1; i >= 0; i--)
        {
            FightManager.Instance.bossMobList[i].GetSturn(standardMob.SkillContinuesTime);
            ParticleManager.Instance.SpawnSkill_B_10_Arrived(FightManager.Instance.bossMobList[i].HitStandard.position);
        }
        yield return new WaitForSeconds(1f);
        myBody.gameObject.SetActive(false);
        GameManager.SetDespawn(myTransform);
    }
}
