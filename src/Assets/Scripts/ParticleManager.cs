/*
 * Spawns particle prefabs at a given position through EZ_PoolManager. Each public method is bound
 * to one field or a fixed array slot, so the Inspector array order must match those slots.
 * currentSpawnedParticle changes only through AddOnList and RemoveOnList, which DoSpawn does not
 * call. OnRebirth despawns everything listed there and clears the list. A slot outside its array
 * throws on access, including the caller-supplied indices of SpawnHitParticle and
 * Particle_OnUsedTotem.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;


public class ParticleManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts can reach the manager.
    /// </summary>
    public static ParticleManager Instance;
    public Transform SmokeParticle;
    public Transform[] MeleeHitParticles;
	public Transform[] HighLevelHitParticles;

    public Transform RecoveryParticle;
    public Transform[] SkillArrivedParticles;

	// 보라색 평타 폭탄
    public Transform Skill_P_8_Poof;
    //ㄹ갈색 평타 스택 붙이는거
    public Transform Skill_BROWN_10_Poof;
    //갈색 평타 힐링 아이콘
    public Transform Skill_BROWN_6_HEAL;


    public Transform Buff_Speed;
    public Transform Buff_Attack;
    public Transform Buff_Heal;
    public Transform RespawnParticle;


    public Transform RespawnParticle_Spawner;
    public Transform Particle_OnHitted;

	//CHARGE PARTICLES
	public Transform[] ChargeParticles;

	public Transform HealFinObj;

	/// <summary>
	/// Indexed directly by the caller's argument to SpawnHitParticle.
	/// </summary>
	public Transform[] HitParticles;

	public Transform Y_10_ArrivedObj;
	public Transform G_10_ArrviedObj;
	public Transform B_10_ArrviedObj;
	public Transform P_10_ArrviedObj;

	public Transform Boss_Heal;
	public Transform Boss_Charge;
	public Transform Boss_Aggro;

	public Transform Boss_AttackOneArrived;
	public Transform Boss_OnHealParticle;

	/// <summary>
	/// Indexed directly by the caller's argument to Particle_OnUsedTotem.
	/// </summary>
	public Transform[] TotemSkills;

    /// <summary>
    /// Particles registered through AddOnList, kept without duplicates and emptied on rebirth.
    /// </summary>
    public List<Transform> currentSpawnedParticle = new List<Transform>();
    // Use this for initialization
    void Awake()
    {
        Instance = this;
        // Subscribed here and removed in OnDestroy, so the static event stops calling this manager
        // once it is destroyed.
        GameManager.OnRebirth += OnRebirth;
    }
    void OnDestroy()
    {
        GameManager.OnRebirth -= OnRebirth;
    }
   
    /// <summary>
    /// The charge methods read ChargeParticles slots 0 to 7 in declaration order, from Green_6 to
    /// Red_10, so the array needs eight entries.
    /// </summary>
    public void SpawnChargeParticle_Green_6(Vector2 pos)
    {
		DoSpawn(ChargeParticles[0], pos);
    }

    public void SpawnChargeParticle_Green_7(Vector2 pos)
    {
		DoSpawn(ChargeParticles[1], pos);
    }

	public void SpawnChargeParticle_Green_10(Vector2 pos)
    {
		DoSpawn(ChargeParticles[2], pos);
    }

    public void SpawnChargeParticle_Brown_6(Vector2 pos)
    {
		DoSpawn(ChargeParticles[3], pos);
    }

    public void SpawnChargeParticle_Yellow_7(Vector2 pos)
    {
		DoSpawn(ChargeParticles[4], pos);
    }
	public void SpawnChargeParticle_Yellow_9(Vector2 pos)
    {
		DoSpawn(ChargeParticles[5], pos);
    }
    public void SpawnChargeParticle_Blue_8(Vector2 pos)
    {
		DoSpawn(ChargeParticles[6], pos);
    }
    public void SpawnChargeParticle_Red_10(Vector2 pos)
    {
		DoSpawn(ChargeParticles[7], pos);
    }
    //캐릭터 부활시 모든 이펙트 정리
    void OnRebirth()
    {
        // Walking backward keeps the loop valid even if despawning removes entries from this list;
        // Clear empties it afterwards.
        for (int i = currentSpawnedParticle.Count - 1; i >= 0; i--)
        {
            GameManager.SetDespawn(currentSpawnedParticle[i]);
        }

        currentSpawnedParticle.Clear();
    }
    //풀매니저로 스폰했을시 리스트에 들어감
    public void AddOnList(Transform tp)
    {
        // Adding an already listed transform does nothing.
        if (!currentSpawnedParticle.Contains(tp))
        {
            currentSpawnedParticle.Add(tp);
        }
    }

    public void RemoveOnList(Transform tp)
    {
        if (currentSpawnedParticle.Contains(tp))
        {
            currentSpawnedParticle.Remove(tp);
        }
    }

    /// <summary>
    /// Does not register the spawn in currentSpawnedParticle; that happens only through AddOnList.
    /// </summary>
    void DoSpawn(Transform tp, Vector2 pos)
    {
        EZ_Pooling.EZ_PoolManager.Spawn(tp, pos, Quaternion.identity);
    }

    /// <summary>
    /// SmokeEffect ON MONSTER INVOLVEMENT
    /// </summary>
    public void SpawnSmokeParticle(Vector2 pos)
    {
        DoSpawn(SmokeParticle, pos);
    }

    /// <summary>
    /// RecoveryMana ON MONSTER'S ATTACK
    /// </summary>
    public void SpawnRecoveryParticle(Vector2 pos)
    {
        DoSpawn(RecoveryParticle, pos);
    }

    public void SpawnMeleeHitParticle(MobType type, Vector2 pos)
    {
		
		// Maps 27 melee types to slots 0 to 26 in grade order: C takes 0 to 7, B 8 to 14, A 15 to
		// 22 and S 23 to 26, so LEVEL_B_5 picks slot 10. Any other type returns before spawning,
		// so it gets no effect.
		int Index = 0; 

		switch(type)
		{	
			case MobType.LEVEL_C_1: 
				Index = 0; 
				break;
			case MobType.LEVEL_C_2: 
				Index = 1; 
				break;
			case MobType.LEVEL_C_3: 
				Index = 2; 
				break;
			case MobType.LEVEL_C_5: 
				Index = 3; 
				break;
			case MobType.LEVEL_C_6: 
				Index = 4; 
				break;
			case MobType.LEVEL_C_10: 
				Index = 5; 
				break;
			case MobType.LEVEL_C_11: 
				Index = 6; 
				break;
			case MobType.LEVEL_C_12: 
				Index = 7; 
				break;

			case MobType.LEVEL_B_2: 
				Index = 8;
				break;
			case MobType.LEVEL_B_4: 
				Index = 9;
				break;
			case MobType.LEVEL_B_5: 
				Index = 10;
				break;
			case MobType.LEVEL_B_6: 
				Index = 11;
				break;
			case MobType.LEVEL_B_7: 
				Index = 12;
				break;
			case MobType.LEVEL_B_10: 
				Index = 13;
				break;
			case MobType.LEVEL_B_11: 
				Index = 14;
				break;

			case MobType.LEVEL_A_2: 
				Index = 15;
				break;
			case MobType.LEVEL_A_3: 
				Index = 16;
				break;
			case MobType.LEVEL_A_5: 
				Index = 17;
				break;
			case MobType.LEVEL_A_6: 
				Index = 18;
				break;
			case MobType.LEVEL_A_7: 
				Index = 19;
				break;
			case MobType.LEVEL_A_8: 
				Index = 20;
				break;
			case MobType.LEVEL_A_9: 
				Index = 21;
				break;
			case MobType.LEVEL_A_11: 
				Index = 22;
				break;

			case MobType.LEVEL_S_1: 
				Index = 23;
				break;
			case MobType.LEVEL_S_2: 
				Index = 24;
				break;
			case MobType.LEVEL_S_4: 
				Index = 25;
				break;
			case MobType.LEVEL_S_5: 
				Index = 26;
				break;

			default: 
			return;
		}

		// MeleeHitParticles needs at least 27 entries to reach the top slot.
		DoSpawn(MeleeHitParticles[Index], pos);
	}

	
	/// <summary>
	/// Red Skill Arrived To Enemy
	/// </summary>
	public void Skill_R_6_Arrived(Vector2 pos)
	{
		// SkillArrivedParticles slots 0 to 8 are spread over the skill methods below, each bound
		// to one fixed slot.
		DoSpawn(SkillArrivedParticles[0], pos);
	}

	/// <summary>
	/// Green Skill Arrived To Enemy
	/// </summary>
	public void Skill_G_6_Arrived(Vector2 pos)
	{
		DoSpawn(SkillArrivedParticles[1], pos);
	}

	
	/// <summary>
	/// Buff
	/// </summary>
	public void SpawnBuffSpdParticle(Vector2 pos)
	{
		DoSpawn(Buff_Speed, pos);
	}

	/// <summary>
	/// Buff
	/// </summary>
	public void SpawnBuffAtkParticle(Vector2 pos)
	{
		DoSpawn(Buff_Attack, pos);
	}
	/// <summary>
	/// Buff
	/// </summary>
	public void SpawnHealParticle(Vector2 pos)
	{
		DoSpawn(Buff_Heal, pos);
	}

	public void OnHealFinished(Vector2 pos)
	{
		DoSpawn(HealFinObj, pos);
	}

	/// <summary>
	/// Uses the Skill_BROWN_6_HEAL field rather than an array slot.
	/// </summary>
	public void Skill_BR_6(Vector2 pos)
	{
		DoSpawn(Skill_BROWN_6_HEAL, pos);
	}

	
	public void Skill_P_6(Vector2 pos)
	{
		DoSpawn(SkillArrivedParticles[2], pos);
	}

	public void Skill_B_6(Vector2 pos)
	{
		DoSpawn(SkillArrivedParticles[3], pos);
	}

	public void Skill_G_7_Arrived(Vector2 pos)
	{
		DoSpawn(SkillArrivedParticles[4], pos);
	}

	public void Skill_BROWN_8_Arrived(Vector2 pos)
	{
		DoSpawn(SkillArrivedParticles[5], pos);
	}
	
    public void SpawnRespawnParticle(Vector2 pos)
    {
        DoSpawn(RespawnParticle, pos);
    }

	public void Skill_G_9_Arrived(Vector2 pos)
	{
		DoSpawn(SkillArrivedParticles[6], pos);
	}

	public void Skill_P_9_Arrived(Vector2 pos)
	{
		DoSpawn(SkillArrivedParticles[7], pos);
	}

	/// <summary>
	/// Reads SkillArrivedParticles slot 8, a prefab separate from the P_10_ArrviedObj used by
	/// SpawnSkill_P_10_Arrived.
	/// </summary>
	public void Skill_P_10_Arrived(Vector2 pos)
	{
		DoSpawn(SkillArrivedParticles[8], pos);
	}

	/// <summary>
	/// Poof effects use their own fields, not SkillArrivedParticles.
	/// </summary>
	public void SpawnSkillP_8_Poof(Vector2 pos)
	{
		DoSpawn(Skill_P_8_Poof, pos);
	}


	public void SpawnSkill_BROWN_10_Poof(Vector2 pos)
	{
		DoSpawn(Skill_BROWN_10_Poof, pos);
	}

    public void RespawnSpawnerParticle(Vector2 pos)
    {
        DoSpawn(RespawnParticle_Spawner, pos);
    }

    public void SpawnHittedParticle(Vector2 pos)
    {
        DoSpawn(Particle_OnHitted, pos);
    }

	public void SpawnHitParticle(Vector2 pos, int index)
	{
		// The index is not checked here; it must fall within HitParticles.
		DoSpawn(HitParticles[index], pos);
	}


	public void SpawnSkill_Y_10_Arrived(Vector2 pos)
	{
		DoSpawn(Y_10_ArrivedObj, pos);
	}

	public void SpawnSkill_G_10_Arrived(Vector2 pos)
	{
		DoSpawn(G_10_ArrviedObj, pos);
	}

	public void SpawnSkill_B_10_Arrived(Vector2 pos)
	{
		DoSpawn(B_10_ArrviedObj, pos);
	}
	public void SpawnSkill_P_10_Arrived(Vector2 pos)
	{
		DoSpawn(P_10_ArrviedObj, pos);
	}

	/// <summary>
	/// Each boss effect spawns its own single prefab field.
	/// </summary>
	public void SpawnBossHealParticle(Vector2 pos)
	{
		DoSpawn(Boss_Heal, pos);
	}

	public void SpawnBossChagrgeParticle(Vector2 pos)
	{
		DoSpawn(Boss_Charge, pos);
	}

	public void SpawnBossDoAggro(Vector2 pos)
	{
		DoSpawn(Boss_Aggro, pos);
	}

	
	public void Particle_AttackOneArrived(Vector2 pos)
	{
		DoSpawn(Boss_AttackOneArrived, pos);
	}

	public void Particle_BossOnHeal(Vector2 pos)
	{
		DoSpawn(Boss_OnHealParticle, pos);
	}

	public void Particle_OnUsedTotem(Vector2 pos, int index)
	{
		// The index is not checked here; it must fall within TotemSkills.
		DoSpawn(TotemSkills[index], pos);
	}
}
