/*
 * Spawns pooled damage and MISS labels and tracks the live ones so a rebirth can remove them all.
 * The spawn methods write the damage and position into the public fields before calling
 * EZ_PoolManager.Spawn, and DamageText3D reads those fields in OnSpawned. The fields therefore
 * hold only the latest call's values. Each label adds and removes itself through AddOnList and
 * RemoveOnList. The rebirth handler is subscribed in Awake and unsubscribed in OnDestroy, so a
 * destroyed manager is not called.
 */
using System.Collections.Generic;
using UnityEngine;
using EZ_Pooling;

public class DamageTextManager : MonoBehaviour {
    public static DamageTextManager Instance;
    public List<DamageText3D> currentSpawnedDamageText = new List<DamageText3D>();
    public Transform dmgText_Player, dmgText_Enemy, dmgText_Skill, dmgText_NoLimit;
    
    public Vector3 tempPos;
    public float Damage;

    private void Awake()
    {
        Instance = this;
        GameManager.OnRebirth += OnRebirth;
    }
    private void OnDestroy()
    {
        GameManager.OnRebirth -= OnRebirth;
    }

    //리셋.
    private void OnRebirth()
    {
        // Walks from the end so the loop still works if a despawn shortens the list.
        for (int i = currentSpawnedDamageText.Count - 1; i >= 0; i--)
        {
            GameManager.SetDespawn(currentSpawnedDamageText[i].transform);
        }

        // Clears the list even if a despawned label did not remove itself.
        currentSpawnedDamageText.Clear();
    }

    public void AddOnList(DamageText3D txt)
    {
        // The Contains check keeps each label in the list at most once.
        if (currentSpawnedDamageText.Contains(txt) == false)
        {
            currentSpawnedDamageText.Add(txt);
        }
    }

    public void RemoveOnList(DamageText3D txt)
    {
        if (currentSpawnedDamageText.Contains(txt))
        {
            currentSpawnedDamageText.Remove(txt);
        }
    }

    //3어쩌고 스폰
    public void SpawnDamageText(float damage, Vector3 pos, int type)
    {
        Damage = damage;
        tempPos = pos;
        EZ_PoolManager.Spawn(returnType(type), pos, Quaternion.identity);
    }

    //MISS 스폰
    public void SpawnNoLimitText(Vector3 pos)
    {
        // Damage is left as the previous value, since a MISS label does not display it.
        tempPos = pos;
        EZ_PoolManager.Spawn(dmgText_NoLimit, pos, Quaternion.identity);
    }

    private Transform returnType(int index)
    {
        // Any index other than the three DamageType values leaves this null, and SpawnDamageText
        // passes that null to Spawn unchanged.
        Transform returnValue = null;

        switch (index)
        {
            case (int)DamageType.enemy:
                returnValue = dmgText_Enemy;
                break;
            case (int)DamageType.player:
                returnValue = dmgText_Player;
                break;
            case (int)DamageType.skill:
                returnValue = dmgText_Skill;
                break;
        }

        return returnValue;
    }
}
