/*
 * Drives a player-side monster through its pooled life cycle: Awake resolves child objects and
 * indexes, OnSpawned runs Init, registers the monster with MixManager and places it on the
 * player's head, and OnDespawned reverses that registration. Update handles wandering, derives
 * buff and invulnerability flags from their timers and reads the animation state. FixedUpdate,
 * only while a fight runs and a boss exists, ticks status timers, poison and stun, the skill
 * cooldown and the attack cooldown. Each attack picks a random boss and, after DelayHitTime,
 * either hits it directly or spawns a missile.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class Monster : LivingEntity
{
    /// <summary>
    /// Integer value of myType, set in Awake and used as the key for MixManager mob counts.
    /// </summary>
    [HideInInspector]
    [Header("***************")]
    /// <summary>
    /// 캐릭터 타입
    /// </summary>
    public int myTypeIndex;

    /// <summary>
    /// 별 몇개 붙었는지 체크
    /// </summary>
    public int myStarLevel;

    /// <summary>
    /// 같은 캐릭터중에, 레벨순서 몇번째인지
    /// 프로토타입엔 없었음
    /// </summary>
    public int MobLevelInColumn;
    

    /// <summary>
    /// 게임용
    /// </summary>
    public MobType myType;

    /// <summary>
    /// 몬스터의 액티브 스킬 타입
    /// </summary>
    public MobSkillType mySkillType;

    /// <summary>
    /// 그림자 생성용 트랜스폼
    /// </summary>
    private Transform myShadow;
    

    [Header("about info tap")]
    /// <summary>
    /// 몬스터 이름
    /// </summary>
    public string myName;
    
    /// <summary>
    /// 판매시 얻는 점프력
    /// </summary>
    public int ResellCost;
    
    #region Monster Method

    /// <summary>
    /// Seconds until the next poison tick; PoisonTickMax spaces ticks 0.1 seconds apart.
    /// </summary>
    private float CurrentPoisonTick ;
    private float PoisonTickMax = 0.1f;


    /// <summary>
    /// Caches the transform before InitOnAwake, which depends on it.
    /// </summary>
    private void Awake()
    {
        myTransform = transform;
        InitOnAwake();
    }

    private void InitOnAwake()
    {
        myTypeIndex = GetMyTypeIndex();
        RaceIndex = GetMyRaceIndex();
        
        // Flying monsters keep their head one level deeper, under the flying child object.
        if (myMoveType.Equals(MoveType.FLYING))
        {
            myLocalHeadTransform = myTransform.Find(Enums.FlyingMobTpName).Find(Enums.MyLocalHeadName);
        }
        else
        {
            myLocalHeadTransform = myTransform.Find(Enums.MyLocalHeadName);
        }
        
        myAni = myLocalHeadTransform.GetComponent<Animator>();


        if (SturnObject == null)
        {
            #region Sturn Determine
            
            SturnObject = myTransform.Find("Sturn_Object");
            #endregion
        }

        if (myAttackType.Equals(AttackType.Missile))
        {
            if (ShootPos == null)
            {
                ShootPos = myTransform.Find("ShootPos");
            }
        }
        
        // A negative cooldown becomes 10 seconds; otherwise a ±0.2 second jitter is added, applied
        // in Awake and so once per instance.
        if (SkillCoolTimeMax < 0) 
        {
            SkillCoolTimeMax = 10;
        }
        else
        {
            SkillCoolTimeMax += Random.Range(-0.2f, 0.2f);
        }
    }

    /// <summary>
    /// Init runs before AddMobCount, so race bonuses use counts that do not yet include this
    /// monster.
    /// </summary>
    private void OnSpawned()
    {
        Init(false);
        

        #region SoundMethod
        SoundManager.Instacne.OnMobSpawned();
        #endregion
        

        MixManager.Instance.AddOnMobList(this);
        

        #region Sturn Init
        SturnObject.gameObject.SetActive(false);
        #endregion

        MixManager.Instance.AddMobCount(myTypeIndex,true);
        
        // Parents the monster under the player's head before recording myDefaultX, the world x
        // that DoAnimationBack returns to.
        myTransform.SetParent(FightManager.Instance.playerHeadObj.myTransform);
        isAlive = true;
        myDefaultX = myTransform.position.x;

        // Non-flying heads drop from 1.5 units up with a bounce; SetUpdate(true) lets that tween
        // run regardless of time scale.
        if (!myMoveType.Equals(MoveType.FLYING))
        {
            myLocalHeadTransform.localEulerAngles = Vector3.zero;
            myLocalHeadTransform.localPosition = Vector2.up * 1.5f;
            myLocalHeadTransform.DOLocalMoveY(0, 0.5f).SetEase(Ease.OutBounce).SetUpdate(true);
        }
        
        ParticleManager.Instance.SpawnSmokeParticle(myLocalHeadTransform.position);
        
        DoScaling();
        // The vertical spot is random within ±Enums.MobsOffset_To_Head_Y; SettingRandomMove and
        // SetOnSpawned must come after it, because they capture this final position.
        myTransform.localPosition = new Vector2(myTransform.localPosition.x, Enums.MobsOffset_To_Head_Y * Random.Range(-1f, 1f));
        SettingRandomMove();
        SetOnSpawned();
        
        FightManager.Instance.CheckAndSetPlayerHPGage();
    }

    /// <summary>
    /// Reverses OnSpawned: moves back under the pool, stops tweens, deregisters, then lowers and
    /// saves the count for this type.
    /// </summary>
    private void OnDespawned()
    {
        myTransform.SetParent(FightManager.Instance.PoolingManager);
        targetMob = null;
        currentHitCoolTime = CurrentAttackSpeed;
        myTransform.DOKill();
        MixManager.Instance.RemoveOnMobList(this);
        
        MixManager.Instance.AddMobCount(myTypeIndex,false);
        MixManager.Instance.SaveMobCountByIndex(myTypeIndex);
    }

    private void Update()
    {
        if (!isAlive) return;

        #region DoRandomMove & scaling

        DoRandomMove();
        // Flags follow their timers with a 0.1 second threshold; the Check methods in FixedUpdate
        // zero a timer once its flag is off.
        BuffSpd_Enable = currentBuffSpdTime > .1f;
        BuffAtk_Enable = currentBuffAtkTime > .1f;
        NoLimit_Enable = currentNoLimitTime > .1f;
        DoScaling();
        #endregion 

        // Updated last each frame; FixedUpdate uses these flags to hold off skills and attacks.
        CheckAnimationState();
    }
    
    // ReSharper disable Unity.PerformanceAnalysis
    private void FixedUpdate()
    {
        // Status timers tick even while the monster is stunned or animating, but skills and
        // attacks wait for both to end.
        if (!isAlive) return; // 살아있지도 않으면
        if (!FightManager.Instance.StartFight) return; // 전투 중도 아니면
        if (FightManager.Instance.bossMobList.Count < 1) return;
        
        CheckBuffSpd();
        CheckBuffAtk();
        
        CheckNoLimit();
        CheckPoison();

        if (CheckSturn()) return; // 스턴상태면
        if (state_usingSkill || state_Attacking) return; // 스킬사용중이면
        
        CheckSkill();
        
        // The attack cooldown runs twice as fast under a speed buff. Example: CurrentAttackSpeed
        // 1.2 at a 0.02 second step takes 60 steps, or 30 with the buff.
        if (currentHitCoolTime > 0)
        {
            currentHitCoolTime -= Time.fixedDeltaTime * (BuffSpd_Enable? 2f : 1f);
        }
        else
        {
            currentHitCoolTime = CurrentAttackSpeed;
            Hit(); // 몬스터 쳐돌리기               
        }
        
    }

    private void CheckBuffSpd()
    {
        if (BuffSpd_Enable)
        {
            currentBuffSpdTime -= Time.fixedDeltaTime * 1;
        }
        else
        {
            currentBuffSpdTime = 0;
        }
    }

    private void CheckBuffAtk()
    {
        if (BuffAtk_Enable)
        {
            currentBuffAtkTime -= Time.fixedDeltaTime * 1;
        }
        else
        {
            currentBuffAtkTime = 0;
        }
    }

    /// <summary>
    /// Besides zeroing the timer, hides the invulnerability visual once the flag has gone off.
    /// </summary>
    private void CheckNoLimit()
    {
        if (NoLimit_Enable)
        {
            currentNoLimitTime -= Time.fixedDeltaTime * 1;
        }
        else
        {
            currentNoLimitTime = 0;
            NoLimit_Enable = false;
            SetNoLimit(false);
        }
    }

    /// <summary>
    /// The first tick lands on the first step because CurrentPoisonTick starts at 0, then one
    /// follows every 0.1 seconds. Poison_Enable is updated before the tick, so a tick can still
    /// land in the step where the poison expires. Poison damage has no attacker.
    /// </summary>
    private void CheckPoison()
    {
        if (Poison_Enable)
        {
            currentPoisonTime -= Time.fixedDeltaTime * 1;
            Poison_Enable = currentPoisonTime > 0;
            if (CurrentPoisonTick > 0)
            {
                CurrentPoisonTick -= Time.fixedDeltaTime * 1;
            }
            else
            {
                TakeDamage(null, ReceivedPoisonDamage,(int)DamageType.skill);
                CurrentPoisonTick = PoisonTickMax;
            }
        }
        else
        {
            CurrentPoisonTick = 0;
            currentPoisonTime = 0;
            Poison_Enable = false;
        }
    }
    
    /// <summary>
    /// Returns true while stunned, which makes FixedUpdate skip skills and attacks; the visual is
    /// synced first.
    /// </summary>
    private bool CheckSturn()
    {
        CheckSturnObject(); // 스턴 오브젝트 활성, 비활성 체크

        if (!Sturn_Enable) return false;
        
        if (currentSturnTime > 0)
        {
            currentSturnTime -= Time.fixedDeltaTime * 1;
            return true;
        }
        
        currentSturnTime = 0;
        Sturn_Enable = false;
        return false;
    }
    
    /// <summary>
    /// Chooses a random boss for each attack; with none available, the attack is dropped and idle
    /// is requested.
    /// </summary>
    private void Hit()
    {
        targetMob = FightManager.Instance.GetRandomBoss();
        if (targetMob == null)
        {
            CheckAndCancleAnimation();
            return;
        }

        float damage = CurrentDamage;

        if (BuffAtk_Enable)
        {
            damage *= 2;
        }

        // Passive E doubles every Passive_E_MaxCount-th attack. Passive F instead multiplies
        // CurrentDamage itself, so its boost is permanent and applies from the next attack, since
        // damage was already copied above.
        if (myPassiveType.Equals(PassiveType.E))
        {
            SkillTempCount++;
            if (SkillTempCount >= Enums.Passive_E_MaxCount)
            {
                damage *= 2;
                SkillTempCount = 0;
            }
        }
        else if (myPassiveType.Equals(PassiveType.F))
        {
            SkillTempCount++;
            if (SkillTempCount >= Enums.Passive_F_MaxCount)
            {
                CurrentDamage = CurrentDamage * Enums.Passive_F_MultiplyOffset; 
                SkillTempCount = 0;
            }
        }
        
        var isMelee = myAttackType.Equals(AttackType.Melee);
        // Started by name so DoCancleAll can stop it by name; the damage is fixed now, not when
        // the hit lands.
        StartCoroutine(isMelee ? "DelayHit" : "DelayShootMissile", damage);
    }
    
    /// <summary>
    /// Plays the attack at once and applies damage after DelayHitTime, dropping it if the target
    /// died or the fight ended in the meantime.
    /// </summary>
    private IEnumerator DelayHit(float dmg)
    {
        PlayAnimation(0);
        ParticleManager.Instance.SpawnMeleeHitParticle(myType,myLocalHeadTransform.position);
        
        yield return new WaitForSeconds(DelayHitTime);
        
        if (targetMob.isAlive == false || !FightManager.Instance.StartFight)
        {
            CheckAndCancleAnimation();
            yield break;
        }
        
        SoundManager.Instacne.OnMeleeHit();
        targetMob.TakeDamage(this, dmg,(int)DamageType.enemy);
    }
    
    /// <summary>
    /// Same timing as DelayHit, but spawns a missile carrying the damage instead of hitting
    /// directly.
    /// </summary>
    private IEnumerator DelayShootMissile(float dmg)
    {
        PlayAnimation(0);
        
        yield return new WaitForSeconds(DelayHitTime);
        
        if (targetMob.isAlive == false || !FightManager.Instance.StartFight)
        {
            CheckAndCancleAnimation();
            yield break;
        }
        
        MissileManager.Instance.SpawnMissile(this, myType, dmg); //타입넘기고
    }
    

    #endregion
    

  

    /// <summary>
    /// 스킬 쿨 체크 & 스킬 가동
    /// </summary>
    private void CheckSkill()
    {
        // Monsters without a skill skip the cooldown entirely.
        if(mySkillType.Equals(MobSkillType.NONE)) return;
        // 스킬 쿨타임이 남았다면, 스킬 쿨타임 체크
        if (currentSkillCoolTime > 0)
        {
            currentSkillCoolTime -= Time.fixedDeltaTime * 1;
        }
        // 스킬쿨이 다되었다면 스킬실행
        else
        {
            // The skill fires on the step after the cooldown reaches zero or below, then the
            // cooldown restarts from SkillCoolTimeMax.
            DoSkill();
            currentSkillCoolTime = SkillCoolTimeMax;
        }
    }

    /// <summary>
    /// Plays the skill animation and hands this monster to the SkillManager routine matching
    /// mySkillType; NONE has no case.
    /// </summary>
    private void DoSkill()
    {
        PlayAnimation(1);
        
        switch (mySkillType)
        {
            case MobSkillType.A:
                SkillManager.Instance.DO_A(this);
                break;
            case MobSkillType.B:
                SkillManager.Instance.DO_B(this);
                break;
            case MobSkillType.C:
                SkillManager.Instance.DO_C(this);
                break;
            case MobSkillType.D:
                SkillManager.Instance.DO_D(this);
                break;
            case MobSkillType.E:
                SkillManager.Instance.DO_E(this);
                break;
            case MobSkillType.F:
                SkillManager.Instance.DO_F(this);
                break;
            case MobSkillType.G:
                SkillManager.Instance.DO_G(this);
                break;
            case MobSkillType.H:
                SkillManager.Instance.DO_H(this);
                break;
            case MobSkillType.I:
                SkillManager.Instance.DO_I(this);
                break;
            case MobSkillType.J:
                SkillManager.Instance.DO_J(this);
                break;
            case MobSkillType.K:
                SkillManager.Instance.DO_K(this);
                break;
            case MobSkillType.L:
                SkillManager.Instance.DO_L(this);
                break;
            case MobSkillType.M:
                SkillManager.Instance.DO_M(this);
                break;
            case MobSkillType.N:
                SkillManager.Instance.DO_N(this);
                break;
            case MobSkillType.O:
                SkillManager.Instance.DO_O(this);
                break;
            case MobSkillType.P:
                SkillManager.Instance.DO_P(this);
                break;
            case MobSkillType.Q:
                SkillManager.Instance.DO_Q(this);
                break;
            case MobSkillType.R:
                SkillManager.Instance.DO_R(this);
                break;
            case MobSkillType.S:
                SkillManager.Instance.DO_S(this);
                break;
            case MobSkillType.T:
                SkillManager.Instance.DO_T(this);
                break;
            case MobSkillType.U:
                SkillManager.Instance.DO_U(this);
                break;
            case MobSkillType.V:
                SkillManager.Instance.DO_V(this);
                break;
            case MobSkillType.W:
                SkillManager.Instance.DO_W(this);
                break;
            case MobSkillType.X:
                SkillManager.Instance.DO_X(this);
                break;
            case MobSkillType.Y:
                SkillManager.Instance.DO_Y(this);
                break;
            case MobSkillType.Z:
                SkillManager.Instance.DO_Z(this);
                break;
            case MobSkillType.ZZ:
                SkillManager.Instance.DO_ZZ(this);
                break;
            case MobSkillType.ZZZ:
                SkillManager.Instance.DO_ZZZ(this);
                break;
        }
    }

    #region GetIndexs
    
    /// <summary>
    /// The enum value doubles as an array index, so the enum order must match the race tables that
    /// RaceIndex indexes.
    /// </summary>
    public int GetMyRaceIndex()
    {
        return (int)myRace;
    }

    public int GetMyTypeIndex()
    {
        return (int)myType;
    }
    #endregion

    /// <summary>
    /// Stops pending hits and missiles, which works because Hit starts them by name, then requests
    /// idle.
    /// </summary>
    public void DoCancleAll()
    {
        StopCoroutine("DelayHit");
        StopCoroutine("DelayShootMissile");
        
        CheckAndCancleAnimation();
    }
    
    
}
