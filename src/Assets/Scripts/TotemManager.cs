/*
 * Runs the diamond-priced artifact upgrades (supply, gold, diamond, and per-race damage and HP)
 * and the totem images that show their levels. Levels live in DataManager; costs are derived from
 * them here and handed, with the level, to each TotemColumn. Each purchase handler checks the
 * diamond balance, spends, raises the level, recomputes the cost, refreshes the image and re-inits
 * the column. The image refresh methods also push derived values out: MaxSupplyCount, the race
 * bonus arrays in Enums, and Init on the gold and diamond totems. Image slots share one index
 * layout: 0 to 2 for supply, gold and diamond, offset 3 for race attack and offset 9 for race HP,
 * which GetCurrentDiaCost also uses.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TotemManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake so other components can reach this manager; a later instance's Awake replaces
	/// it.
	/// </summary>
	public static TotemManager Instance;
	public RectTransform Grid;

    [Header("Setting Sprites")]
    public Image SupplyImage; 
    public Image GoldImage;
    public Image DiaImage;
    public Image[] RaceAttackImages;
    public Image[] RaceHpImages;
    public Image[] SpellImages; 
    /// <summary>
    /// Resting Y position of each totem image, recorded in Awake and read by DoDropAnimation to
    /// choose where an image falls from and lands.
    /// </summary>
    float[] ImagesDefaultAnchorPositions;

    [Header("Sprite Box")]
    public Sprite[] Red_Wads;
    public Sprite[] Yellow_Wads;
    public Sprite[] Green_Wads;
    public Sprite[] Brown_Wads;
    public Sprite[] Purple_Wads;
    public Sprite[] Blue_Wads;

    public Sprite[] Supply_Images;
    public Sprite[] Dia_Images;
    public Sprite[] Gold_Images;

    [HideInInspector]
    public int CurrentSupplyCost;
    [HideInInspector]
    public int CurrentGoldCost;
    [HideInInspector]
    public int CurrentDiaCost;
    [HideInInspector]
    public int[] CurrentRaceArtiDamageCosts = new int[6];
    [HideInInspector]
    public int[] CurrentRaceArtiHpCosts = new int[6];

    public int FirstSupplyPurchaseCost = 100;
    public int FirstGoldPurchaseCost = 100;
    public int FirstDiaPurchaseCost = 100;
    public int FirstRaceAttackPurchaseCost = 100;
    public int FirstRaceHPPurchaseCost = 100;

    [Header("Columns")]
    public TotemColumn SUPPLY_Column;
    public TotemColumn GOLD_Column;
    public TotemColumn DIA_Column;
    public TotemColumn[] RACE_DAMAGE_Column;
    public TotemColumn[] RACE_HP_Column;


    public GoldTotem goldTotem;
    public DiaTotem diaTotem;

    /// <summary>
    /// Passed with a level to GameManager.returnInvideIndex to pick which sprite a totem shows.
    /// </summary>
    int imagesInvideLevel = 5;
    void Awake()
	{
		Instance = this;
        // Fifteen slots hold 3 single images plus race attack images at 3 + i and race HP images
        // at 9 + i.
        ImagesDefaultAnchorPositions = new float[15];
        ImagesDefaultAnchorPositions[0] = SupplyImage.rectTransform.anchoredPosition.y;
        ImagesDefaultAnchorPositions[1] = GoldImage.rectTransform.anchoredPosition.y;
        ImagesDefaultAnchorPositions[2] = DiaImage.rectTransform.anchoredPosition.y;

        for (int i = 0; i < RaceAttackImages.Length; i++)
            ImagesDefaultAnchorPositions[getRaceAttackIndex(i)] = RaceAttackImages[i].rectTransform.anchoredPosition.y;

        for (int i = 0; i < RaceHpImages.Length; i++)
            ImagesDefaultAnchorPositions[GetRaceHpIndex(i)] = RaceHpImages[i].rectTransform.anchoredPosition.y;
    }

    void Start()
    {
        InitAllTotems();
    }

    /// <summary>
    /// Images are refreshed before costs are set. The shared loop bound is RaceAttackImages.Length,
    /// so RaceHpImages must be at least as long.
    /// </summary>
    public void InitAllTotems()
    {
        SetSupplyTotemImage();
        SetDiaTotemImage();
        SetGoldTotemImage();

        for (int i = 0; i < RaceAttackImages.Length; i++)
        {
            SetRaceAtkTotemImage(i);
            SetRaceHpTotemImage(i);
        }

        SetAllCosts();
    }

    /// <summary>
    /// Single-artifact cost is pow * (level + 1). Race cost is 50 + 50 * level, so level 0 costs 50
    /// and level 3 costs 200.
    /// </summary>
    void SetAllCosts()
    {
        CurrentSupplyCost = Enums.Arti_SupplyCost_Pow + Enums.Arti_SupplyCost_Pow * DataManager.SupplyArtiLevel;
        CurrentGoldCost = Enums.Arti_GoldCost_Pow + Enums.Arti_GoldCost_Pow * DataManager.GoldArtiLevel;
        CurrentDiaCost = Enums.Arti_DiaCost_Pow + Enums.Arti_DiaCost_Pow * DataManager.DiaArtiLevel;


        for (int i = 0; i < CurrentRaceArtiDamageCosts.Length; i++)
        {
            CurrentRaceArtiDamageCosts[i] = 50 + 50 * DataManager.MyRaceArtiDamageLevels[i];
        }

        for (int i = 0; i < CurrentRaceArtiHpCosts.Length; i++)
        {
            CurrentRaceArtiHpCosts[i] = 50 + 50 * DataManager.MyRaceArtiHPLevels[i]; ;
        }


        SUPPLY_Column.Init(DataManager.SupplyArtiLevel, CurrentSupplyCost);
        GOLD_Column.Init(DataManager.GoldArtiLevel, CurrentGoldCost);
        DIA_Column.Init(DataManager.DiaArtiLevel, CurrentDiaCost);


        for (int i = 0; i < RACE_DAMAGE_Column.Length; i++)
        {
            RACE_DAMAGE_Column[i].Init(DataManager.MyRaceArtiDamageLevels[i], CurrentRaceArtiDamageCosts[i]);
        }

        for (int i = 0; i < RACE_HP_Column.Length; i++)
        {
            RACE_HP_Column[i].Init(DataManager.MyRaceArtiHPLevels[i], CurrentRaceArtiHpCosts[i]);
        }
    }

    /// <summary>
    /// Does not check or spend diamonds and does not change the level. It re-reads SupplyArtiLevel
    /// and refreshes cost, column and image to match.
    /// </summary>
    public void OnPurchasePackage_2()
    {
        SoundManager.Instacne.OnUpgradeSuccess();

        CurrentSupplyCost = Enums.Arti_SupplyCost_Pow + Enums.Arti_SupplyCost_Pow * DataManager.SupplyArtiLevel;

        SUPPLY_Column.Init(DataManager.SupplyArtiLevel, CurrentSupplyCost);

        SetSupplyTotemImage();
    }

    /// <summary>
    /// Like OnPurchasePackage_2 but for every race damage and HP slot, with no diamond check and no
    /// level change.
    /// </summary>
    public void OnPurchasePackage_3()
    {
        SoundManager.Instacne.OnUpgradeSuccess();

        for (int i = 0; i < CurrentRaceArtiDamageCosts.Length; i++)
        {
            CurrentRaceArtiDamageCosts[i] = 50 + 50 * DataManager.MyRaceArtiDamageLevels[i];
        }

        for (int i = 0; i < CurrentRaceArtiHpCosts.Length; i++)
        {
            CurrentRaceArtiHpCosts[i] = 50 + 50 * DataManager.MyRaceArtiHPLevels[i]; ;
        }


        for (int i = 0; i < RACE_DAMAGE_Column.Length; i++)
        {
            SetRaceAtkTotemImage(i);
            RACE_DAMAGE_Column[i].Init(DataManager.MyRaceArtiDamageLevels[i], CurrentRaceArtiDamageCosts[i]);
        }

        for (int i = 0; i < RACE_HP_Column.Length; i++)
        {
            SetRaceHpTotemImage(i);
            RACE_HP_Column[i].Init(DataManager.MyRaceArtiHPLevels[i], CurrentRaceArtiHpCosts[i]);
        }

        // Runs after the image loop, because SetRaceAtkTotemImage is what writes the new values
        // into Enums.RACE_DAMAGEBONUS.
        MixManager.Instance.SetAllDamageUpgrade();
    }



    /// <summary>
    /// Strict less-than, so a balance exactly equal to the cost is enough. Order matters: spend,
    /// raise level, recompute cost from the new level, then refresh image and column.
    /// </summary>
    public void OnPurchaseSupplyArtifact()
    {
        if(DataManager.Diamonds < CurrentSupplyCost)
        {
            UIManager.Instance.DiaDenied();
            return;
        }

        SoundManager.Instacne.OnUpgradeSuccess();

        DataManager.SetDia(false, CurrentSupplyCost);

        DataManager.AddSupplyTotemLevel();

        // Uses the level after AddSupplyTotemLevel, so the shown cost is for the next upgrade.
        // Going from level 1 to 2 makes the cost pow * 3.
        CurrentSupplyCost = Enums.Arti_SupplyCost_Pow + Enums.Arti_SupplyCost_Pow * DataManager.SupplyArtiLevel;

        SetSupplyTotemImage();

        SUPPLY_Column.Init(DataManager.SupplyArtiLevel, CurrentSupplyCost);
    }

    public void OnPurchaseGoldArtifact()
    {
        if (DataManager.Diamonds < CurrentGoldCost)
        {
            UIManager.Instance.DiaDenied();
            return;
        }
        SoundManager.Instacne.OnUpgradeSuccess();

        DataManager.SetDia(false, CurrentGoldCost);

        DataManager.AddGoldTotemLevel();

        CurrentGoldCost = Enums.Arti_GoldCost_Pow + Enums.Arti_GoldCost_Pow * DataManager.GoldArtiLevel;

        SetGoldTotemImage();

        GOLD_Column.Init(DataManager.GoldArtiLevel, CurrentGoldCost);
    }

    public void OnPurchaseDiaArtifact()
    {
        if (DataManager.Diamonds < CurrentDiaCost)
        {
            UIManager.Instance.DiaDenied();
            return;
        }
        SoundManager.Instacne.OnUpgradeSuccess();

        DataManager.SetDia(false, CurrentDiaCost);

        DataManager.AddDiaTotemLevel();

        CurrentDiaCost = Enums.Arti_DiaCost_Pow + Enums.Arti_DiaCost_Pow * DataManager.DiaArtiLevel;

        SetDiaTotemImage();

        DIA_Column.Init(DataManager.DiaArtiLevel, CurrentDiaCost);
    }

    /// <summary>
    /// index must be 0 to 5; it selects the cost, the level, the image and the column for one race.
    /// </summary>
    public void OnPurchaseRaceDamage(int index)
    {
        if (DataManager.Diamonds < CurrentRaceArtiDamageCosts[index])
        {
            UIManager.Instance.DiaDenied();
            return;
        }
        SoundManager.Instacne.OnUpgradeSuccess();

        DataManager.SetDia(false, CurrentRaceArtiDamageCosts[index]);

        DataManager.AddRaceDamageLevel(index);

        // Recomputed from the raised level, e.g. level 2 makes the next cost 150.
        CurrentRaceArtiDamageCosts[index] = 50 + 50 * DataManager.MyRaceArtiDamageLevels[index];

        SetRaceAtkTotemImage(index);

        RACE_DAMAGE_Column[index].Init(DataManager.MyRaceArtiDamageLevels[index], CurrentRaceArtiDamageCosts[index]);

        MixManager.Instance.SetAllDamageUpgrade();
    }

    public void OnPurchaseRaceHp(int index)
    {
        if (DataManager.Diamonds < CurrentRaceArtiHpCosts[index])
        {
            UIManager.Instance.DiaDenied();
            return;
        }
        SoundManager.Instacne.OnUpgradeSuccess();

        DataManager.SetDia(false, CurrentRaceArtiHpCosts[index]);

        DataManager.AddRaceHpLevel(index);

        CurrentRaceArtiHpCosts[index] = 50 + 50 * DataManager.MyRaceArtiHPLevels[index];

        SetRaceHpTotemImage(index);

        RACE_HP_Column[index].Init(DataManager.MyRaceArtiHPLevels[index], CurrentRaceArtiHpCosts[index]);
    }


    /// <summary>
    /// Puts the grid back at its origin each time the panel is shown.
    /// </summary>
    public void OnSetActive()
    {
        Grid.anchoredPosition = Vector2.zero;
    }


    /// <summary>
    /// Level 0 hides the image. The drop animation only plays when a hidden image reaches level 1,
    /// so it runs once per unlock.
    /// </summary>
    void SetSupplyTotemImage()
    {
        int level = DataManager.SupplyArtiLevel;

        if (level.Equals(0))
            SupplyImage.enabled = false;
        else
        {
            if (!SupplyImage.enabled && level.Equals(1))
                DoDropAnimation(SupplyImage.rectTransform, 0);

            SupplyImage.enabled = true;
        }

        // Clamped to the last Supply_Images entry, so levels past the available art reuse the
        // final sprite.
        int invideIndex = GameManager.returnInvideIndex(level, imagesInvideLevel);
        if (invideIndex > Supply_Images.Length-1)
            invideIndex = Supply_Images.Length-1;

        // Compared before assignment, so the shake plays only when the level moves the image onto
        // a new sprite, and never on the first unlock.
        if (level > 1 && SupplyImage.sprite != Supply_Images[invideIndex])
            DoPunchRot(SupplyImage.rectTransform, false);

        SupplyImage.sprite = Supply_Images[invideIndex];

        SupplyImage.SetNativeSize();

        // Each supply level adds one to the default maximum supply count.
        DataManager.MaxSupplyCount = Enums.DefaultSupplyCount + level;

        UIManager.Instance.SetSupplyText();
    }
    /// <summary>
    /// Same show, drop and clamp steps as the supply image, but without the shake, and it calls
    /// goldTotem.Init instead of setting supply.
    /// </summary>
    void SetGoldTotemImage()
    {
        int level = DataManager.GoldArtiLevel;

        if (level.Equals(0))
            GoldImage.enabled = false;
        else
        {
            if (!GoldImage.enabled && level.Equals(1))
                DoDropAnimation(GoldImage.rectTransform, 1);

            GoldImage.enabled = true;
        }

        int invideIndex = GameManager.returnInvideIndex(level, imagesInvideLevel);
        if (invideIndex > Gold_Images.Length-1)
            invideIndex = Gold_Images.Length-1;

        GoldImage.sprite = Gold_Images[invideIndex];

        GoldImage.SetNativeSize();

        goldTotem.Init();
    }
    /// <summary>
    /// Mirrors SetGoldTotemImage for the diamond artifact and calls diaTotem.Init at the end.
    /// </summary>
    void SetDiaTotemImage()
    {
        int level = DataManager.DiaArtiLevel;

        if (level.Equals(0))
            DiaImage.enabled = false;
        else
        {
            if (!DiaImage.enabled && level.Equals(1))
                DoDropAnimation(DiaImage.rectTransform, 2);

            DiaImage.enabled = true;
        }

        int invideIndex = GameManager.returnInvideIndex(level, imagesInvideLevel);
        if (invideIndex > Dia_Images.Length-1)
            invideIndex = Dia_Images.Length-1;

        DiaImage.sprite = Dia_Images[invideIndex];

        DiaImage.SetNativeSize();

        diaTotem.Init();
    }
    /// <summary>
    /// returnRaceSprite clamps the sprite index to 4, so no clamp is needed here. Attack images
    /// pass true to DoPunchRot so their rotation is reset flipped.
    /// </summary>
    void SetRaceAtkTotemImage(int index)
    {
        int level = DataManager.MyRaceArtiDamageLevels[index];

        if (level.Equals(0))
            RaceAttackImages[index].enabled = false;
        else
        {
            if (!RaceAttackImages[index].enabled && level.Equals(1))
                DoDropAnimation(RaceAttackImages[index].rectTransform, getRaceAttackIndex(index));

            RaceAttackImages[index].enabled = true;
        }

        int invideIndex = GameManager.returnInvideIndex(level, imagesInvideLevel);

        if (level > 1 && RaceAttackImages[index].sprite != returnRaceSprite(index, invideIndex))
            DoPunchRot(RaceAttackImages[index].rectTransform, true);

        RaceAttackImages[index].sprite = returnRaceSprite(index, invideIndex);

        RaceAttackImages[index].SetNativeSize();

        // Runs on every refresh, including from InitAllTotems, so Enums.RACE_DAMAGEBONUS is
        // rebuilt from saved levels at start.
        SetRaceDamage(index, level);
    }
    void SetRaceHpTotemImage(int index)
    {
        int level = DataManager.MyRaceArtiHPLevels[index];

        if (level.Equals(0))
            RaceHpImages[index].enabled = false;
        else
        {
            if (!RaceHpImages[index].enabled && level.Equals(1))
                DoDropAnimation(RaceHpImages[index].rectTransform, GetRaceHpIndex(index));

            RaceHpImages[index].enabled = true;
        }

        int invideIndex = GameManager.returnInvideIndex(level, imagesInvideLevel);

        if (level > 1 && RaceHpImages[index].sprite != returnRaceSprite(index, invideIndex))
            DoPunchRot(RaceHpImages[index].rectTransform, false);

        RaceHpImages[index].sprite = returnRaceSprite(index, invideIndex);

        RaceHpImages[index].SetNativeSize();

        SetRaceHp(index, level);
    }
    /// <summary>
    /// Level 0 returns without writing, so any bonus already in the array stays. Otherwise, level 3
    /// gives Arti_Race_ATKPow * 3.
    /// </summary>
    void SetRaceDamage(int index, int lev)
    {
        if (lev.Equals(0))
            return;

        Enums.RACE_DAMAGEBONUS[index] = Enums.Arti_Race_ATKPow * lev;
    }
    /// <summary>
    /// Same rule as SetRaceDamage, applied to Enums.RACE_HPBONUS with Arti_Race_HPPow.
    /// </summary>
    void SetRaceHp(int index, int lev)
    {
        if (lev.Equals(0))
            return;

        Enums.RACE_HPBONUS[index] = Enums.Arti_Race_HPPow * lev;
    }

    

    /// <summary>
    /// Race 0 to 5 maps to one colour array each, and lev is capped at 4, so each array needs five
    /// sprites. Any other raceIndex yields null. A negative lev is not clamped.
    /// </summary>
    Sprite returnRaceSprite(int raceIndex, int lev)
    {
        if(lev > 4) lev = 4;

        Sprite resultSpirte = null;

        switch(raceIndex)
        {
            case 0:
                resultSpirte = Red_Wads[lev]; break;
            case 1:
                resultSpirte = Yellow_Wads[lev]; break;
            case 2:
                resultSpirte = Green_Wads[lev]; break;
            case 3:
                resultSpirte = Brown_Wads[lev]; break;
            case 4:
                resultSpirte = Purple_Wads[lev]; break;
            case 5:
                resultSpirte = Blue_Wads[lev]; break;
        }

        return resultSpirte;
    }

    /// <summary>
    /// DOKill first stops any running tween on the image, so a new drop starts clean. The image is
    /// placed 400 units above its resting Y and bounces down over 0.5 s.
    /// </summary>
    void DoDropAnimation(RectTransform obj, int posIndex)
    {
        obj.DOKill();

        obj.anchoredPosition = new Vector2(obj.anchoredPosition.x, ImagesDefaultAnchorPositions[posIndex] + 400);

        // OnKill runs when the tween is killed, including by a later DOKill, and snaps the image
        // to its resting Y so an interrupted drop does not leave it in mid-air.
        obj.DOAnchorPosY(ImagesDefaultAnchorPositions[posIndex], 0.5f).SetEase(Ease.OutBounce).OnKill(() =>
        {
            obj.anchoredPosition = new Vector2(obj.anchoredPosition.x, ImagesDefaultAnchorPositions[posIndex]);
        }); ;
    }

    /// <summary>
    /// Scales the image up to 1.5 and eases it back to 1 over 2.5 s while a punch rotation runs.
    /// Both tweens sit on the same RectTransform, so a later DOKill stops both and their OnKill
    /// callbacks reset scale and rotation.
    /// </summary>
    void DoPunchRot(RectTransform obj, bool isAttack)
    {
        SoundManager.Instacne.OnTotemShake();
        obj.DOKill();

        obj.localScale = Vector3.one * 1.5f;

        obj.DOScale(Vector3.one, 2.5f).OnKill(() =>
        {
            obj.localScale = Vector3.one;
        });

        obj.DOPunchRotation(Vector3.one * 10, 5, 10, 1).OnKill(()=>
        {
            // Attack images come back to a 180-degree Y rotation and the rest come back to none,
            // so the OnKill reset keeps each image's facing.
            obj.rotation = isAttack ? Quaternion.Euler(0, 180, 0) : Quaternion.Euler(0, 0, 0);
        });
    }

    /// <summary>
    /// Offset 3 follows the supply, gold and diamond slots 0 to 2 and matches the range
    /// GetCurrentDiaCost maps to damage costs.
    /// </summary>
    int getRaceAttackIndex(int index){
        return index + 3;
    }

    int GetRaceHpIndex(int index)
    {
        return index + 9;
    }


    /// <summary>
    /// Maps one flat index to a price: 0 to 2 single artifacts, 3 to 8 race damage, 9 to 14 race
    /// HP, 15 and 16 package costs 1 and 2. For example, index 5 returns the damage cost of race 2.
    /// </summary>
    public int GetCurrentDiaCost(int index)
    {
        int retValue = 0;

        if (index <= 2)
        {
            if (index == 0)
                retValue = CurrentSupplyCost;
            else if (index == 1)
                retValue = CurrentGoldCost;
            else if (index == 2)
                retValue = CurrentDiaCost;
        }
        else if (index >= 3 && index < 9)
            retValue = CurrentRaceArtiDamageCosts[index - 3];
        else if (index >= 9 && index < 15)
            retValue = CurrentRaceArtiHpCosts[index - 9];
        else if (index >= 15)
        {
            if (index == 15)
                retValue = InappManager.Instance.PACKAGE_COST[1];
            else if (index == 16)
                retValue = InappManager.Instance.PACKAGE_COST[2];
        }
        
        // Indexes that match no branch, such as negative values or anything above 16, return 0.
        return retValue;
    }
    



}
