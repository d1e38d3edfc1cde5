/*
 * Central dispatcher for unit and boss skills. Most unit skills (DO_A through DO_ZZZ) spawn a
 * pooled prefab from SkillObjects at a fixed index and pass the caster to its DoAnimation. The
 * others act directly on MixManager's spawned monsters or FightManager's boss list, giving buffs,
 * heals, stuns, aggro or a revive. Boss skills target the player's monsters the same way, using
 * bossSkillObjects. Spawned skill objects can be tracked in SkillsList and are despawned when
 * GameManager raises OnRebirth. TotemSkills lets the player spend one potion to fire a skill
 * through its CheckSkillsDelay checker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SkillManager : MonoBehaviour
{

    public static SkillManager Instance;
    public Transform[] SkillObjects;
    public Transform[] bossSkillObjects;

    /// <summary>
    /// One checker per totem skill, indexed by the index passed to TotemSkills.
    /// </summary>
    public CheckSkillsDelay[] SkillChecker;

    public Image SkillFlashImage;


    /// <summary>
    /// Skill objects registered through AddOnList, without duplicates. OnRebirth despawns and
    /// clears them.
    /// </summary>
    public List<Transform> SkillsList = new List<Transform>();

    public Transform[] SkillTotemsObjects;

    void Awake()
    {
        Instance = this;
        // Hides the flash overlay before the first frame.
        SetSkillFlash(false);

        // These subscriptions are removed in OnDestroy, so a destroyed manager is not called by
        // the static events.
        GameManager.OnResetFight += OnFightReset;
        GameManager.OnRebirth += OnRebirth;
    }
    void OnDestroy()
    {
        GameManager.OnResetFight -= OnFightReset;
        GameManager.OnRebirth -= OnRebirth;
    }
    void OnFightReset()
    {
        // Resets the static attack and speed flags shared by all checkers, then lets each checker
        // re-evaluate its availability.
        CheckSkillsDelay.AtkIsEnable = false;
        CheckSkillsDelay.SpdIsEnable = false;
        CheckAllCheckersCanUse();
    }
    void OnRebirth()
    {
        // Despawns each tracked object, then clears the list in one step so no despawned
        // references remain.
        for (int i = SkillsList.Count -1; i >=0; i--)
        {
            GameManager.SetDespawn(SkillsList[i]);
        }
        SkillsList.Clear();
    }


    public void AddOnList(Transform tp)
    {
        // Contains is a linear search, so adding the same transform twice has no effect.
        if(SkillsList.Contains(tp) == false)
        {
            SkillsList.Add(tp);
        }
    }
    public void RemoveOnList(Transform tp)
    {
        // Removing a transform that is not in the list is a no-op.
        if(SkillsList.Contains(tp) == true)
        {
            SkillsList.Remove(tp);
        }
    }
    void Start()
    {
        CheckAllCheckersCanUse();
    }
    public void CheckAllCheckersCanUse()
    {
        for (int i = 0; i < SkillChecker.Length;i ++)
        {
            SkillChecker[i].CheckCanUse();
        }
    }



    #region Active Skills

    #region N-R-6


    public void DO_A(LivingEntity standardMob)
    {
        Skill_R_6 skillObj;
        // Pattern shared by the pooled skills: spawn at the origin with no rotation, then
        // DoAnimation takes over positioning and effects. Here that is SkillObjects[0].
        skillObj = EZ_Pooling.EZ_PoolManager.Spawn(SkillObjects[0],Vector3.zero,Quaternion.identity).GetComponent<Skill_R_6>();
        skillObj.DoAnimation(standardMob); 
        
    }
    #endregion


    #region N-Y-6


    public void DO_B(LivingEntity standardMob)
    {
        StartCoroutine( Delay_Do_B(standardMob));
        
    }

    IEnumerator Delay_Do_B(LivingEntity standardMob)
    {
        // WaitForSeconds uses scaled time, so this delay stalls while the game is paused. Stopping
        // this component also ends the coroutine.
        yield return new WaitForSeconds(0.5f);
        SoundManager.Instacne.DoSkillSound(7);
        ParticleManager.Instance.SpawnBuffSpdParticle(standardMob.myTransform.position);

        for (int i = 0; i < MixManager.Instance.CurrentSpawnedMonster.Count; i++)
        {
            // Every spawned monster gets the speed buff for the caster's SkillContinuesTime.
            MixManager.Instance.CurrentSpawnedMonster[i].GetBuffSpd(standardMob.SkillContinuesTime);
        }

    }
    #endregion

    #region N-G-6
    public void DO_C(LivingEntity standardMob)
    {
        Skill_G_6 skillObj;
        skillObj = EZ_Pooling.EZ_PoolManager.Spawn(SkillObjects[1], Vector3.zero, Quaternion.identity).GetComponent<Skill_G_6>();
        skillObj.DoAnimation(standardMob);
    }
    #endregion

    #region N-BR-6
    public void DO_D(LivingEntity standardMob)
    {
        ParticleManager.Instance.Skill_BR_6(standardMob.HitStandard.position);
        ParticleManager.Instance.SpawnSkill_BROWN_10_Poof(standardMob.HitStandard.position);
        SoundManager.Instacne.DoSkillSound(11);

        // Heal is 80% of the caster's damage, rounded. For example, 13 damage gives 10.4, which
        // becomes 10 for each spawned monster.
        float heal = Mathf.Round(standardMob.CurrentDamage * 0.8f);

        for (int i = 0; i < MixManager.Instance.CurrentSpawnedMonster.Count; i ++)
        {
            MixManager.Instance.CurrentSpawnedMonster[i].GetHeal(heal);
        }
    }
    #endregion
    #region N-P-6
    public void DO_E(LivingEntity standardMob)
    {
        // Affects only the caster itself.
        standardMob.GetNolimit(standardMob.SkillContinuesTime);
    }


    #endregion


    #region N-B-6
    public void DO_F(LivingEntity standardMob)
    {
        StartCoroutine(DelayDo_F(standardMob));
    }

    IEnumerator DelayDo_F(LivingEntity standardMob)
    {

        // The visual is spawned right away. If the fight has ended after the 0.5 s wait, the
        // sound, particle and stun are skipped.
        Skill_B_6 skillObj = EZ_Pooling.EZ_PoolManager.Spawn(SkillObjects[2], Vector3.zero, Quaternion.identity).GetComponent<Skill_B_6>();
        skillObj.DoAnimation(standardMob);
        yield return new WaitForSeconds(0.5f);

        if(FightManager.Instance.StartFight == false)
        {
            yield break;
        }
        SoundManager.Instacne.DoSkillSound(11);
        ParticleManager.Instance.Skill_B_6(standardMob.myTransform.position);
        
        LivingEntity randomMob = FightManager.Instance.GetRandomBoss();
        // Stuns one randomly chosen boss for the caster's SkillContinuesTime.
        randomMob.GetSturn(standardMob.SkillContinuesTime);
    }



    #endregion


    #region N-G-7
    public void DO_G(LivingEntity standardMob)
    {
        ParticleManager.Instance.SpawnBuffAtkParticle(standardMob.myTransform.position);

        SoundManager.Instacne.DoSkillSound(7);


        for (int i = 0; i < MixManager.Instance.CurrentSpawnedMonster.Count; i ++)
        {
            MixManager.Instance.CurrentSpawnedMonster[i].GetBuffAtk(standardMob.SkillContinuesTime);
        }
    }
    #endregion

    #region N-Y-7
    public void DO_H(LivingEntity standardMob)
    {
        Skill_Y_7 skillObj;
        skillObj = EZ_Pooling.EZ_PoolManager.Spawn(SkillObjects[3], Vector3.zero, Quaternion.identity).GetComponent<Skill_Y_7>();
        skillObj.DoAnimation(standardMob);
    }
    #endregion

    #region N-G-7
    public void DO_I(LivingEntity standardMob)
    {
        Skill_G_7 skillObj;
        skillObj = EZ_Pooling.EZ_PoolManager.Spawn(SkillObjects[4], Vector3.zero, Quaternion.identity).GetComponent<Skill_G_7>();
        ParticleManager.Instance.SpawnChargeParticle_Green_7(standardMob.HitStandard.position);

        skillObj.DoAnimation(standardMob);
    }
    #endregion

    #region N-BR-7

    public void DO_J(LivingEntity standardMob)
    {
        
        ParticleManager.Instance.Skill_BROWN_8_Arrived(standardMob.HitStandard.position);
        SoundManager.Instacne.DoSkillSound(15);
        for(int i = 0; i < FightManager.Instance.bossMobList.Count;i++)
        {
            // Every boss takes the caster as its aggro target.
            FightManager.Instance.bossMobList[i].GetAggro(standardMob);
        }
    }
    #endregion


    #region N-R-8
    public void DO_K(LivingEntity standardMob)
    {
        Skill_R_8 skillObj;
        skillObj = EZ_Pooling.EZ_PoolManager.Spawn(SkillObjects[5], Vector3.zero, Quaternion.identity).GetComponent<Skill_R_8>();
        skillObj.DoAnimation(standardMob);
    }
    #endregion

    #region N-Y-8


    public void DO_L(LivingEntity standardMob)
    {

        // The chosen boss is also stored as the caster's targetMob. Thunder damage is 230% of the
        // caster's damage, rounded, so 100 damage gives 230.
        standardMob.targetMob = FightManager.Instance.GetRandomBoss();
        float thunderDamage = Mathf.Round(standardMob.CurrentDamage * 2.3f);
        standardMob.targetMob.GetThunderPoison(standardMob.SkillContinuesTime,thunderDamage);
        SoundManager.Instacne.DoSkillSound(13); 
        ParticleManager.Instance.SpawnChargeParticle_Yellow_9(standardMob.HitStandard.position);
    }

    #endregion

    #region N-G-8
    public void DO_M(LivingEntity standardMob)
    {
        ParticleManager.Instance.SpawnHealParticle(standardMob.myTransform.position);
        ParticleManager.Instance.OnHealFinished(standardMob.HitStandard.position);
        SoundManager.Instacne.DoSkillSound(11);


        for (int i = 0; i < MixManager.Instance.CurrentSpawnedMonster.Count; i ++)
        {
            // Heals each spawned monster by the caster's full CurrentDamage, unrounded, unlike the
            // 80% heal in DO_D.
            MixManager.Instance.CurrentSpawnedMonster[i].GetHeal(standardMob.CurrentDamage);
        }
    }
    #endregion

    #region N-BR-8
    public void DO_N(LivingEntity standarMob)
    {
        ParticleManager.Instance.RespawnSpawnerParticle(standarMob.HitStandard.position);
        // Scans from the highest index and revives only the first dead monster it finds. The break
        // stops after one, and the sound plays only when a revive happens.
        for (int i = MixManager.Instance.CurrentSpawnedMonster.Count -1; i >= 0; i --)
        {
            if(MixManager.Instance.CurrentSpawnedMonster[i].isAlive == false)
            {
                MixManager.Instance.CurrentSpawnedMonster[i].Init(true);
                SoundManager.Instacne.DoSkillSound(12);
                ParticleManager.Instance.SpawnRespawnParticle(MixManager.Instance.CurrentSpawnedMonster[i].myTransform.position);
                break;
            }
        }

    }
    #endregion


    #region N-P-8
    public void DO_O(LivingEntity standardMob)
    {
        Skill_P_8 skillObj;
        skillObj = EZ_Pooling.EZ_PoolManager.Spawn(SkillObjects[6], Vector3.zero, Quaternion.identity).GetComponent<Skill_P_8>();
        skillObj.DoAnimation(standardMob);
    }

    #endregion

    #region N-B-8

    public void DO_P(LivingEntity standardMob)
    {
        Skill_B_8 skillObj;
        skillObj = EZ_Pooling.EZ_PoolManager.Spawn(SkillObjects[7], Vector3.zero, Quaternion.identity).GetComponent<Skill_B_8>();
        skillObj.DoAnimation(standardMob);
    }


    #endregion


    #region N-R-9
    public void DO_Q(LivingEntity standardMob)
    {
        Skill_R_9 skillObj;
        skillObj = EZ_Pooling.EZ_PoolManager.Spawn(SkillObjects[8], Vector3.zero, Quaternion.identity).GetComponent<Skill_R_9>();
        skillObj.DoAnimation(standardMob);
    }
    #endregion



    #region N-Y-9
    public void DO_R(LivingEntity standardMob)
    {
        Skill_Y_9 skillObj;
        skillObj = EZ_Pooling.EZ_PoolManager.Spawn(SkillObjects[9], Vector3.zero, Quaternion.identity).GetComponent<Skill_Y_9>();
        ParticleManager.Instance.SpawnChargeParticle_Yellow_9(standardMob.HitStandard.position);

        skillObj.DoAnimation(standardMob);
    }
    #endregion

    #region N-G-9
    public void DO_S(LivingEntity standardMob)
    {
        Skill_G_9 skillObj;
        skillObj = EZ_Pooling.EZ_PoolManager.Spawn(SkillObjects[10], Vector3.zero, Quaternion.identity).GetComponent<Skill_G_9>();

        skillObj.DoAnimation(standardMob);
    }

    #endregion
    #region N-BR-9

    public void DO_T(LivingEntity standardMob)
    {
        Skill_BROWN_9 skillObj;
        skillObj = EZ_Pooling.EZ_PoolManager.Spawn(SkillObjects[11], Vector3.zero, Quaternion.identity).GetComponent<Skill_BROWN_9>();

        skillObj.DoAnimation(standardMob);
    }
    #endregion

    #region N-P-9
    public void DO_U(LivingEntity standardMob)
    {
        Skill_P_9 skillObj;
        skillObj = EZ_Pooling.EZ_PoolManager.Spawn(SkillObjects[12], Vector3.zero, Quaternion.identity).GetComponent<Skill_P_9>();

        skillObj.DoAnimation(standardMob);
    }
    #endregion

    #region N-B-9
    public void DO_V(LivingEntity standardMob)
    {
        Skill_B_9 skillObj;
        skillObj = EZ_Pooling.EZ_PoolManager.Spawn(SkillObjects[13], Vector3.zero, Quaternion.identity).GetComponent<Skill_B_9>();

        skillObj.DoAnimation(standardMob);
    }
    #endregion


    #region N-R-10
    public void DO_W(LivingEntity standardMob)
    {
        Skill_R_10 skillObj;
        skillObj = EZ_Pooling.EZ_PoolManager.Spawn(SkillObjects[14], Vector3.zero, Quaternion.identity).GetComponent<Skill_R_10>();

        skillObj.DoAnimation(standardMob);
    }
    #endregion


    #region N-Y-10
    public void DO_X(LivingEntity standardMob)
    {
        Skill_Y_10 skillObj;
        skillObj = EZ_Pooling.EZ_PoolManager.Spawn(SkillObjects[15], Vector3.zero, Quaternion.identity).GetComponent<Skill_Y_10>();

        skillObj.DoAnimation(standardMob);
    }
    #endregion

    #region N-G-10
    public void DO_Y(LivingEntity standardMob)
    {
        Skill_G_10 skillObj;
        skillObj = EZ_Pooling.EZ_PoolManager.Spawn(SkillObjects[16], Vector3.zero, Quaternion.identity).GetComponent<Skill_G_10>();
        ParticleManager.Instance.SpawnChargeParticle_Green_10(standardMob.HitStandard.position);
        SoundManager.Instacne.DoSkillSound(12); 
        skillObj.DoAnimation(standardMob);
    }
    #endregion

    #region N-BR-10
    public void DO_Z(LivingEntity standardMob)
    {
        Skill_BROWN_10 skillObj;
        skillObj = EZ_Pooling.EZ_PoolManager.Spawn(SkillObjects[17], Vector3.zero, Quaternion.identity).GetComponent<Skill_BROWN_10>();

        skillObj.DoAnimation(standardMob);
    }
    #endregion

    #region N-P-10
    public void DO_ZZ(LivingEntity standardMob)
    {
        Skill_P_10 skillObj;
        skillObj = EZ_Pooling.EZ_PoolManager.Spawn(SkillObjects[18], Vector3.zero, Quaternion.identity).GetComponent<Skill_P_10>();

        skillObj.DoAnimation(standardMob);
    }
    #endregion

    #region N-B-10
    public void DO_ZZZ(LivingEntity standardMob)
    {
        Skill_B_10 skillObj;
        skillObj = EZ_Pooling.EZ_PoolManager.Spawn(SkillObjects[19], Vector3.zero, Quaternion.identity).GetComponent<Skill_B_10>();

        skillObj.DoAnimation(standardMob);
    }
    #endregion



    #endregion



    #region Boss Func
    public void AttackTarget(LivingEntity standardMob, LivingEntity targetMob)
    {
        // Deals the caster's SkillDamage, tagged as skill damage through the enum's int value.
        targetMob.TakeDamage(standardMob, standardMob.SkillDamage, (int)DamageType.skill);

    }

    public void BOSS_DO_AGGRO(LivingEntity standardMob)
    {
        ParticleManager.Instance.SpawnBossDoAggro(standardMob.HitStandard.position);
        // Every spawned player monster takes the boss as its aggro target.
        for(int i = 0; i < MixManager.Instance.CurrentSpawnedMonster.Count; i ++)
        {
            MixManager.Instance.CurrentSpawnedMonster[i].GetAggro(standardMob);
        }
    }
    public void BOSS_DO_HEAL(LivingEntity standardMob)
    {
        ParticleManager.Instance.Particle_BossOnHeal(standardMob.HitStandard.position);
        ParticleManager.Instance.SpawnBossHealParticle(standardMob.myTransform.position);

        SoundManager.Instacne.DoSkillSound(11);


        // Boss heal is half the caster's damage, rounded, so 90 gives 45, applied to each entry in
        // bossMobList.
        float heal = Mathf.Round(standardMob.CurrentDamage * 0.5f);


        for (int i = 0; i < FightManager.Instance.bossMobList.Count; i ++)
        {
            FightManager.Instance.bossMobList[i].GetHeal(heal);
        }

    }

    public void BOSS_DO_STURN(LivingEntity standardMob)
    {
        StartCoroutine(DoBossSturn(standardMob));
    }

    IEnumerator DoBossSturn(LivingEntity standardMob)
    {
        // Waits 0.75 s of scaled time. If the caster dies in the meantime, no stun is applied.
        yield return new WaitForSeconds(0.75f);

        if (standardMob.isAlive == false)
        {
            yield break;
        }
        ParticleManager.Instance.Skill_B_6(standardMob.myTransform.position);
        for (int i = MixManager.Instance.CurrentSpawnedMonster.Count-1; i >= 0 ; i--)
        {
            // Monsters with PassiveType.A are immune and are skipped.
            if (MixManager.Instance.CurrentSpawnedMonster[i].myPassiveType.Equals(PassiveType.A))
            {
                Debug.Log("Immuned");
                continue;
            }
            MixManager.Instance.CurrentSpawnedMonster[i].GetSturn(standardMob.SkillContinuesTime);
        }
    }

    public void BOSS_DO_ATTACKALL(LivingEntity standardMob)
    {
        Boss_Skill_Atkall skillObj;
        skillObj = EZ_Pooling.EZ_PoolManager.Spawn(bossSkillObjects[0], Vector3.zero, Quaternion.identity).GetComponent<Boss_Skill_Atkall>();
        skillObj.DoAnimation(standardMob);

    }
    public void BOSS_DO_ATTACKTHREE(LivingEntity standardMob)
    {
        // Spawns three separate pooled attack objects, all given the same caster.
        for (int i = 0; i < 3; i++)
        {
            Boss_Skill_AttackOne skillObj;
            skillObj = EZ_Pooling.EZ_PoolManager.Spawn(bossSkillObjects[1], Vector3.zero, Quaternion.identity).GetComponent<Boss_Skill_AttackOne>();
            skillObj.DoAnimation(standardMob);
        }

    }

    #endregion


    public void SetSkillFlash(bool tru)
    {
        // DOKill fires the old tween's OnKill, which disables the image. That is why the image is
        // made white and enabled only after the kill.
        if (tru)
        {
            SkillFlashImage.DOKill();
            SkillFlashImage.color = Color.white;
            SkillFlashImage.enabled = true;
            // The image fades to transparent over 0.3 s. Both completion and being killed hide it
            // again, so an interrupted flash does not stay visible.
            SkillFlashImage.DOFade(0, 0.3f).SetEase(Ease.OutBounce).OnComplete(() => SetSkillFlash(false)).OnKill(() => SetSkillFlash(false));

        }
        else
        {
            SkillFlashImage.enabled = false;
        }

    }

    ////Total Skills


    public void TotemSkills(int index)
    {
        // Does nothing during the tutorial or outside a fight. The potion check comes before the
        // spend, so failed attempts cost nothing.
        if(TutorialManager.Instance.CompleteTutorial == false)
        {
            return;
        }
        if(FightManager.Instance.StartFight == false)
        {
            return;
        }
        if(DataManager.Potion < 1)
        {
            UIManager.Instance.PotionDenied();
            Debug.Log("No Potion");
            return;
        }
        // Spends exactly one potion, then triggers the UI skill and puts the checker for that
        // index into its used state.
        DataManager.SetPotion(false,1);
        UIManager.Instance.DoUserSkill(index);
        SkillChecker[index].OnUsed();

    }

    public void OnStartTutorial()
    {
        // Hides every skill checker while the tutorial runs. OnCompleteTutorial shows them again.
        for (int i = 0; i < SkillChecker.Length; i++)
        {
            SkillChecker[i].gameObject.SetActive(false);
        }
    }
    public void OnCompleteTutorial()
    {
        for (int i = 0; i < SkillChecker.Length; i++)
        {
            SkillChecker[i].gameObject.SetActive(true);
        }
    }
}
