/*
 * Shows one upgrade row and flashes it after an upgrade. Init writes the level and cost and looks
 * up the damage and HP bonuses by myType's enum value. DoAnimation tints the level, damage and HP
 * texts green and briefly enlarges them.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Member order is the index into RACE_UPGRADE_DAMAGEBONUS and RACE_UPGRADE_HPBONUS, so the arrays
/// need 18 entries, and reordering members changes which bonus each row shows.
/// </summary>
public enum UpgradeColumnType { COMMON_RED, COMMON_YELLOW, COMMON_GREEN, COMMON_BROWN, COMMON_PURPLE, COMMON_BLUE, ELITE_RED, ELITE_YELLOW,ELITE_GREEN, ELITE_BROWN,ELITE_PURPLE, ELITE_BLUE, CAVE_RED,CAVE_YELLOW,CAVE_GREEN,CAVE_BROWN,CAVE_PURPLE,CAVE_BLUE }

public class UpgradeColumn : MonoBehaviour {
    public UpgradeColumnType myType;
    public Text LevelText;
    public Text CostText;
    public Text DamageText;
    public Text HPText;
    
    public void Init(int lev, int Cost) {
        LevelText.text = string.Format("LV.{0}", lev);
        int val = (int)myType;
        DamageText.text = string.Format("+{0}%", (Enums.RACE_UPGRADE_DAMAGEBONUS[val] * Enums.DisplayPercentageMultiplePow).ToString("N0"));
        HPText.text = string.Format("+{0}%", (Enums.RACE_UPGRADE_HPBONUS[val] * Enums.DisplayPercentageMultiplePow).ToString("N0"));
        CostText.text = string.Format("{0}", Cost);
    }

    public void DoAnimation() {
        DoColor(LevelText, Color.green); DoColor(DamageText,Color.green); DoColor(HPText, Color.green);
        DoScale(DamageText);DoScale(HPText);DoScale(LevelText); 
    }

    /// <summary>
    /// DOKill and the reset to white let a repeated call restart cleanly. Two Yoyo loops of 0.2 s
    /// go to the color and back, 0.4 s in all.
    /// </summary>
    private void DoColor(Text txt, Color col)   {
        txt.DOKill();
        txt.color = Color.white;
        txt.DOColor(col, 0.2f).SetLoops(2, LoopType.Yoyo);
    }
    private void DoScale(Text txt)  {
        txt.transform.DOKill();
        txt.transform.localScale = Vector3.one;
        // Grows to 1.35 times its size and back over 0.4 s, after the scale is reset to one.
        txt.transform.DOScale(Vector3.one * 1.35f, 0.2f).SetLoops(2, LoopType.Yoyo);
    }
}
