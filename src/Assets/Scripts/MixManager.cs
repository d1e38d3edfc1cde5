/*
 * Tracks the monsters on the field and how many of each type exist, and saves those counts with
 * ObscuredPrefs under keys made of "MobCounts" plus the type index. At Start it rebuilds the field
 * by spawning each saved count through SpawnFromDB, which uses the pool but does not save. Gacha,
 * purchase and combine spawns go through DoSpawn, which spawns from the pool, saves that index's
 * count, rebuilds the grid boxes and refreshes the race counters. A type index below
 * Enums.MinusLevel1MobsIndex selects E_ClassMobs directly; a higher one selects Mobs at the index
 * minus that constant.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MixManager : MonoBehaviour {

    public static MixManager Instance;


    public Toggles ToggleScrpit;

    [Space(20)]
    public Sprite[] MobSprites;

    /// <summary>
    /// Live monsters, added and removed through AddOnMobList and RemoveOnMobList without
    /// duplicates; rebirth, re-init, damage upgrades and race counts all walk this list.
    /// </summary>
    public List<Monster> CurrentSpawnedMonster = new List<Monster>();
    /// <summary>
    /// One count per MobType value, indexed by type index; each slot is saved and loaded under its
    /// own key.
    /// </summary>
    public int[] MobCounts;

    public Color DisableColor;
    public Color ShadowInColor = new Color(0,0,0,0.25f);
    //===================PREFAB===============//
    [Header("Prefabs")]
    public Transform[] E_ClassMobs;
    public Transform[] D_ClassMobs;
    public Transform[] C_ClassMobs;
    public Transform[] B_ClassMobs;
    public Transform[] A_ClassMobs;
    public Transform[] S_ClassMobs;

    /// <summary>
    /// Prefabs for type indices at or above Enums.MinusLevel1MobsIndex, stored at the index minus
    /// that constant; if the constant were 10, type index 13 would read Mobs[3].
    /// </summary>
    public Transform[] Mobs;

    //===================COLORS================//

    public Color MixColumnSelectedColor;
    public Color MixColumnDefaultColor;
    public Color WhiteClearColor;

    public Text[] mobRaceCountTexts;

    public int LastestCombineIndex = 0;

    public GetNewCharacterPanel NewCharacterPanel;

    [Header("TESTSETSETSETSETSETESSETSETETS")]
    public Dropdown TESTDROPDOWN;

//====================DB=================//
    [Header("DB String")]
    string MobCountsDB = "MobCounts";
    /// <summary>
    /// Type index bought by TESTPURCHASE; TESTVALUECHANGE sets it to the dropdown value plus 30, so
    /// the first option gives 30.
    /// </summary>
    int TESTINDEX = 30;
    /// <summary>
    /// MobCounts must exist before Start calls LoadAllMonstersFromDB, so it is sized here from the
    /// MobType enum.
    /// </summary>
    void Awake()
    {
        Instance = this;
        MobCounts = new int[System.Enum.GetValues(typeof(MobType)).Length];
        GameManager.OnRebirth += OnRebirth;
    }
    void OnDestroy()
    {
        GameManager.OnRebirth -= OnRebirth;
    }
    void Start()
    {
        LoadAllMonstersFromDB();
    }

    /// <summary>
    /// CountText메니저 업데이트
    /// </summary>
    public void GetSetMonsterRaceCounts()
    {
        // Tallies live monsters by race into six slots, so GetMyRaceIndex must return 0 to 5;
        // three live monsters of race 2 make text slot 2 read "x 3".
        int[] counts = new int[6];

        //리스트돌면서 해당 타입 인덱스 더하기
        for (int i = 0; i < CurrentSpawnedMonster.Count; i++)
        {
            counts[CurrentSpawnedMonster[i].GetMyRaceIndex()] += 1;
        }

        for (int i = 0; i < mobRaceCountTexts.Length; i++)
        {
            mobRaceCountTexts[i].text = string.Format("x {0}", counts[i]);
        }
    }

    /// <summary>
    /// PreMix
    /// </summary>
    void OnRebirth()
    {

        // Walking backward keeps the loop valid even if despawning removes entries from this list;
        // Clear then empties it regardless.
        for (int i = CurrentSpawnedMonster.Count - 1; i >= 0; i--)
        {
            GameManager.SetDespawn(CurrentSpawnedMonster[i].myTransform);
        }
        CurrentSpawnedMonster.Clear();


        SaveAllMonstersToDB();

        // Integer Random.Range excludes its upper bound, so any E_ClassMobs slot can be drawn; the
        // array must not be empty.
        SpawnByRandomGacha(Random.Range(0, E_ClassMobs.Length));
    }
   /// <summary>
   /// 뽑기로 하나 생성
   /// </summary>
    public void SpawnByRandomGacha(int index)
    {
        Transform tp = E_ClassMobs[index];
        Monster mob = tp.GetComponent<Monster>();
        // Flying or missile-attacking monsters spawn behind the player head, the rest in front.
        bool isFlyingMob = mob.myMoveType.Equals(MoveType.FLYING) || mob.myAttackType.Equals(AttackType.Missile);
        DoSpawn(index, E_ClassMobs[index], returnRanSpawnPos(isFlyingMob));
        CheckGetNewChr(index);
    }

    public void ReInitAll()
    {
        for (int i = CurrentSpawnedMonster.Count-1; i >=0 ; i--)
        {
            CurrentSpawnedMonster[i].Init(true);
        }
    }

    /// <summary>
    /// 불러온거 생성
    /// </summary>
    public void SpawnCombineAmeba(int index)
    {
        // Only the Mobs array is read, so the index must be at or above
        // Enums.MinusLevel1MobsIndex, as combine results are.
        int idx = index - Enums.MinusLevel1MobsIndex;
        Transform tp = Mobs[idx];
        Monster mob = tp.GetComponent<Monster>();
        bool isFlyingMob = mob.myMoveType.Equals(MoveType.FLYING) || mob.myAttackType.Equals(AttackType.Missile);
        
        DoSpawn(index, Mobs[idx],returnRanSpawnPos(isFlyingMob));

        UIManager.Instance.OnInvideComplete();
        FightManager.Instance.CheckAndSetPlayerHPGage();
    }

    /// <summary>
    /// 정보입력시 생성
    /// </summary>
    public void SpawnByIndex(int index)
    {
        CheckGetNewChr(index);

        bool isEClassMob = index < Enums.MinusLevel1MobsIndex;
        int idx = index - Enums.MinusLevel1MobsIndex;
        Transform tp = isEClassMob ? E_ClassMobs[index] : Mobs[idx];
        Monster mob = tp.GetComponent<Monster>();
        bool isFlyingMob = mob.myMoveType.Equals(MoveType.FLYING) || mob.myAttackType.Equals(AttackType.Missile);

        DoSpawn(index, tp, returnRanSpawnPos(isFlyingMob));
    }

    /// <summary>
    /// DB에서 불러온경우 스폰
    /// </summary>
    public void SpawnFromDB(int index)
    {
        // Spawns from the pool directly, skipping DoSpawn's save and the new-character check, but
        // still rebuilds grid boxes and race counts on every call.
        bool isEClassMob = index < Enums.MinusLevel1MobsIndex;
        int idx = index - Enums.MinusLevel1MobsIndex;
        Transform tp = isEClassMob ? E_ClassMobs[index] : Mobs[idx];

        Monster mob = tp.GetComponent<Monster>();
        bool isFlyingMob = mob.myMoveType.Equals(MoveType.FLYING) || mob.myAttackType.Equals(AttackType.Missile);

        EZ_Pooling.EZ_PoolManager.Spawn(tp, returnRanSpawnPos(isFlyingMob), Quaternion.identity);
        MixDragHandler.Instance.SpawnGridBoxes();
        Instance.GetSetMonsterRaceCounts();
    }

    Vector2 returnRanSpawnPos(bool isFlyingMob)
    {
        Transform target = FightManager.Instance.playerHeadObj.myTransform;

        // The offset lies between 0 and 1.6. With the head at x 5 and an offset of 0.6, a flying
        // monster lands at x 4.4 and a ground one at 5.6; y comes from GameManager.GetMaxY at that
        // point.
        float RanRange = 2 * (Random.Range(0.0f, 0.8f));
        float posX =isFlyingMob ? target.position.x - RanRange : target.position.x + RanRange;
        float posY = target.position.y;
        Vector2 posXY = new Vector2(posX, posY);

        return new Vector2(posXY.x, GameManager.GetMaxY(posXY));
    }

    /// <summary>
    /// 몬스터 스폰 후 저장
    /// </summary>
    void DoSpawn(int index,Transform tp, Vector2 pos)
    {
        // Spawns first, then saves the count held at this index, rebuilds the drag grid and
        // refreshes the race counters.
        EZ_Pooling.EZ_PoolManager.Spawn(tp, pos, Quaternion.identity);

        SaveMobCountByIndex(index);
        MixDragHandler.Instance.SpawnGridBoxes();
        Instance.GetSetMonsterRaceCounts();
    }

	public void AddOnMobList(Monster mob)
    {
        if (!CurrentSpawnedMonster.Contains(mob))
        {
            CurrentSpawnedMonster.Add(mob);
        }
    }

    public void RemoveOnMobList(Monster mob)
    {
        if (CurrentSpawnedMonster.Contains(mob))
        {
            CurrentSpawnedMonster.Remove(mob);
        }
    }


    public void DoMixAmeba(Monster mob)
    {
        // Only despawns; DoCombine takes the monster off the list before calling this.
        GameManager.SetDespawn(mob.myTransform);
    }

	/// <summary>
	/// 몬스터 수 증감
	/// </summary>
	public void AddMobCount(int index, bool add)
	{
        // Changes this type's count and the global supply count together, then updates the supply
        // text; nothing is saved here.
        if (add)
        {
            Instance.MobCounts[index]++;
            DataManager.CurrentSupplyCount++;
        }
			
		else
        {
            Instance.MobCounts[index]--;
            DataManager.CurrentSupplyCount--;
        }

        UIManager.Instance.SetSupplyText();



	}


	public void FadeOutAllPieces(BodyPieces[] pieces, float t)
	{
		for (int i = 0; i < pieces.Length; i++)
		{
			// Kills running tweens without completing them, so each fade starts from the current
			// colour; shadow pieces go fully clear, the rest to WhiteClearColor.
			pieces[i].myRender.DOKill(false);
			pieces[i].myRender.DOColor(pieces[i].isShadow ? Color.clear : WhiteClearColor , t).SetEase(Ease.OutQuint);
		}
	}

	public void DoCombine(Monster mobA, Monster mobB)
	{
		// Only mobA's star level picks the next class; mobB's level is not read.
		int currentMobStarCount = mobA.myStarLevel;

		RemoveOnMobList(mobA);
		RemoveOnMobList(mobB);

		Transform tpMob = GetNextRandomMobs(currentMobStarCount);


		int index = tpMob.GetComponent<Monster>().GetMyTypeIndex(); //조합으로 새로 생긴 개체의 타입인덱스

		LastestCombineIndex = index;

		CheckGetNewChr(index);

		DoMixAmeba(mobA);
		DoMixAmeba(mobB);
		SpawnCombineAmeba(index);
		FightManager.Instance.CheckAndSetPlayerHPGage();
	}

	//다음단계에서 나올 타입을 별의 갯수로 판단해 public mobs 에서 해당 조각을 리턴해준다.
	Transform GetNextRandomMobs(int currentStarCount)
	{
		// Star level 1 draws a random D-class prefab, and each level up to 5 steps one class
		// higher, ending at S; any other level returns null.
		Transform mob = null;

		switch(currentStarCount)
		{
			case 1: 
			mob = D_ClassMobs[Random.Range(0, D_ClassMobs.Length)];
				break;
			case 2: 
			mob = C_ClassMobs[Random.Range(0, C_ClassMobs.Length)];
				break;
			case 3: 
			mob = B_ClassMobs[Random.Range(0, B_ClassMobs.Length)];
				break;
			case 4: 
			mob = A_ClassMobs[Random.Range(0, A_ClassMobs.Length)];
				break;
			case 5: 
			mob = S_ClassMobs[Random.Range(0, S_ClassMobs.Length)];
				break;
		}

		return mob;
	}

    //새로 불러온 몬스터인지 체크한다.
    void CheckGetNewChr(int index)
    {
        // The key "CHR" plus the index is the seen flag, "CHR7" for index 7; only its first
        // absence marks the dictionary icon new, sets the flag and opens the panel.
        if (ObscuredPrefs.HasKey("CHR" + index))
            return;

        DictionaryManager.Instance.SetNewIcon(true, index);
        ObscuredPrefs.SetBool("CHR" + index, true);
        NewCharacterPanel.SetEnable(index);
    }
    public void OnApplicationQuit()
    {
        SaveAllMonstersToDB();
    }
    public void SaveAllMonstersToDB()
    {
        for (int i = 0; i < MobCounts.Length; i++)
        {
            ObscuredPrefs.SetInt(MobCountsDB + i, MobCounts[i]);
        }
    }

    public void SaveMobCountByIndex(int index)
    {
        ObscuredPrefs.SetInt(MobCountsDB + index, MobCounts[index]);
    }

    void LoadAllMonstersFromDB()
    {
        for (int i = 0; i < MobCounts.Length; i++)
        {
            // A missing key reads as 0 and spawns nothing; a stored 3 spawns three copies of that
            // type.
            int loadedCount = ObscuredPrefs.GetInt(MobCountsDB + i, 0);

            for (int j = 0; j < loadedCount; j++)
            {
                SpawnFromDB(i);
            }
        }

        GetSetMonsterRaceCounts();
    }

    /// <summary>
    /// 인덱스에 해당하는 몬스터 정보를 리턴합니다.
    /// </summary>
    public Monster ReturnCorrectMob(int index)
    {
        // Uses the same index split as the spawn paths and returns the prefab's Monster component,
        // not a live instance.
        if (index < Enums.MinusLevel1MobsIndex)
        {
            return E_ClassMobs[index].GetComponent<Monster>();
        }
        else
        {
            int idx = index - Enums.MinusLevel1MobsIndex;
            return Mobs[idx].GetComponent<Monster>();

        }
    }

    public void SetAllDamageUpgrade()
    {
        for (int i = 0; i < CurrentSpawnedMonster.Count; i++)
        {
            CurrentSpawnedMonster[i].OnUpgradeDamage();
        }
    }

    public void TESTPURCHASE()
    {
        SpawnByIndex(TESTINDEX);
    }

    public void TESTVALUECHANGE()
    {
        TESTINDEX = TESTDROPDOWN.value + 30;
    }


}
