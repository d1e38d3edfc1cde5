/*
 * Spawns pooled missiles for regular monsters and bosses, and keeps a list of live missiles so
 * they can be cleared together. SpawnMissile and SpawnBossMissile map a monster or boss type to a
 * prefab transform through the two Return methods. They spawn that prefab from EZ_PoolManager at
 * the shooter's ShootPos and initialise it with the shooter, its target and the damage. Awake sets
 * the static Instance and subscribes DespawnAllMissiles to the fight reset and rebirth events.
 * OnDestroy removes both handlers. Missiles enter and leave the list through AddMissileOnList and
 * RemoveMissileOnList.
 */
using System.Collections.Generic;
using UnityEngine;
using EZ_Pooling;

public class MissileManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so the last instance to wake is the one other code reaches.
	/// </summary>
	public static MissileManager Instance;
    
    public MissileObject BossMissile_Type9;
    public MissileObject BossMissile_Type8;
    public MissileObject BossMissile_Type5;
    public MissileObject[] BossMissile_Type3;


    public MissileObject Missle_3;
	public MissileObject Missle_6;

	public MissileObject Missle_9;
	public MissileObject Missle_12;
	public MissileObject Missle_13;
	public MissileObject Missle_17;

	public MissileObject Missle_21;
	public MissileObject Missle_24;
	public MissileObject Missle_25;
	public MissileObject Missle_26;

    public MissileObject[] Missile_30;
    public MissileObject[] Missile_32;
	public MissileObject Missle_37;
	public MissileObject Missle_38;
	public MissileObject Missle_41;

    public MissileObject[] Missile_42;
    public MissileObject[] Missile_45;
	public MissileObject Missle_51;
	public MissileObject Missle_53;

	public MissileObject Missle_56;
	public MissileObject Missle_60;

	///////////////////////////////////////////////////////////////////////////
	public List<MissileObject> currentSpwanedMissile = new List<MissileObject>();


    void Awake () {
		Instance = this;
		// A fight reset and a rebirth both despawn every tracked missile.
		GameManager.OnResetFight += OnResetFight;

		GameManager.OnRebirth += DespawnAllMissiles;
	}
	void OnDestroy () {
		GameManager.OnResetFight -= OnResetFight;
		GameManager.OnRebirth -= DespawnAllMissiles;
	}
    private void OnResetFight()
    {
        DespawnAllMissiles();
    }

    public void DespawnAllMissiles()
    {
        // Iterating from the end keeps each index valid even if despawning removes entries from
        // the list. The list is then cleared in every case.
        for (int i = currentSpwanedMissile.Count - 1; i >= 0; i--)
        {
            GameManager.SetDespawn(currentSpwanedMissile[i].myTransform);
        }
        currentSpwanedMissile.Clear();
    }

	public void AddMissileOnList(MissileObject missile)
	{
		// The Contains check stops a missile from being listed twice. The check is a linear scan
		// of the list.
		if (!currentSpwanedMissile.Contains(missile))
		{
			currentSpwanedMissile.Add(missile);
		}
	}

	public void RemoveMissileOnList(MissileObject missile)
	{
		if (currentSpwanedMissile.Contains(missile))
		{
			currentSpwanedMissile.Remove(missile);
		}
	}

	/// <summary>
	/// The missile starts at the shooter's ShootPos, is aimed at the shooter's targetMob and
	/// carries dmg.
	/// </summary>
	public void SpawnMissile(LivingEntity standardMob, MobType myType,float dmg)
	{
		Vector2 shootStartPos = standardMob.ShootPos.position;
		MissileObject missile = EZ_PoolManager.Spawn (ReturnMissileTransform(myType), shootStartPos, Quaternion.identity).GetComponent<MissileObject>();
		missile.Init(shootStartPos, standardMob,standardMob.targetMob, dmg);
	}
	public void SpawnBossMissile(LivingEntity standardMob, BossType bossType,float dmg)
	{
		Vector2 shootStartPos = standardMob.ShootPos.position;
        MissileObject missile = EZ_PoolManager.Spawn(ReturnBossMissileTransform(bossType), shootStartPos, Quaternion.identity).GetComponent<MissileObject>();
        missile.Init(shootStartPos, standardMob, standardMob.targetMob, dmg);
    }

    private Transform ReturnBossMissileTransform(BossType type)
    {
        Transform target = null;
        switch (type)
		{
            case BossType.TYPE_3:
                // Random.Range with int bounds excludes the upper bound, so each of the boss's
                // variants can be picked. The array must not be empty.
                target = BossMissile_Type3[Random.Range(0, BossMissile_Type3.Length)].myTransform;
                break;
            case BossType.TYPE_5:
                target = BossMissile_Type5.myTransform;
                break;
            case BossType.TYPE_8:
                target = BossMissile_Type8.myTransform;
                break;
            case BossType.TYPE_9:
                target = BossMissile_Type9.myTransform;
                break;

        }
        // Boss types not listed in the switch return null.
        return target;
    }
	private Transform ReturnMissileTransform(MobType type)
	{
		Transform target = null;
        // Only the listed monster types have a missile prefab. For example, LEVEL_B_1 picks a
        // random entry of Missile_30, and any other unlisted type returns null.
        switch (type)
        {
            case MobType.LEVEL_E_3:
                target = Missle_3.myTransform;
                break;
            case MobType.LEVEL_E_6:
                target = Missle_6.myTransform;
                break;
            case MobType.LEVEL_D_3:
                target = Missle_9.myTransform;
                break;
            case MobType.LEVEL_D_7:
                target = Missle_12.myTransform;
                break;
            case MobType.LEVEL_D_8:
                target = Missle_13.myTransform;
                break;
            case MobType.LEVEL_D_12:
                target = Missle_17.myTransform;
                break;
            case MobType.LEVEL_C_4:
                target = Missle_21.myTransform;
                break;
            case MobType.LEVEL_C_7:
                target = Missle_24.myTransform;
                break;
            case MobType.LEVEL_C_8:
                target = Missle_25.myTransform;
                break;
            case MobType.LEVEL_C_9:
                target = Missle_26.myTransform;
                break;
            case MobType.LEVEL_B_1:
                target = Missile_30[Random.Range(0, Missile_30.Length)].myTransform;
                break;
            case MobType.LEVEL_B_3:
                target = Missile_32[Random.Range(0, Missile_32.Length)].myTransform;
                break;
            case MobType.LEVEL_B_8:
                target = Missle_37.myTransform;
                break;
            case MobType.LEVEL_B_9:
                target = Missle_38.myTransform;
                break;
            case MobType.LEVEL_B_12:
                target = Missle_41.myTransform;
                break;
            case MobType.LEVEL_A_1:
                target = Missile_42[Random.Range(0, Missile_42.Length)].myTransform;
                break;
            case MobType.LEVEL_A_4:
                target = Missile_45[Random.Range(0, Missile_45.Length)].myTransform;
                break;
            case MobType.LEVEL_A_10:
                target = Missle_51.myTransform;
                break;
            case MobType.LEVEL_A_12:
                target = Missle_53.myTransform;
                break;
            case MobType.LEVEL_S_3:
                target = Missle_56.myTransform;
                break;
            case MobType.LEVEL_S_6:
                target = Missle_60.myTransform;
                break;
        }
        return target;
    }


}
