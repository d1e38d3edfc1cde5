/*
 * Runs a boss's combat loop on top of LivingEntity. OnSpawned parents it under the boss head
 * object, registers it with FightManager and randomizes its vertical offset; OnDespawned moves it
 * under PoolingManager and unregisters it. FixedUpdate fights only while the boss is alive, the
 * fight has started and a spawned monster lives: it ticks aggro, poison and stun, casts the skill
 * on its cooldown, and otherwise counts down to Hit. Hit starts a delayed melee or missile
 * coroutine that DoCancleAll can stop.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Boss : LivingEntity
{
    public BossSkillType mySkillType;
    public BossType myBossType;

    private float SkillGageX = 0;
    private Vector2 TargetPosOnSpawn = Vector2.zero;

    public ThunderAnimation myThunderDot;

    private float CurrentPoisonTick = 0;
    private float PoisonTickMax = 0.1f;

    void Awake() 
    {
        myTransform = transform;
        myLocalHeadTransform = myTransform.Find(Enums.MyLocalHeadName);
        myAni = myLocalHeadTransform.GetComponent<Animator> ();
        if(myAttackType.Equals(AttackType.Missile))
        {
            ShootPos = myTransform.Find ("ShootPos");
        }
        // A negative cooldown falls back to 10; otherwise each instance gets a small jitter, so 5
        // becomes a value between 4.8 and 5.2.
        if (SkillCoolTimeMax < 0)
            SkillCoolTimeMax = 10;
        else
            SkillCoolTimeMax += UnityEngine.Random.Range (-0.2f, 0.2f);
    }

    void OnSpawned()
    {
        Init(false);
        myTransform.SetParent(FightManager.Instance.BossHeadObj.myTransform);
        FightManager.Instance.AddOnBossList (this);
        SturnObject.gameObject.SetActive (false);
        isAlive = true;
        myDefaultX = myTransform.position.x;
        // Keeps the local x and picks a local y within ±MobsOffset_To_Head_Y of the boss head
        // object it was just parented to.
        myTransform.localPosition = new Vector2 (myTransform.localPosition.x, Enums.MobsOffset_To_Head_Y * UnityEngine.Random.Range (-1f, 1f));
        SettingRandomMove ();
        SetOnSpawned ();
        SetMyThunderDot (false); 
    }

    void OnDespawned()
    {
        myTransform.SetParent (FightManager.Instance.PoolingManager);
        myTransform.DOKill ();
        targetMob = null;
        FightManager.Instance.RemoveOnBossList (this);
    }

    public void InitBoss(float BossDamage, float BossHp)
    {
        CurrentDamage = BossDamage;
        health = BossHp;
    }

    void Update()
    {
        if (!isAlive)
            return;
        DoScaling ();
        DoRandomMove ();
        // These flags are recomputed from their timers every frame, so a timer at or below 0.1
        // turns its effect off on the next Update.
        BuffSpd_Enable = currentBuffSpdTime > 0.1f;
        BuffAtk_Enable = currentBuffAtkTime > 0.1f;
        Aggro_Enable = currentAggroTime > 0.1f;
        NoLimit_Enable = false;
        CheckAnimationState ();
    }

    void FixedUpdate()
    {
        if (!isAlive || !FightManager.Instance.StartFight)
        {
            // Outside an active fight, or when the boss is dead, any running animation is
            // cancelled each physics step.
            CheckAndCancleAnimation ();
            return;
        }
        if (!CheckMobsAlive ())
        {
            CheckAndCancleAnimation ();
            return;
        }
        CheckAggro ();
        CheckPoison ();
        // While stunned the boss neither casts nor attacks; poison still ticks because it is
        // checked first.
        if (CheckSturn ())
            return;
        CheckSkill();
        // No basic attack while a skill or attack state is active, and the hit cooldown stays
        // frozen meanwhile.
        if (state_usingSkill || state_Attacking)
            return;
        if (currentHitCoolTime > 0)
            currentHitCoolTime -= Time.fixedDeltaTime * 1;
        else
        {
            // The cooldown is reset before Hit, so a Hit that finds no target still waits a full
            // interval.
            currentHitCoolTime = CurrentAttackSpeed;
            Hit();
        }
    }
    public void SetMyThunderDot(bool tru)
    {
        myThunderDot.gameObject.SetActive (tru);
    }


    private bool CheckMobsAlive()
    {
        for (int i = 0; i < MixManager.Instance.CurrentSpawnedMonster.Count; i++)
        {
            if (MixManager.Instance.CurrentSpawnedMonster[i].isAlive)
                return true;
        }
        return false;
    }
   
    private void CheckPoison()
    {
        if (Poison_Enable)
        {
            // Damage lands on the first poisoned step, since CurrentPoisonTick starts at 0, then
            // roughly every PoisonTickMax seconds; the step that runs the timer out still deals
            // damage.
            currentPoisonTime -= Time.fixedDeltaTime * 1;
            Poison_Enable = currentPoisonTime > 0;
            if (CurrentPoisonTick > 0)
                CurrentPoisonTick -= Time.fixedDeltaTime * 1;
            else
            {
                TakeDamage (null, ReceivedPoisonDamage, (int)DamageType.skill);
                CurrentPoisonTick = PoisonTickMax;
            }
        }
        else
        {
            CurrentPoisonTick = 0;
            currentPoisonTime = 0;
            Poison_Enable = false;
            SetMyThunderDot (false);
        }
    }
    private bool CheckSturn()
    {
        CheckSturnObject ();
        if (Sturn_Enable)
        {
            if (currentSturnTime > 0)
            {
                currentSturnTime -= Time.fixedDeltaTime * 1;
                return true;
            }
            else
            {
                currentSturnTime = 0;
                Sturn_Enable = false;
                return false;
            }
        }
        return false;
    }
    private void CheckAggro()
    {
        // Aggro is dropped when there is no aggro target or it has died; the countdown only runs
        // while Aggro_Enable, which Update derives from currentAggroTime.
        if (tempAggroMob == null)
        {
            currentAggroTime = 0;
            tempAggroMob = null;
            Aggro_Enable = false;
            return;
        }
        else if (!tempAggroMob.isAlive)
        {
            currentAggroTime = 0;
            tempAggroMob = null;
            Aggro_Enable = false;
        }
        if (Aggro_Enable)
            currentAggroTime -= Time.fixedDeltaTime * 1;
        else
        {
            currentAggroTime = 0;
            tempAggroMob = null;
            Aggro_Enable = false;
        }
    }
    private void CheckSkill()
    {
        // Bosses of type NONE never cast; others cast once the cooldown reaches zero and then wait
        // SkillCoolTimeMax again.
        if (mySkillType.Equals (BossSkillType.NONE))
            return;
        if (currentSkillCoolTime > 0)
            currentSkillCoolTime -= Time.fixedDeltaTime * 1f;
        else
        {
            DoSkill ();
            currentSkillCoolTime = SkillCoolTimeMax;
        }
    }
    private void DoSkill()
    {
        PlayAnimation (1);
        switch(mySkillType)
        {
            case BossSkillType.AGGRO:
                SkillManager.Instance.BOSS_DO_AGGRO (this);
                break;
            case BossSkillType.ATTACKALL:
                SkillManager.Instance.BOSS_DO_ATTACKALL (this);
                break;
            case BossSkillType.ATTACKTHREE:
                SkillManager.Instance.BOSS_DO_ATTACKTHREE (this);
                break;
            case BossSkillType.HEAL:
                SkillManager.Instance.BOSS_DO_HEAL (this);
                break;
            case BossSkillType.STURN:
                SkillManager.Instance.BOSS_DO_STURN (this);
                break;
        }
    }

    private void Hit()
    {       
        // An active aggro overrides random targeting; with no target found the attack is skipped.
        if (Aggro_Enable)
            targetMob = tempAggroMob.GetComponent<Monster>();
        else
            targetMob = FightManager.Instance.GetRandomMonster();
        if (targetMob == null) 
        {
            CheckAndCancleAnimation ();
            return;
        }
        bool isMelee = myAttackType.Equals (AttackType.Melee);
        // Started by name so DoCancleAll can stop it with StopCoroutine(string), which only stops
        // coroutines started by name; CurrentDamage is captured now, not when the hit lands.
        StartCoroutine (isMelee ? "DelayHit" : "DelayShootMissile", CurrentDamage);
    }
    private IEnumerator DelayHit(float dmg)
    {
        PlayAnimation (0);
        yield return new WaitForSeconds (DelayHitTime);
        // The target or the fight may have ended during the wind-up; then animation 3 plays and no
        // damage is dealt.
        if (!targetMob.isAlive || !FightManager.Instance.StartFight)
        {
            PlayAnimation (3);
            yield break;
        }
        targetMob.TakeDamage (this, dmg, (int)DamageType.player);
    }
    private IEnumerator DelayShootMissile(float dmg)
    {
        PlayAnimation (0);
        yield return new WaitForSeconds (DelayHitTime);
        if (!targetMob.isAlive || !FightManager.Instance.StartFight)
        {
            PlayAnimation (3);
            yield break;
        }
        MissileManager.Instance.SpawnBossMissile (this, myBossType, dmg);
    }
    public void DoCancleAll()
    {
        StopCoroutine ("DelayHit");
        StopCoroutine ("DelayShootMissile");
        CheckAndCancleAnimation ();      
    }
}
