/*
 * Holds the combat state shared by units on both sides of a fight: stats scaled by race bonuses,
 * status timers for stun, poison, buffs, invulnerability and aggro, plus animation, idle wandering
 * and tilt. Init prepares a unit for a fight; for non-bosses it recomputes health and damage
 * through SetMyStats, then clears every status flag and timer. TakeDamage is the entry point for
 * all hits: it applies passive reactions, lowers health, reports the clamped amount to
 * FightManager and calls Die when health drops below 1. Status setters such as GetSturn or
 * GetPoison only arm timers and flags; a subclass such as Monster counts them down each physics
 * step.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class LivingEntity : MonoBehaviour, IDamageable
{
    /// <summary>
    /// Cached transform; Monster.Awake assigns it, and nearly every method here dereferences it.
    /// </summary>
    [HideInInspector]
    public Transform myTransform;
    
    /// <summary>
    /// Sprite pieces that Init recolours, DoScaling passes a depth value to, and Die fades out
    /// together.
    /// </summary>
    public BodyPieces[] myPieces;
    
    [Header("Aniamtions")]
    public Animator myAni;

    /// <summary>
    /// Current attack target, chosen again for each attack by the subclass.
    /// </summary>
    [HideInInspector]
    public LivingEntity targetMob;
    
    /// <summary>
    /// Local position recorded by SetOnSpawned once spawn placement is final.
    /// </summary>
    [HideInInspector]
    public Vector2 SettingedLocalPosition;

    [Header("Character Settings")]
    /// <summary>
    /// 몬스터의 종족
    /// </summary>
    // ReSharper disable once UnassignedField.Global
    public MonsterRace myRace;

    /// <summary>
    /// 공격 타입
    /// </summary>
    // ReSharper disable once UnassignedField.Global
    public AttackType myAttackType;
    
    // ReSharper disable once UnassignedField.Global
    public MoveType myMoveType;

    // ReSharper disable once UnassignedField.Global
    public PassiveType myPassiveType;

    public SubPassiveType mySubPassiveType;
    
    [Header("Start Stats")]
    // ReSharper disable once UnassignedField.Global
    public float startHealth;

    // ReSharper disable once UnassignedField.Global
    public float startDamage;

    public float SkillDamage;

    /// <summary>
    /// Read by GetAggro on the unit that applies aggro, as the length of the taunt on its victim.
    /// </summary>
    public float SkillContinuesTime;

    // ReSharper disable once UnassignedField.Global
    public float AttackSpeed;

    /// <summary>
    /// Reset value of currentSkillCoolTime; Init starts the countdown here, so the first skill
    /// fires only after a full cooldown.
    /// </summary>
    public float SkillCoolTimeMax;

    /// <summary>
    /// AttackSpeed with a random ±10% spread applied in Init; used as the seconds between attacks
    /// and to derive the attack animation speed.
    /// </summary>
    public float CurrentAttackSpeed;

    [HideInInspector]
    public float currentSkillCoolTime;

    /// <summary>
    /// Seconds until the next attack; Init seeds it randomly in [0,1] so units spawned together do
    /// not attack on the same step.
    /// </summary>
    [HideInInspector]
    public float currentHitCoolTime;
    
    /// <summary>
    /// Damage dealt per poison tick, set by GetPoison or GetThunderPoison.
    /// </summary>
    [HideInInspector]
    public float ReceivedPoisonDamage;
    

    [HideInInspector]
    public Transform myLocalHeadTransform;
    
    public Transform ShootPos;

    /// <summary>
    /// Unit that applied aggro through GetAggro; cleared in Init.
    /// </summary>
    public LivingEntity tempAggroMob;
    
    
    /// <summary>
    /// 몬스터의 스킬동작 상태여부
    /// </summary>
    public bool state_usingSkill;
    
    /// <summary>
    /// 몬스터의 일반 공격 동작 상태여부
    /// </summary>
    public bool state_Attacking;
    
    
    /// <summary>
    /// The status timers below are counted down by the subclass; each matching _Enable flag is
    /// either derived from its timer or cleared along with it.
    /// </summary>
    [HideInInspector]
    public float currentBuffSpdTime;
    
    [HideInInspector]
    public float currentBuffAtkTime;

    [HideInInspector]
    public float currentSturnTime;
    
    [HideInInspector]
    public float currentPoisonTime;
    
    [HideInInspector]
    public float currentNoLimitTime;
    
    [HideInInspector]
    public float currentAggroTime;

    #region Buff Enable


    

    [HideInInspector]
    public bool BuffSpd_Enable;
    [HideInInspector]
    public bool BuffAtk_Enable;
    [HideInInspector]
    public bool Sturn_Enable;
    [HideInInspector]
    public bool Poison_Enable;
    [HideInInspector]
    public bool NoLimit_Enable;
    [HideInInspector]
    public bool Aggro_Enable;
    #endregion
    
    
    // ReSharper disable once UnassignedField.Global
    public float health;

    // ReSharper disable once UnassignedField.Global
    public float CurrentDamage;

    // ReSharper disable once UnassignedField.Global
    [HideInInspector]
    public bool isAlive;
    
    /// <summary>
    /// Per-passive counter: hits left until a blocked hit for passive D, revives left for passive
    /// K, and attacks since the last bonus for passives E and F.
    /// </summary>
    [HideInInspector]
    public int SkillTempCount;

    /// <summary>
    /// Index into the Enums race bonus tables; Monster sets it to the integer value of myRace.
    /// </summary>
    [HideInInspector]
    public int RaceIndex;

    public float CurrentMaxY;
    
    [Header("Set Sub Positions")]
    // ReSharper disable once UnassignedField.Global
    public float DamageTextY;
    
    
    /// <summary>
    /// Animator speed for attacks, 1 + 1/CurrentAttackSpeed.
    /// </summary>
    private float myAttackAniSpeed;
    /// <summary>
    /// Seconds between starting an attack and applying its hit; Init resets it to 0.1.
    /// </summary>
    public float DelayHitTime;

    /// <summary>
    /// Cached in Init from myRace; decides whether stats are recomputed, which HP gauge and damage
    /// report are used, and whether Die drops a reward and despawns.
    /// </summary>
    private bool isBoss;
    public Transform HitStandard;
    
    #region Boss Exclu

    public NoLimitAnimation noLimitAni; // 무제한 애니
    #endregion

    /// <summary>
    /// set when get boss race
    /// </summary>
    public int BossTypeIndex;

    /// <summary>
    /// Healing cap: the health value right after race bonuses in SetMyStats.
    /// </summary>
    public float TempMaxHealth;

    /// <summary>
    /// CurrentDamage after race bonuses, kept as the base that A_8_Callback scales.
    /// </summary>
    private float Passive_D_tempDamage;
    
    #region Move Controll

    /// <summary>
    /// Horizontal distance from Enums.CenterPosition, refreshed by DoScaling.
    /// </summary>
    public float Distance;

    // move
    public float myDefaultX;
    /// <summary>
    /// Wander centre captured by SettingRandomMove; the wander bounds are placed around it.
    /// </summary>
    private float TempDefaultX;
    private float TempDefaultY;
    /// <summary>
    /// Wander bounds, recomputed by ResetMovePoss each time a corner is reached.
    /// </summary>
    public float targetXLeft;
    public float targetXRight;
    public float targetYUp;
    public float targetYDown;
    /// <summary>
    /// Wander speed in local units per second, re-rolled in [0.15, 0.35] with each new set of
    /// bounds.
    /// </summary>
    private float moveSpeed;
    /// <summary>
    /// Pick which corner of the wander box DoRandomMove heads for; both flip together on arrival,
    /// so motion alternates between opposite corners.
    /// </summary>
    private bool MovingRight;
    private bool MovingDown;


    /// <summary>
    /// Offsets used by DoAnimationBack: the push distance, and the point the unit snaps back to
    /// before easing home.
    /// </summary>
    private float PlayerVicPos = 10;
    private float PlayerRealeasePos = 6;
    #endregion

    

    #region SturnObject
    /// <summary>
    /// 스턴 오브젝트
    /// </summary>
    public Transform SturnObject;


    #endregion



    /// <summary>
    /// Records the local position once spawn placement is finished.
    /// </summary>
    public virtual void SetOnSpawned()
    {
        SettingedLocalPosition = myTransform.localPosition;
    }

    /// <summary>
    /// Resets a unit for a new or repeated fight. Stats are recomputed only for non-bosses, so a
    /// boss keeps whatever health and damage it already has; status flags, timers and animation
    /// state are then cleared and idle is requested.
    /// </summary>
    public virtual void Init(bool isReinit)
    {
        if (isReinit)
        {
            // Reinitialising a dead unit shows a recovery particle before it is revived below.
            if (!isAlive)
            {
                ParticleManager.Instance.SpawnRecoveryParticle(myTransform.position);
            }
        }
        
        isBoss = myRace.Equals(MonsterRace.BOSS);
        
        if (!isBoss)
        {
            // 몹 스텟 설정
            SetMyStats();
        }
        
        // 상태이상 code create
        Poison_Enable = false;

        Sturn_Enable = false;
        
        BuffAtk_Enable = false;
        
        BuffSpd_Enable = false;
        
        NoLimit_Enable = false;

        Aggro_Enable = false;
        
        state_usingSkill = false;
        
        state_Attacking = false;

        tempAggroMob = null;

        currentSkillCoolTime = SkillCoolTimeMax;
        
        currentHitCoolTime = Random.Range(0f,1f);
        
        // Stun and poison timers start high, but their flags are false, so they have no effect
        // until GetSturn or GetPoison overwrites them.
        currentSturnTime = 100;
        
        currentPoisonTime = 100;
        
        currentBuffAtkTime = 0;
        
        currentBuffSpdTime = 0;
        
        currentNoLimitTime = 0;
        
        currentAggroTime = 0;
        
        isAlive = true;

        // Example: AttackSpeed 2 gives a CurrentAttackSpeed between 1.8 and 2.2; at exactly 2, the
        // attack animation speed becomes 1 + 1/2 = 1.5.
        CurrentAttackSpeed = AttackSpeed * Random.Range(0.9f, 1.1f);
        
        myAttackAniSpeed = 1 + (1 / CurrentAttackSpeed);

        DelayHitTime = 0.1f;
        
        // Kills any running colour tween, such as a death fade, before restoring shadow pieces to
        // the shadow tint and all others to white.
        for (int i = 0; i < myPieces.Length; i++)
        {
            myPieces[i].myRender.DOKill();
            myPieces[i].myRender.color = myPieces[i].isShadow ? MixManager.Instance.ShadowInColor : Color.white;
        }

        myAni.SetFloat("AttackSpeed", myAttackAniSpeed);

        // The state flags were just cleared, so this idle request is not blocked.
        PlayAnimation(3);
        
        SetNoLimit(false);
    }

    /// <summary>
    /// Shows or hides the invulnerability animation object; a unit without one does nothing.
    /// </summary>
    public void SetNoLimit(bool tru)
    {
        if(noLimitAni == null) return;
        noLimitAni.gameObject.SetActive(tru);
    }

    /// <summary>
    /// Order matters: base values first, then race multipliers, then passive counters, and finally
    /// the healing cap is taken from the boosted health.
    /// </summary>
    public void SetMyStats()
    {   
        health = startHealth;
        CurrentDamage = startDamage;

        GetRaceHPBonus();
        GetRaceDamageBonus();

        InitPassive();
        

        TempMaxHealth = health;
        
        FightManager.Instance.SetHeadsDistance();
    }

    /// <summary>
    /// Rebuilds damage from startDamage and race bonuses only, so any multiplier added later by
    /// passives is discarded.
    /// </summary>
    public void OnUpgradeDamage()
    {
        // 이미 처리된 계산 초기화
        CurrentDamage = startDamage;
        GetRaceDamageBonus();
    }

    #region RaceBonusChecker
    /// <summary>
    /// The race synergy bonus applies only when more than one monster of the race-linked type is
    /// counted; it scales with that count and is added to the per-race and upgrade table bonuses.
    /// Example: a FOREST unit with a count of 3 and zero table bonuses gets a bonus of 0.3, so
    /// startHealth 100 becomes 130 after rounding.
    /// </summary>
    private void GetRaceHPBonus()
    {
        float bonus = 0;
        switch (myRace)
        {
            case MonsterRace.HUMAN:
                int humanCount = MixManager.Instance.MobCounts[Enums.S_1_Index];
                if (humanCount > 1)
                {
                    bonus += Enums.STAR_6_1_HPBONUS * humanCount;
                }
                break;
            
            case MonsterRace.ELF:
                int elfCount = MixManager.Instance.MobCounts[Enums.S_3_Index];
                if (elfCount > 1)
                {
                    bonus += (Enums.STAR_6_3_HPBONUS * elfCount);
                }
                break;
            
            case MonsterRace.FOREST:
                int forestCount = MixManager.Instance.MobCounts[Enums.S_4_Index];
                if (forestCount > 1)
                {
                    bonus += 0.1f * forestCount;
                }
                break;
            
            case MonsterRace.DARK:
                int darkCount = MixManager.Instance.MobCounts[Enums.S_5_Index];
                if (darkCount > 1)
                {
                    bonus += Enums.STAR_6_5_HPBONUS * darkCount;
                }
                break;
        }

        bonus += Enums.RACE_HPBONUS[RaceIndex] + Enums.RACE_UPGRADE_HPBONUS[RaceIndex];
        
        health *= 1 + bonus;
        health = Mathf.RoundToInt(health);
    }
    
    /// <summary>
    /// Same scheme as GetRaceHPBonus, applied to damage. Example: an ELF unit with a count of 4
    /// gets 0.035 × 4 = 0.14; with zero table bonuses, startDamage 50 becomes 57.
    /// </summary>
    private void GetRaceDamageBonus()
    {
        float bonus = 0;
        switch (myRace)
        {  
            case MonsterRace.ANIMAL:
                int beastCount = MixManager.Instance.MobCounts[Enums.S_2_Index];
                if (beastCount > 1)
                {
                    bonus += (Enums.STAR_6_2_DAMAGEBONUS * beastCount);
                }
                break;
            
            case MonsterRace.ELF:
                int elfCount = MixManager.Instance.MobCounts[Enums.S_3_Index];
                if (elfCount > 1)
                {
                    bonus += (0.035f * elfCount);
                }
                break;
            
            case MonsterRace.FOREST:
                int forestCount = MixManager.Instance.MobCounts[Enums.S_4_Index];
                if (forestCount > 1)
                {
                    bonus += (0.035f * forestCount);
                }
                break;
            
            case MonsterRace.MACHINE:
                int machineCount = MixManager.Instance.MobCounts[Enums.S_6_Index];
                if (machineCount > 1)
                {
                    bonus += (Enums.STAR_6_6_DAMAGEBONUS * machineCount);
                }
                break;
        }
        
        bonus += Enums.RACE_DAMAGEBONUS[RaceIndex] + Enums.RACE_UPGRADE_DAMAGEBONUS[RaceIndex];

        CurrentDamage *= 1 + bonus;
        CurrentDamage = Mathf.RoundToInt(CurrentDamage);
        Passive_D_tempDamage = CurrentDamage;
    }
    #endregion

    /// <summary>
    /// 패시브 여부에 따른 스텟 조정
    /// </summary>
    private void InitPassive()
    {
        // Passives C and D start their counter at 3 and K at its revive count; other passives
        // leave SkillTempCount unchanged.
        switch (myPassiveType)
        {
            case PassiveType.C:
            case PassiveType.D:
                SkillTempCount = 3;
                break;
            case PassiveType.K:
                SkillTempCount = Enums.Passive_K_Count;
                break;
        }
    }

    /// <summary>
    /// HittedMob is the attacker and may be null, as for poison ticks; type selects the damage text
    /// style.
    /// </summary>
    public virtual void TakeDamage(LivingEntity HittedMob, float Damage,int type)
    {
        if (!isAlive) return;
        // No damage is taken while FightManager.needWating is set.
        if (FightManager.Instance.needWating) return;
        
        if (NoLimit_Enable) // 무제한 예약상태일 경우
        {
            DamageTextManager.Instance.SpawnNoLimitText(ReturnRandomHitPos()); // 무효화 텍스트 호출
            return;
        }
        
        if (myPassiveType.Equals(PassiveType.C))
        {
            
        }
        else if (myPassiveType.Equals(PassiveType.D))
        {
            // Passive D: A_7_Callback returns true on every third hit, which is then skipped
            // completely.
            if (A_7_Callback()) return;
        }
        else if (myPassiveType.Equals(PassiveType.L))
        {
            // Passive L increases this unit's damage by half on every hit it takes.
            S_4_Callback();
        }
        else if (myPassiveType.Equals(PassiveType.M))
        {
            // Passive M reflects a share of the incoming damage back to the attacker as skill
            // damage.
            S_5_Callback(HittedMob,Damage);
        }

        
        // Health drops by the rounded damage, while FightManager receives the unrounded damage
        // capped at the remaining health. Example: health 30 and Damage 47.6 give number 48 and
        // realDamage 30; health goes to -18 and is clamped to 0.
        float realDamage = Damage;
        float number = Mathf.Round(Damage);

        if (realDamage > health)
        {
            realDamage = health;
        }

        health -= number;

        if (health < 0)
        {
            health = 0;
        }

        // 상처난 파티클 등장
        ParticleManager.Instance.SpawnHittedParticle(HitStandard.position);
        
        DamageTextManager.Instance.SpawnDamageText(number, ReturnRandomHitPos(), type);
        
        
        if (myRace.Equals(MonsterRace.BOSS))
        {
            FightManager.Instance.BossReceiveDamage(realDamage);
        }
        else
        {
            FightManager.Instance.ReceiveDamage(realDamage);
        }


        // The isAlive check prevents a second death. If the attacker is alive and has passive L,
        // it gains damage for the kill; S_6_Callback then heals machine allies before Die runs.
        if (health < 1f && isAlive)
        {
            if (HittedMob != null && HittedMob.isAlive)
            {
                if (HittedMob.myPassiveType.Equals(PassiveType.L))
                {
                    HittedMob.S_2_Callback();
                }
            }
            
            S_6_Callback();
            Die();
        }
    }

    /// <summary>
    /// Position for damage text: a random horizontal offset of ±0.4 around the unit, at the height
    /// of HitStandard plus DamageTextY.
    /// </summary>
    public Vector3 ReturnRandomHitPos()
    {
        return new Vector3(myTransform.position.x + Random.Range(-0.4f,0.4f),
            HitStandard.position.y + DamageTextY, 0);
    }

    /// <summary>
    /// Decrements the counter and, when it reaches zero, resets it to 3 and reports the hit as
    /// blocked; starting from 3 the sequence is 2, 1, then 0 blocked.
    /// </summary>
    private bool A_7_Callback() // 마르고스 콜백
    {
        SkillTempCount--;
        if (SkillTempCount.Equals(0))
        {
            SkillTempCount = 3;
            return true;
        }

        return false;
    }
    /// <summary>
    /// Scales base damage by the current health ratio: at full startHealth damage doubles, and at
    /// zero health it equals the base.
    /// </summary>
    private void A_8_Callback() // 헌신의 화신 콜백
    {
        CurrentDamage = Passive_D_tempDamage * (1+ 1f * (health / startHealth));
    }
    private void S_2_Callback() // 다크 소환사 콜백
    {
        CurrentDamage *= 1.5f;
    }
    private void S_4_Callback() // 대장 콜백
    {
        CurrentDamage *= 1.5f;
    }

    /// <summary>
    /// Reflected damage re-enters TakeDamage on the attacker, with this unit as the source.
    /// </summary>
    private void S_5_Callback(LivingEntity hittedMob,float getedDmg) // 전투 기계 콜백
    {
        hittedMob.TakeDamage(this,getedDmg * Enums.Passive_M_ReturnDamageOffset,(int)DamageType.skill);
    }

    /// <summary>
    /// When a MACHINE unit dies and at least one monster of type LEVEL_S_6 is counted, every
    /// spawned monster of that type heals 20% of its startHealth.
    /// </summary>
    private void S_6_Callback() // 다크 기술자 콜백
    {
        if (MixManager.Instance.MobCounts[Enums.S_6_Index] >= 1)
        {
            if (myRace.Equals(MonsterRace.MACHINE))
            {
                for (int i = 0; i < MixManager.Instance.CurrentSpawnedMonster.Count; i++)
                {
                    if(MixManager.Instance.CurrentSpawnedMonster[i].myType.Equals(MobType.LEVEL_S_6))
                    {
                        MixManager.Instance.CurrentSpawnedMonster[i].GetHeal(MixManager.Instance.CurrentSpawnedMonster[i].startHealth * 0.2f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Marks the unit dead first so later hits are ignored; a non-boss with passive K may undo that
    /// and return before any death effects.
    /// </summary>
    public virtual void Die()
    {
        isAlive = false;
        
  
        if (!isBoss) // 몬스터인경우
        {
            if (myPassiveType.Equals(PassiveType.G))
            {
                // Passive G: deals fixed skill damage to every boss within range of this unit,
                // walking the list from last to first.
                for (int i = FightManager.Instance.bossMobList.Count - 1; i >= 0 ; i--)
                {
                    if (Vector2.Distance(myTransform.position, FightManager.Instance.bossMobList[i].myTransform.position) < Enums.Passive_G_Range)
                    {
                        FightManager.Instance.bossMobList[i].TakeDamage(this,Enums.Passive_G_Damage,(int)DamageType.skill);
                    }
                }
            }
            else if (myPassiveType.Equals(PassiveType.K))
            {
                // Passive K: while revives remain, consume one, restore a fraction of startHealth
                // and stay alive; no animation, fade or reward follows.
                if (SkillTempCount > 0)
                {
                    SkillTempCount--;
                    health = startHealth * Enums.Passive_K_RecoveryOffset;
                    isAlive = true;
                    return;
                }
            }
        }
        

        // 몹, 보스 모두 스턴, 썬더독 오브젝트 비활성
        if (SturnObject.gameObject.activeInHierarchy)
        {
            SturnObject.gameObject.SetActive(false);
        }
        
        // Pieces fade over 0.7 seconds while the death animation plays.
        float dieAniSpeed = 0.7f;
        for (int i = 0; i < myPieces.Length; i++)
        {
            MixManager.Instance.FadeOutAllPieces(myPieces,dieAniSpeed);
        }
        
        PlayAnimation(2);



        // Only bosses drop a reward and despawn here: type 0 or 1 gives coins of that type, any
        // other type gives a diamond, and the object is returned after the delay.
        if (isBoss)
        {
            if (BossTypeIndex.Equals(0) || BossTypeIndex.Equals(1))
            {
                CoinAnimationManager.Instance.OnGetCoin(BossTypeIndex, myTransform.position);
            }
            else
            {
                CoinAnimationManager.Instance.OnGetDia(myTransform.position);    
            }
            StartCoroutine(DelayDespawn(dieAniSpeed));
        }
    }

    /// <summary>
    /// Turns off the boss's stun and thunder effects, waits one second, then despawns through
    /// GameManager.
    /// </summary>
    private IEnumerator DelayDespawn(float spd)
    {
        var myScript = myTransform.gameObject.GetComponent<Boss>();
        myScript.SturnObject.gameObject.SetActive(false);
        myScript.SetMyThunderDot(false);
        yield return new WaitForSeconds(1f);
        GameManager.SetDespawn(myTransform);
    }

    /// <summary>
    /// Adds health capped at TempMaxHealth, then refreshes the enemy gauge for bosses and the
    /// player gauge for everything else.
    /// </summary>
    public virtual void GetHeal(float hp)
    {
        

        health += hp;
            
        if (health > TempMaxHealth)
        {
            health = TempMaxHealth;
         }

        if (isBoss)
        {
            FightManager.Instance.CheckAndSetEnemyHPGage();
        }
        else
        {
            FightManager.Instance.CheckAndSetPlayerHPGage();
        }
    }

    /// <summary>
    /// Status setters only arm a timer and a flag; a repeated call restarts the timer rather than
    /// adding to it.
    /// </summary>
    public virtual void GetSturn(float t)
    {
        currentSturnTime = t;
        Sturn_Enable = true;
    }
    
    public virtual void GetPoison(float t, float dmg)
    {
        currentPoisonTime = t;
        ReceivedPoisonDamage = dmg;
        
        Poison_Enable = true;
        
    }

    /// <summary>
    /// Same as GetPoison, but also turns on the thunder effect through the Boss component on this
    /// object.
    /// </summary>
    public virtual void GetThunderPoison(float t, float dmg)
    {
        currentPoisonTime = t;
        ReceivedPoisonDamage = dmg;
        
        Poison_Enable = true;
        GetComponent<Boss>().SetMyThunderDot(true);
    }
    
    public virtual void GetBuffSpd(float t)
    {
        currentBuffSpdTime = t;
        BuffSpd_Enable = true;
    }
    

    public virtual void GetBuffAtk(float t)
    {
        currentBuffAtkTime = t;
        BuffAtk_Enable = true;
    }

    /// <summary>
    /// Plays effects and starts the invulnerability timer; the flag that blocks damage is derived
    /// from the timer by the subclass, as in Monster.Update.
    /// </summary>
    public virtual void GetNolimit(float t)
    {
        ParticleManager.Instance.Skill_P_6(HitStandard.position); // 파티클
        SoundManager.Instacne.DoSkillSound(15);
        currentNoLimitTime = t;
        SetNoLimit(true);
    }

    /// <summary>
    /// Taunt duration comes from the applying unit's SkillContinuesTime.
    /// </summary>
    public virtual void GetAggro(LivingEntity aggroMob)
    {
        Aggro_Enable = true;
        tempAggroMob = aggroMob;
        currentAggroTime = tempAggroMob.SkillContinuesTime;
    }
    
    /// <summary>
    /// Tilts the unit by its distance from the centre line and passes a depth value to each piece.
    /// InverseLerp clamps to 0..1, so units at cX or farther from the centre get the full
    /// Enums.MOB_ROTATION_MAX, and the right side tilts negative. Example: y = 0.5 gives a value of
    /// -55, so lower units get larger values.
    /// </summary>
    public virtual void DoScaling()
    {
        float cX = Enums.CenterPosition.x;
        bool isRight = myTransform.position.x > cX;
        Distance = isRight ? myTransform.position.x - cX : cX - myTransform.position.x;

        var amount = Mathf.InverseLerp(0, cX, Distance);
        myTransform.eulerAngles = new Vector3(0f, 0f,  isRight? -amount * Enums.MOB_ROTATION_MAX : amount * Enums.MOB_ROTATION_MAX);

        var value = -Mathf.RoundToInt(myTransform.position.y * 110);
        for (int p = 0; p < myPieces.Length; p++)
        {
            myPieces[p].DoScaling(value);
        }
    }

    /// <summary>
    /// Pushes the unit PlayerVicPos units along x (left for bosses, right otherwise) over inTime.
    /// After delayTime it snaps to myDefaultX minus PlayerRealeasePos, and one second later eases
    /// back to myDefaultX over 2 seconds. The isBoss parameter hides the field of the same name.
    /// </summary>
    public virtual void DoAnimationBack(float inTime, float delayTime, float fadeOutTime, bool isBoss)
    {
            myTransform.DOMoveX(
                isBoss ? myDefaultX - PlayerVicPos : myDefaultX + PlayerVicPos, inTime)
            .SetEase(Ease.Linear).OnComplete(() =>
            {
                myTransform.DOMoveX(myDefaultX - PlayerRealeasePos, 0f).SetDelay(delayTime);
                myTransform.DOMoveX(myDefaultX, 2f).SetDelay(delayTime + 1);
            });
    }

    /// <summary>
    /// Index 0 is attack, 1 skill, 2 death and 3 idle. An attack does not interrupt a skill, and
    /// idle does not interrupt a skill or an attack; skill and death always play.
    /// </summary>
    public virtual void PlayAnimation(int index)
    {

        switch (index)
        {
            case 0:
                if (state_usingSkill == true) return;
                myAni.Play(Enums.Animation_Attack);
                break;

            case 1:
                myAni.Play(Enums.Animation_Skill);
                break;

            case 2:
                myAni.Play(Enums.Animation_Dead);
                break;

            case 3:
                if (state_usingSkill == true || state_Attacking == true) return;
                myAni.Play(Enums.Animation_Idle);
                break;

        }
    }

    /// <summary>
    /// Reads the base layer state to set the flags that PlayAnimation and the subclass's attack
    /// loop check.
    /// </summary>
    public void CheckAnimationState()
    {
        state_usingSkill = myAni.GetCurrentAnimatorStateInfo(0).IsName(Enums.Animation_Skill);
        state_Attacking = myAni.GetCurrentAnimatorStateInfo(0).IsName(Enums.Animation_Attack);

    }
    
    /// <summary>
    /// Requests idle when anything else is playing; PlayAnimation still refuses it while a state
    /// flag from the last CheckAnimationState is set.
    /// </summary>
    public virtual void CheckAndCancleAnimation()
    {
        if (!myAni.GetCurrentAnimatorStateInfo(0).IsName(Enums.Animation_Idle))
        {
            PlayAnimation(3);
        }
    }
    
    

    /// <summary>
    /// Uses the current local position as the wander centre and picks a random starting corner.
    /// </summary>
    public virtual void SettingRandomMove()
    {
        TempDefaultX = myTransform.localPosition.x;
        TempDefaultY = myTransform.localPosition.y;
        
        MovingRight = Random.Range(0, 2).Equals(0);
        MovingDown = Random.Range(0, 2).Equals(0);
        
        ResetMovePoss();
    }

    public virtual void DoRandomMove()
    {
        // Moves toward the chosen corner; within 0.2 units of it, flips both directions and draws
        // new bounds.
        Vector2 targetPos = new Vector2(MovingRight? targetXRight : targetXLeft, MovingDown? targetYDown : targetYUp);

        if (Vector2.Distance(myTransform.localPosition, targetPos) >= 0.2f)
        {
            myTransform.localPosition = Vector2.MoveTowards(myTransform.localPosition, targetPos,Time.deltaTime * moveSpeed);
        }
        else
        {
            MovingRight = !MovingRight;
            MovingDown = !MovingDown;
            ResetMovePoss();
        }
    }

    private void ResetMovePoss()
    {
        // Melee units wander only to the right of the centre and ranged units only to the left, by
        // 0.5 to 1 unit; the vertical bounds lie 0.25 to 0.5 units above and below the centre.
        if (myAttackType.Equals(AttackType.Melee))
        {
            targetXLeft = TempDefaultX;
            targetXRight = TempDefaultX + 1 * Random.Range(0.5f, 1);
        }
        else
        {
            targetXLeft = TempDefaultX - (1 * Random.Range(0.5f, 1));
            targetXRight = TempDefaultX;
        }
        
        targetYUp = TempDefaultY + 0.5f * Random.Range(0.5f, 1);
        targetYDown = TempDefaultY - (0.5f * Random.Range(0.5f, 1));

        if (targetXLeft < TempDefaultX - 1)
        {
            targetXLeft = 1;
        }

        if (targetXRight > TempDefaultX + 1)
        {
            targetXRight = 1;
        }

        moveSpeed = Random.Range(0.15f, 0.35f);
    }
    
    
    #region SturnMethod

    /// <summary>
    /// Keeps the stun visual in step with Sturn_Enable, calling SetActive only when the state
    /// differs.
    /// </summary>
    public void CheckSturnObject()
    {
        if (Sturn_Enable)
        {
            if (!SturnObject.gameObject.activeInHierarchy)
            {
                SturnObject.gameObject.SetActive(true);
            }
        }
        else
        {
            if (SturnObject.gameObject.activeInHierarchy)
            {
                SturnObject.gameObject.SetActive(false);
            }
        }
    }
    
    #endregion
}
