/*
 * Keeps six per-race upgrade levels, saved in ObscuredPrefs under "RaceLevels" plus the index.
 * Awake loads the levels, and Start derives each cost, writes the damage and HP bonuses into
 * Enums' static arrays and refreshes the matching column. A purchase checks the tutorial and gold,
 * pays, raises the level, saves it and reapplies bonuses, then has MixManager refresh damage.
 * OnRebirth zeroes every level and rebuilds everything.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

public class UpgradeManager : MonoBehaviour
{

    public static UpgradeManager Instance;

	public UpgradeColumn RedColumn;
	public UpgradeColumn YellowColumn;
	public UpgradeColumn GreenColumn;
	public UpgradeColumn BrownColumn;
	public UpgradeColumn PurpleColumn;
	public UpgradeColumn BlueColumn;

	/// <summary>
	/// Index 0–5 maps to the Red, Yellow, Green, Brown, Purple and Blue columns; both arrays must
	/// stay the same length because loops bounded by one index the other.
	/// </summary>
	[HideInInspector]public int[] CurrentRaceCosts = new int[6];
	public int[] CurrentRaceLevels = new int[6];

	[Header("DB String")]
	private string DB_RaceLevels = "RaceLevels";

	void Awake()
	{
		Instance = this;
        GameManager.OnRebirth += OnRebirth;
		for (int i = 0; i < CurrentRaceCosts.Length; i++)
		{
			// A level with no saved key starts at 0.
			CurrentRaceLevels[i] = ObscuredPrefs.HasKey(DB_RaceLevels+i) ? ObscuredPrefs.GetInt(DB_RaceLevels+i) : 0;
		}
	}
	void OnDestroy()
	{
		GameManager.OnRebirth -= OnRebirth;
	}

    /// <summary>
    /// Levels are zeroed before InitAll so costs and bonuses return to their base values.
    /// </summary>
    void OnRebirth()
    {
        for (int i = 0; i < CurrentRaceCosts.Length; i++)
        {
            CurrentRaceLevels[i] = 0;
            ObscuredPrefs.SetInt(DB_RaceLevels + i, 0);
        }
        InitAll();
    }
	void Start()
	{
		InitAll();
	}
	private void InitAll()
	{
		SetCostAll();

		for (int i = 0; i < CurrentRaceCosts.Length; i++)
		{
			SetRaceUpgrades(i);
			switch(i)
			{
				case 0:
					SetRedUpgrade();
					break;
				case 1:
					SetYellowUpgrade();
					break;
				case 2:
					SetGreenUpgrade();
					break;
				case 3:
					SetBrownUpgrade();
					break;
				case 4:
					SetPurpleUpgrade();
					break;
				case 5:
					SetBlueUpgrade();
					break;
			}
		}
	}
	/// <summary>
	/// 종족별 데미지, Hp 업그레이드 비율
	/// </summary>
	private void SetRaceUpgrades(int index)
	{
		// Bonuses grow linearly: level 4 gives 4 × Upgrade_Race_AtkPow damage and 4 ×
		// Upgrade_Race_HpPow HP.
		Enums.RACE_UPGRADE_DAMAGEBONUS[index] = Enums.Upgrade_Race_AtkPow*CurrentRaceLevels[index];
		Enums.RACE_UPGRADE_HPBONUS[index] = Enums.Upgrade_Race_HpPow*CurrentRaceLevels[index];
	}
    public void OnPurchaseRaceUpgrades(int index)
    {
        if (!TutorialManager.Instance.CompleteTutorial)
        {
            Debug.Log("Should Complete Tutorial");
            return;
        }
        // An index outside 0–5 throws here, before any gold is taken; the price checked and paid
        // is the one for the current level.
        if (DataManager.GOLD < CurrentRaceCosts[index])
        {
            UIManager.Instance.CoinDenied();
            return;            
        }
        SoundManager.Instacne.OnUpgradeSuccess();
        SoundManager.Instacne.UI_Button();
        DataManager.SetCoin(false, CurrentRaceCosts[index]);
        CurrentRaceLevels[index]++;
        // Cost is Upgrade_Race_Pow × (level + 1), so going from level 2 to 3 costs 3 ×
        // Upgrade_Race_Pow and the next step 4 ×.
        CurrentRaceCosts[index] = Enums.Upgrade_Race_Pow+Enums.Upgrade_Race_Pow*CurrentRaceLevels[index];
        // Saved right after the increment so the stored level matches the one just paid for.
        ObscuredPrefs.SetInt(DB_RaceLevels+index, CurrentRaceLevels[index]);
        SetRaceUpgrades(index);
        DoUpgradeAnimation(index);
        switch(index)
        {
            case 0:
                SetRedUpgrade();
                break;
            case 1:
                SetYellowUpgrade();
                break;
            case 2:
                SetGreenUpgrade();
                break;
            case 3:
                SetBrownUpgrade();
                break;
            case 4:
                SetPurpleUpgrade();
                break;
            case 5:
                SetBlueUpgrade();
                break;
        }
		// Runs after the Enums arrays are updated, so it sees the new bonus.
		MixManager.Instance.SetAllDamageUpgrade();
    }
    
	private void SetCostAll()
	{
		for (int i = 0; i < CurrentRaceLevels.Length; i++)
		{
			CurrentRaceCosts[i] = Enums.Upgrade_Race_Pow+Enums.Upgrade_Race_Pow*CurrentRaceLevels[i];
		}
	}

    private void SetRedUpgrade()
    {
        RedColumn.Init(CurrentRaceLevels[0], CurrentRaceCosts[0]);
    }
    private void SetYellowUpgrade()
    {
        YellowColumn.Init(CurrentRaceLevels[1], CurrentRaceCosts[1]);
    }
    private void SetGreenUpgrade()
    {
        GreenColumn.Init(CurrentRaceLevels[2], CurrentRaceCosts[2]);
    }
    private void SetBrownUpgrade()
    {
        BrownColumn.Init(CurrentRaceLevels[3], CurrentRaceCosts[3]);
    }
    private void SetPurpleUpgrade()
    {
        PurpleColumn.Init(CurrentRaceLevels[4], CurrentRaceCosts[4]);
    }
    private void SetBlueUpgrade()
    {
        BlueColumn.Init(CurrentRaceLevels[5], CurrentRaceCosts[5]);
    }
    public void DoUpgradeAnimation(int index)
    {
        switch(index)
        {
            case 0:
                RedColumn.DoAnimation();
                break;
            case 1:
                YellowColumn.DoAnimation();
                break;
            case 2:
                GreenColumn.DoAnimation();
                break;
            case 3:
                BrownColumn.DoAnimation();
                break;
            case 4:
                PurpleColumn.DoAnimation();
                break;
            case 5:
                BlueColumn.DoAnimation();
                break;
        }

    }
}
