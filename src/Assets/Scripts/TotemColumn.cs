/*
 * Fills one row of a UI list with a level, a cost and an ability line chosen by myType. Awake and
 * Init both find the three child Text objects by name. Init repeats the lookup for any that are
 * still null, so it works even if Awake has not run yet. getAbilityText builds the ability line.
 * Supply rows show the level, gold and diamond rows show a time and a reward from artifact levels
 * held in DataManager, and color rows show a race bonus as a percentage.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class TotemColumn : MonoBehaviour {
    public myTotemColumnType myType;
    private Transform myTransform;
    public Text LevelText;
    public Text AbilityText;
    public Text CostText;

    public Image ButtonImage;

    // Text
    private string nameText = "Level Text",
        abiText = "Ability Text",
        costText = "Cost Text";

    // Calculate
    private float DefaultMaxTime = 180f,
        MinusMax = 150f,
        MinusPow = 10f;

    /// <summary>
    /// Assigning the Text fields here replaces any references set in the inspector.
    /// </summary>
    private void Awake() {
        myTransform = transform;

        LevelText = myTransform.Find(nameText).GetComponent<Text>();
        AbilityText = myTransform.Find(abiText).GetComponent<Text>();
        CostText = myTransform.Find(costText).GetComponent<Text>();
    }

    public void Init(int lev, int Cost) {
        if(myTransform == null) { myTransform = transform;}
        if(LevelText == null) { LevelText = myTransform.Find(nameText).GetComponent<Text>();}
        if(AbilityText == null) { AbilityText = myTransform.Find(abiText).GetComponent<Text>();}
        if(CostText == null) { CostText = myTransform.Find(costText).GetComponent<Text>(); }

        LevelText.text = string.Format("LV.{0}", lev);
        AbilityText.text = getAbilityText(lev);
        CostText.text = string.Format("{0}", Cost);
    }

    /// <summary>
    /// lev is used only for SUPPLY; gold and diamond read their levels from DataManager. A type
    /// with no case returns null.
    /// </summary>
    private string getAbilityText(int lev) {
        string returnTxt = null;

        switch (myType) {
            case myTotemColumnType.SUPPLY:
                returnTxt = string.Format("SUPPLY +{0}", lev);
                break;
            case myTotemColumnType.GOLD:
                int GoldLev = DataManager.GoldArtiLevel;
                // Each level past the first takes 10 s off the 180 s base, capped at 150 s. Level
                // 1 gives 180.0 s, level 5 gives 140.0 s, and level 16 or higher gives 30.0 s. The
                // reward is 1000 gold per level.
                float GoldTime = (GoldLev * MinusPow) - MinusPow;

                if (GoldTime >= MinusMax) { GoldTime = MinusMax; }

                float GoldResultTime = DefaultMaxTime - GoldTime;
                int GoldReward = GoldLev * 1000;

                // Level 0 shows an empty line. N1 prints one decimal, so level 5 reads 140.0s, two
                // tabs, then 5000 GOLD.
                returnTxt = GoldLev.Equals(0) ? string.Empty : string.Format("{0}s\t\t{1} GOLD", GoldResultTime.ToString("N1"), GoldReward);
                break;
            case myTotemColumnType.DIA:
                int DiaLev = DataManager.DiaArtiLevel;
                float DiaTime = (DiaLev * MinusPow) - MinusPow;

                if (DiaTime >= MinusMax) { DiaTime = MinusMax; }

                float DiaResultTime = DefaultMaxTime - DiaTime;
                // Timing matches gold, but the reward equals the level: level 3 shows 160.0s and 3
                // DIAMOND.
                int DiaReward = DiaLev;

                returnTxt = DiaLev.Equals(0) ? string.Empty : string.Format("{0}s\t\t{1} DIAMOND", DiaResultTime.ToString("N1"), DiaReward);
                break;

            case myTotemColumnType.RED_ATTACK:
                // Color rows index the race arrays 0 to 5 in the order red, yellow, green, brown,
                // purple, blue. N0 rounds the scaled value to a whole number, so 14.6 shows as
                // +15%.
                returnTxt = string.Format("+{0}%", (Enums.RACE_DAMAGEBONUS[0] * Enums.DisplayPercentageMultiplePow).ToString("N0"));
                break;
            case myTotemColumnType.RED_HP:
                returnTxt = string.Format("+{0}%", (Enums.RACE_HPBONUS[0] * Enums.DisplayPercentageMultiplePow).ToString("N0"));
                break;
            case myTotemColumnType.YELLOW_ATTACK:
                returnTxt = string.Format("+{0}%", (Enums.RACE_DAMAGEBONUS[1] * Enums.DisplayPercentageMultiplePow).ToString("N0"));
                break;
            case myTotemColumnType.YELLOW_HP:
                returnTxt = string.Format("+{0}%", (Enums.RACE_HPBONUS[1] * Enums.DisplayPercentageMultiplePow).ToString("N0"));
                break;
            case myTotemColumnType.GREEN_ATTACK:
                returnTxt = string.Format("+{0}%", (Enums.RACE_DAMAGEBONUS[2] * Enums.DisplayPercentageMultiplePow).ToString("N0"));
                break;
            case myTotemColumnType.GREEN_HP:
                returnTxt = string.Format("+{0}%", (Enums.RACE_HPBONUS[2] * Enums.DisplayPercentageMultiplePow).ToString("N0"));
                break;
            case myTotemColumnType.BROWN_ATTACK:
                returnTxt = string.Format("+{0}%", (Enums.RACE_DAMAGEBONUS[3] * Enums.DisplayPercentageMultiplePow).ToString("N0"));
                break;
            case myTotemColumnType.BROWN_HP:
                returnTxt = string.Format("+{0}%", (Enums.RACE_HPBONUS[3] * Enums.DisplayPercentageMultiplePow).ToString("N0"));
                break;
            case myTotemColumnType.PURPLE_ATTACK:
                returnTxt = string.Format("+{0}%", (Enums.RACE_DAMAGEBONUS[4] * Enums.DisplayPercentageMultiplePow).ToString("N0"));
                break;
            case myTotemColumnType.PURPLE_HP:
                returnTxt = string.Format("+{0}%", (Enums.RACE_HPBONUS[4] * Enums.DisplayPercentageMultiplePow).ToString("N0"));
                break;
            case myTotemColumnType.BLUE_ATTACK:
                returnTxt = string.Format("+{0}%", (Enums.RACE_DAMAGEBONUS[5] * Enums.DisplayPercentageMultiplePow).ToString("N0"));
                break;
            case myTotemColumnType.BLUE_HP:
                returnTxt = string.Format("+{0}%", (Enums.RACE_HPBONUS[5] * Enums.DisplayPercentageMultiplePow).ToString("N0"));
                break;
        }

        return returnTxt;
    }
}
