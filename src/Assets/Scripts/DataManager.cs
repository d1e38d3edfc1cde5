/*
 * DataManager keeps currencies, stages, totem levels and purchase flags as statics. Awake loads
 * them from ObscuredPrefs, and each setter writes its field back at once, so the stored copy stays
 * in step. Gold and diamond changes notify UIManager and raise a flag; LateUpdate clears the flag
 * and refreshes the purchase buttons once, however many changes happened that frame. Package
 * purchases set their flag, raise levels through the same Add methods and then tell TotemManager.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// 재화, 스테이지, 토템 레벨, 패키지 저장
/// </summary>
public class DataManager : MonoBehaviour
{
    public static int GOLD;
    public static int Diamonds;
    public static int Potion;

    public static int CurrentStage;
    public static int MaxStage;

    public static int CurrentSupplyCount;
    /// <summary>
    /// Never read from prefs; it starts at the default value each run.
    /// </summary>
    public static int MaxSupplyCount = Enums.DefaultSupplyCount;

    public static int SupplyArtiLevel;
    public static int GoldArtiLevel;
    public static int DiaArtiLevel;
    /// <summary>
    /// Six entries, one per race index. Each entry is saved under its key name followed by the
    /// index.
    /// </summary>
    public static int[] MyRaceArtiDamageLevels = new int[6];
    public static int[] MyRaceArtiHPLevels = new int[6];

    public static bool PACKAGE_2;
    public static bool PACKAGE_3;
    public static bool NOADS;
    public static bool DOUBLECOIN;

    // 비용이 오른 뒤 (다음 프레임) 구매 버튼 갱신
    static bool buttonsChanged;

    const string DB_Gold = "Gold";
    const string DB_Dia = "Diamonds";
    const string DB_Potion = "Potion";
    const string DB_CurrentStage = "CurrentStage";
    const string DB_MaxStage = "MaxStage";
    const string DB_SupplyArti = "SupplyArtiLevel";
    const string DB_GoldArti = "GoldArtiLevel";
    const string DB_DiaArti = "DiaArtiLevel";
    const string DB_RaceArtiDamage = "RaceArtiDamageLevel";
    const string DB_RaceArtiHP = "RaceArtiHPLevel";
    const string DB_Package2 = "Package2";
    const string DB_Package3 = "Package3";
    const string DB_NoAds = "NoAds";
    const string DB_DoubleCoin = "DoubleCoin";

    void Awake()
    {
        GOLD = ObscuredPrefs.GetInt(DB_Gold, Enums.Default_StartGold);
        Diamonds = ObscuredPrefs.GetInt(DB_Dia, Enums.Default_StartDia);
        Potion = ObscuredPrefs.GetInt(DB_Potion, Enums.Default_Potion);
        CurrentStage = ObscuredPrefs.GetInt(DB_CurrentStage, 0);
        MaxStage = ObscuredPrefs.GetInt(DB_MaxStage, 0);

        SupplyArtiLevel = ObscuredPrefs.GetInt(DB_SupplyArti, 0);
        GoldArtiLevel = ObscuredPrefs.GetInt(DB_GoldArti, 0);
        DiaArtiLevel = ObscuredPrefs.GetInt(DB_DiaArti, 0);
        for (int i = 0; i < MyRaceArtiDamageLevels.Length; i++)
        {
            // The index is appended to the key, so race 3 uses "RaceArtiDamageLevel3".
            MyRaceArtiDamageLevels[i] = ObscuredPrefs.GetInt(DB_RaceArtiDamage + i, 0);
            MyRaceArtiHPLevels[i] = ObscuredPrefs.GetInt(DB_RaceArtiHP + i, 0);
        }

        PACKAGE_2 = ObscuredPrefs.GetBool(DB_Package2, false);
        PACKAGE_3 = ObscuredPrefs.GetBool(DB_Package3, false);
        NOADS = ObscuredPrefs.GetBool(DB_NoAds, false);
        DOUBLECOIN = ObscuredPrefs.GetBool(DB_DoubleCoin, false);

        // 현재 서플라이는 소환된 몬스터가 채운다
        CurrentSupplyCount = 0;
    }

    /// <summary>
    /// Runs after Update, so several SetCoin or SetDia calls in one frame lead to a single button
    /// refresh.
    /// </summary>
    void LateUpdate()
    {
        if (!buttonsChanged) return;
        buttonsChanged = false;
        UIManager.Instance.CheckAllGoldPurchaseButtons();
        UIManager.Instance.CheckAllDiamondPurchaseButtons();
    }

    public static void SetCoin(bool isPlus, int count)
    {
        // When isPlus is false, count is subtracted; the UI gets code 1 for a gain and 2 for a
        // loss.
        GOLD += isPlus ? count : -count;
        ObscuredPrefs.SetInt(DB_Gold, GOLD);
        UIManager.Instance.OnGetCoin(isPlus ? 1 : 2, count);
        buttonsChanged = true;
    }

    public static void SetDia(bool isPlus, int count)
    {
        Diamonds += isPlus ? count : -count;
        ObscuredPrefs.SetInt(DB_Dia, Diamonds);
        UIManager.Instance.OnGetDia(isPlus ? 1 : 2, count);
        buttonsChanged = true;
    }

    public static void SetPotion(bool isPlus, int count)
    {
        Potion += isPlus ? count : -count;
        ObscuredPrefs.SetInt(DB_Potion, Potion);
        UIManager.Instance.OnGetPotion(isPlus ? 1 : 2, count);
        // Potion changes skip the button flag and recheck every skill checker at once.
        SkillManager.Instance.CheckAllCheckersCanUse();
    }

    public static void SetStage(int stage)
    {
        CurrentStage = stage;
        // MaxStage only goes up. With Max 7, SetStage(3) leaves Max at 7, while SetStage(9) sets
        // both to 9.
        if (MaxStage < CurrentStage)
        {
            MaxStage = CurrentStage;
        }
        ObscuredPrefs.SetInt(DB_CurrentStage, CurrentStage);
        ObscuredPrefs.SetInt(DB_MaxStage, MaxStage);
    }

    public static void AddSupplyTotemLevel()
    {
        SupplyArtiLevel++;
        ObscuredPrefs.SetInt(DB_SupplyArti, SupplyArtiLevel);
    }

    public static void AddGoldTotemLevel()
    {
        GoldArtiLevel++;
        ObscuredPrefs.SetInt(DB_GoldArti, GoldArtiLevel);
    }

    public static void AddDiaTotemLevel()
    {
        DiaArtiLevel++;
        ObscuredPrefs.SetInt(DB_DiaArti, DiaArtiLevel);
    }

    public static void AddRaceDamageLevel(int index)
    {
        // index must be between 0 and 5, or the array access throws before anything is saved.
        MyRaceArtiDamageLevels[index]++;
        ObscuredPrefs.SetInt(DB_RaceArtiDamage + index, MyRaceArtiDamageLevels[index]);
    }

    public static void AddRaceHpLevel(int index)
    {
        MyRaceArtiHPLevels[index]++;
        ObscuredPrefs.SetInt(DB_RaceArtiHP + index, MyRaceArtiHPLevels[index]);
    }

    /// <summary>
    /// 패키지 2 : 서플라이 토템 +5
    /// </summary>
    public static void OnPurchasePackage_2()
    {
        PACKAGE_2 = true;
        ObscuredPrefs.SetBool(DB_Package2, true);
        // Five calls, each saving, so a supply level of 2 becomes 7.
        for (int i = 0; i < 5; i++)
        {
            AddSupplyTotemLevel();
        }
        TotemManager.Instance.OnPurchasePackage_2();
    }

    /// <summary>
    /// 패키지 3 : 모든 종족 공격, 체력 토템 +1
    /// </summary>
    public static void OnPurchasePackage_3()
    {
        PACKAGE_3 = true;
        ObscuredPrefs.SetBool(DB_Package3, true);
        // Raises attack and HP by one for all six race indices.
        for (int i = 0; i < MyRaceArtiDamageLevels.Length; i++)
        {
            AddRaceDamageLevel(i);
            AddRaceHpLevel(i);
        }
        TotemManager.Instance.OnPurchasePackage_3();
    }

    /// <summary>
    /// Only sets and saves the flags; no manager is told.
    /// </summary>
    public static void OnPurchaseNoAdsDoubleCoin()
    {
        NOADS = true;
        DOUBLECOIN = true;
        ObscuredPrefs.SetBool(DB_NoAds, true);
        ObscuredPrefs.SetBool(DB_DoubleCoin, true);
    }
}
