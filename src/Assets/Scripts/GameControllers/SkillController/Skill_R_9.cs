/*
 * Performs one sweeping slash over the top-center area that hits every boss. DoAnimation moves the
 * object and hides Body, then DelayAni tilts Body to 20°, waits 0.3 s and shows it. It then
 * rotates Body to -110° over 0.375 s. The swing's completion callback deals damage if the caster
 * is still alive, hides Body, and despawns the object directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Skill_R_9 : MonoBehaviour
{
    public Transform Body;
    private Transform myTransform;
    void Awake()
    {
        myTransform = transform;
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
        myTransform.position = new Vector2(Enums.CenterPosition.x,6.25f);
        // Body stays hidden during the 0.3 s wind-up so the reset to 20° is not visible.
        Body.gameObject.SetActive(false);
        StartCoroutine("DelayAni",standardMob);
    }
    IEnumerator DelayAni(LivingEntity standardMob)
    {
        Body.rotation = Quaternion.Euler(0,0,20);
        yield return new WaitForSeconds(0.3f);
        Body.gameObject.SetActive(true);
        Quaternion endRot = Quaternion.Euler(0,0,-110);
        SoundManager.Instacne.DoSkillSound((int)SkillSound.Slash);
        // The despawn happens inside the tween callback, so the object's lifetime ends with the
        // swing, about 0.675 s after DoAnimation.
        Body.DORotateQuaternion(endRot,0.375f).SetEase(Ease.InBack).OnComplete(()=>{
            if(standardMob.isAlive)
            DoAttackAll(standardMob);
            Body.gameObject.SetActive(false);
            GameManager.SetDespawn(myTransform);
            });
    }
    void DoAttackAll(LivingEntity standardMob)
    {
        if (!FightManager.Instance.StartFight)
        {
            return;
        }
        float damage = GameManager.ReturnSkillDamage(standardMob.CurrentDamage, 1.5f);
        // The slash sound plays once per attack, while each boss gets its own hit particle with
        // style index 0.
        SoundManager.Instacne.DoSkillSound((int)SkillSound.PurpleSlash);
        for (int i = FightManager.Instance.bossMobList.Count - 1; i >= 0; i--)
        {
            FightManager.Instance.bossMobList[i].TakeDamage(standardMob, damage, (int)DamageType.skill);
            ParticleManager.Instance.SpawnHitParticle(FightManager.Instance.bossMobList[i].HitStandard.position, 0);
        }
    }
}
