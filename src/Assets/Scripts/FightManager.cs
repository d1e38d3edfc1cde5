/*
 * Runs the stage loop as a small state machine driven from Update. While waiting, it starts a
 * stage once the player has a monster on the field, spawns enemies scaled by the stage type, and
 * switches to battle after a movement delay. Each battle frame checks whether either side still
 * has a living member and hands off to a clear or lose coroutine. Those coroutines move the stage
 * counter up or down, play a sound and a notice, then return to waiting after a pause. The enemy
 * list is filled from outside through AddOnBossList and emptied on loss and rebirth, and both HP
 * gauges and head positions are recomputed from summed health whenever damage is reported.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 스테이지 진행 : 적 소환 -> 전투 -> 클리어 / 패배 -> 다음 스테이지
/// </summary>
public class FightManager : MonoBehaviour
{
    public static FightManager Instance;

    public bool StartFight;
    /// <summary>
    /// Set from outside; while it is true, Update does nothing as long as RebirthManager reports a
    /// rebirth in progress, then clears the flag and carries on in the same frame.
    /// </summary>
    public bool needWating;

    /// <summary>
    /// Only Wait and Battle do work in Update; Movement and Animation are left only by the
    /// coroutines that set them.
    /// </summary>
    StageChallengeState CurrentState;
    StageTypes CurrentStageType;

    public List<Boss> bossMobList = new List<Boss>();

    public PlayerHead playerHeadObj;
    public EnemyHead BossHeadObj;
    public Transform PoolingManager;

    [Header("Enemy Prefabs")]
    public Transform[] NormalMobs;
    public Transform[] BossMobs;
    int NormalMobCount = 3;
    float EnemySpacingX = 1.25f;

    [Header("HP Gages")]
    public Image PlayerHPGage;
    public Image EnemyHPGage;

    float MovementTime = 1f;
    float NoticeTime = 2f;

    /// <summary>
    /// Last computed HP fractions (0..1) of each side, kept so that an update of either gauge can
    /// reposition both heads.
    /// </summary>
    float PlayerPercentage = 1;
    float EnemyPercentage = 1;

    void Awake()
    {
        Instance = this;
        GameManager.OnRebirth += OnRebirth;
        CurrentState = StageChallengeState.StageChallenge_Wait;
    }
    void OnDestroy()
    {
        GameManager.OnRebirth -= OnRebirth;
    }

    void Update()
    {
        if (needWating)
        {
            // 환생 연출 중에는 대기
            if (RebirthManager.Instance.isRebirthing) return;
            needWating = false;
        }

        switch (CurrentState)
        {
            case StageChallengeState.StageChallenge_Wait:
                // A stage starts only once the player has at least one spawned monster.
                if (MixManager.Instance.CurrentSpawnedMonster.Count > 0)
                {
                    StartStage();
                }
                break;
            case StageChallengeState.StageChallenge_Battle:
                CheckFight();
                break;
        }
    }

    public StageTypes GetStageType(int stage)
    {
        // The stage is zero-based: stage 9 gives number 10 (BigBoss), stage 4 gives 5 (Boss), and
        // stages 2 and 7 give 3 and 8 (MiddleBoss). The multiple-of-10 test must come first, since
        // every multiple of 10 is also a multiple of 5.
        int number = stage + 1;
        if (number % 10 == 0) return StageTypes.BigBoss;
        if (number % 5 == 0) return StageTypes.Boss;
        if (number % 5 == 3) return StageTypes.MiddleBoss;
        return StageTypes.Normal;
    }

    float GetStagePow(StageTypes type)
    {
        switch (type)
        {
            case StageTypes.MiddleBoss:
                return Enums.MiddleBoss_Pow;
            case StageTypes.Boss:
                return Enums.Boss_Pow;
            case StageTypes.BigBoss:
                return Enums.BigBoss_Pow;
        }
        // Normal stages keep the base stats.
        return 1f;
    }

    void StartStage()
    {
        CurrentStageType = GetStageType(DataManager.CurrentStage);
        UIManager.Instance.SetStageText();
        UIManager.Instance.SetBossText(CurrentStageType == StageTypes.Boss || CurrentStageType == StageTypes.BigBoss);

        float pow = GetStagePow(CurrentStageType);
        // Both stats come from the zero-based stage number and are rounded after scaling, so a
        // Boss stage multiplies the normal-mob base values by Boss_Pow.
        float hp = Mathf.Round(Enums.returnNormalMobHp(DataManager.CurrentStage) * pow);
        float damage = Mathf.Round(Enums.returnNormalMobDamage(DataManager.CurrentStage) * pow);

        bool isNormal = CurrentStageType == StageTypes.Normal;
        Transform[] kinds = isNormal ? NormalMobs : BossMobs;
        // Normal stages spawn three enemies picked at random from NormalMobs; every boss stage
        // spawns a single one from BossMobs.
        int count = isNormal ? NormalMobCount : 1;

        for (int i = 0; i < count; i++)
        {
            // Enemies line up to the right of the enemy head, at x offsets 0, 1.25 and 2.5 for
            // three normal mobs.
            Vector2 pos = (Vector2)BossHeadObj.myTransform.position + new Vector2(i * EnemySpacingX, 0);
            Boss boss = EZ_Pooling.EZ_PoolManager.Spawn(kinds[Random.Range(0, kinds.Length)], pos, Quaternion.identity).GetComponent<Boss>();
            boss.InitBoss(damage, hp);
            boss.startHealth = hp;
            boss.TempMaxHealth = hp;
            // Skill damage is twice the stage damage, rounded again.
            boss.SkillDamage = GameManager.ReturnSkillDamage(damage, 2f);
            boss.BossTypeIndex = (int)CurrentStageType;
        }

        CheckAndSetEnemyHPGage();
        CheckAndSetPlayerHPGage();

        // Leaving Wait at once keeps Update from starting the stage a second time during the
        // MovementTime delay.
        CurrentState = StageChallengeState.StageChallenge_Movement;
        // Because it is started by name, StopAllCoroutines in OnRebirth also cancels a start that
        // is still pending.
        StartCoroutine("DelayStartFight");
    }

    IEnumerator DelayStartFight()
    {
        yield return new WaitForSeconds(MovementTime);
        StartFight = true;
        CurrentState = StageChallengeState.StageChallenge_Battle;
    }

    void CheckFight()
    {
        // Clear is tested first, so if both sides are down in the same frame the stage counts as
        // cleared; an empty enemy list also counts as cleared.
        if (GetRandomBoss() == null)
        {
            StartCoroutine("OnStageClear");
        }
        else if (GetRandomMonster() == null)
        {
            StartCoroutine("OnStageLose");
        }
    }

    IEnumerator OnStageClear()
    {
        StartFight = false;
        // Switching to Animation right away stops CheckFight from starting this coroutine again on
        // the next frame.
        CurrentState = StageChallengeState.StageChallenge_Animation;

        if (CurrentStageType == StageTypes.Normal)
            SoundManager.Instacne.OnClearNormalStage();
        else
            SoundManager.Instacne.ClearBoss();

        UIManager.Instance.NoticeBox.DoNotice(true, 0.3f, 0.3f, 1f);
        // The stage advances before the notice wait, so the stage text already shows the next
        // stage during the pause.
        DataManager.SetStage(DataManager.CurrentStage + 1);
        UIManager.Instance.SetStageText();

        yield return new WaitForSeconds(NoticeTime);

        SoundManager.Instacne.OnNextStage();
        // 버프 남은 시간은 다음 스테이지에도 유지
        List<Monster> mobs = MixManager.Instance.CurrentSpawnedMonster;
        // Timers are read by index before ReInitAll and written back by index afterwards, which
        // relies on the list holding the same monsters in the same order after ReInitAll.
        List<float> atk = mobs.ConvertAll(m => m.currentBuffAtkTime), spd = mobs.ConvertAll(m => m.currentBuffSpdTime);
        MixManager.Instance.ReInitAll();
        for (int i = 0; i < mobs.Count; i++)
        {
            mobs[i].currentBuffAtkTime = atk[i];
            mobs[i].currentBuffSpdTime = spd[i];
        }
        CurrentState = StageChallengeState.StageChallenge_Wait;
    }

    IEnumerator OnStageLose()
    {
        StartFight = false;
        CurrentState = StageChallengeState.StageChallenge_Animation;

        SoundManager.Instacne.OnLosedGame();
        UIManager.Instance.NoticeBox.DoNotice(false, 0.3f, 0.3f, 1f);
        // A loss drops back one stage, but never below stage 0.
        if (DataManager.CurrentStage > 0)
        {
            DataManager.SetStage(DataManager.CurrentStage - 1);
        }
        UIManager.Instance.SetStageText();

        // Actions are cancelled and the reset event is fired before the enemies are despawned; the
        // player's monsters are reinitialised only after the notice wait.
        DoCancleAll();
        if (GameManager.OnResetFight != null)
        {
            GameManager.OnResetFight();
        }
        DespawnAllBosses();

        yield return new WaitForSeconds(NoticeTime);

        MixManager.Instance.ReInitAll();
        CurrentState = StageChallengeState.StageChallenge_Wait;
    }

    void OnRebirth()
    {
        // Stops any pending start, clear or lose coroutine, so none of them can change the state
        // or the stage after the stage is reset to 0.
        StopAllCoroutines();
        StartFight = false;
        DespawnAllBosses();
        DataManager.SetStage(0);
        UIManager.Instance.SetStageText();
        UIManager.Instance.SetBossText(false);
        CurrentState = StageChallengeState.StageChallenge_Wait;
    }

    void DoCancleAll()
    {
        for (int i = 0; i < MixManager.Instance.CurrentSpawnedMonster.Count; i++)
        {
            MixManager.Instance.CurrentSpawnedMonster[i].DoCancleAll();
        }
        for (int i = 0; i < bossMobList.Count; i++)
        {
            bossMobList[i].DoCancleAll();
        }
    }

    void DespawnAllBosses()
    {
        // Walking from the end keeps the loop correct even if a despawn removes its boss from this
        // list through RemoveOnBossList.
        for (int i = bossMobList.Count - 1; i >= 0; i--)
        {
            GameManager.SetDespawn(bossMobList[i].myTransform);
        }
        bossMobList.Clear();
    }

    public void AddOnBossList(Boss boss)
    {
        // Duplicates are ignored, so each boss counts once in the gauge sums and in the alive
        // checks.
        if (!bossMobList.Contains(boss))
        {
            bossMobList.Add(boss);
        }
    }

    public void RemoveOnBossList(Boss boss)
    {
        if (bossMobList.Contains(boss))
        {
            bossMobList.Remove(boss);
        }
    }

    public Boss GetRandomBoss()
    {
        return GetRandomAlive(bossMobList);
    }

    public Monster GetRandomMonster()
    {
        return GetRandomAlive(MixManager.Instance.CurrentSpawnedMonster);
    }

    /// <summary>
    /// Returns null when no entry is alive, including for an empty list; CheckFight uses that null
    /// as its end-of-fight test.
    /// </summary>
    T GetRandomAlive<T>(List<T> list) where T : LivingEntity
    {
        List<T> alive = new List<T>();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].isAlive) alive.Add(list[i]);
        }
        return alive.Count > 0 ? alive[Random.Range(0, alive.Count)] : null;
    }

    /// <summary>
    /// The damage value is unused; the gauge is recomputed from current health.
    /// </summary>
    public void ReceiveDamage(float damage)
    {
        CheckAndSetPlayerHPGage();
    }

    public void BossReceiveDamage(float damage)
    {
        CheckAndSetEnemyHPGage();
    }

    public void CheckAndSetPlayerHPGage()
    {
        PlayerPercentage = ReturnHPPercentage(MixManager.Instance.CurrentSpawnedMonster);
        PlayerHPGage.fillAmount = PlayerPercentage;
        SetHeadsDistance();
    }

    public void CheckAndSetEnemyHPGage()
    {
        EnemyPercentage = ReturnHPPercentage(bossMobList);
        EnemyHPGage.fillAmount = EnemyPercentage;
        SetHeadsDistance();
    }

    /// <summary>
    /// Sums health over summed TempMaxHealth: mobs at 30/100 and 50/100 give 80/200 = 0.4. An empty
    /// list gives 0.
    /// </summary>
    float ReturnHPPercentage<T>(List<T> list) where T : LivingEntity
    {
        float hp = 0;
        float maxHp = 0;
        for (int i = 0; i < list.Count; i++)
        {
            hp += list[i].health;
            maxHp += list[i].TempMaxHealth;
        }
        return maxHp > 0 ? Mathf.Clamp01(hp / maxHp) : 0;
    }

    /// <summary>
    /// 양쪽 체력 비율로 헤드 위치 설정
    /// </summary>
    public void SetHeadsDistance()
    {
        // Player 0.4 and enemy 0.6 give a total of 1.0, so the player head gets 0.4 and the enemy
        // head 0.6; if both are 0, each head gets 0.5.
        float total = PlayerPercentage + EnemyPercentage;
        float percentage = total > 0 ? PlayerPercentage / total : 0.5f;
        playerHeadObj.SetX(percentage);
        BossHeadObj.SetX(1 - percentage);
    }
}
