/*
 * Calls a lightning strike on one random boss after a 1.5 s delay. DoAnimation hides the bolts and
 * starts DoCoroutine. After the wait, the coroutine aborts if the fight is not running or the
 * caster is dead. Otherwise it damages a random boss and moves the object onto it. It then
 * flickers the two bolt objects before spawning an impact effect and despawning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Skill_Y_10 : MonoBehaviour
{
    private Transform myTransform;
    public Transform[] thunders;
    void Awake()
    {
        myTransform = transform;
    }
    void Init()
    {
        for (int i = 0; i < thunders.Length; i++)
        {
            thunders[i].gameObject.SetActive(false);
        }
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
        Init();
        StartCoroutine("DoCoroutine", standardMob);
    }

    IEnumerator DoCoroutine(LivingEntity standardMob)
    {
        yield return new WaitForSeconds(1.5f);
        // Both conditions are checked after the delay, because either can change during the 1.5 s
        // wait.
        if (!FightManager.Instance.StartFight || !standardMob.isAlive)
        {
            GameManager.SetDespawn(myTransform);
            yield break;
        }
        float damage = GameManager.ReturnSkillDamage(standardMob.CurrentDamage, 2f);
        standardMob.targetMob = FightManager.Instance.GetRandomBoss();
        // The damage lands on the first frame of the strike, before the flicker plays.
        standardMob.targetMob.TakeDamage(standardMob, damage, (int)DamageType.skill);
        Vector3 targetPos = standardMob.targetMob.myTransform.position;
        myTransform.position = targetPos;
        SkillManager.Instance.SetSkillFlash(true);
        SoundManager.Instacne.DoSkillSound((int)SkillSound.LightningBolt);
        var count = 6;
        var temp = false;
        // The flicker uses the first two bolt objects, so thunders needs at least two entries. Six
        // toggles at 0.025 s last about 0.15 s, starting with thunders[0] visible and ending with
        // thunders[1] visible.
        for (int i = 0; i < count; i++)
        {
            thunders[0].gameObject.SetActive(!temp);
            thunders[1].gameObject.SetActive(temp);
            temp = !temp;
            yield return new WaitForSeconds(0.025f);
        }
        ParticleManager.Instance.SpawnSkill_Y_10_Arrived(targetPos);
        GameManager.SetDespawn(myTransform);
    }

}
