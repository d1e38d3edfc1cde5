/*
 * Tests of the gold and diamond economy: race upgrades, totems, timed totem payouts, rebirth and
 * quests. Each test starts a Play with saved values written by Given.Saved, drives it with "tap"
 * and "wait" commands through Do, and reads the HUD, the monsters' stats and, after Restart, what
 * was kept. Given.Number turns a HUD label into an int and Given.Mob picks a monster off the
 * field, so the assertions can compare plain numbers.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>Saved values for Play.Started, and what the HUD and the field show.</summary>
static class Given
{
    /// <summary>
    /// Nothing is written when Saved is called; the returned action writes each pair in order when
    /// invoked, which is why tests hand it to Play.Started as its saved argument.
    /// </summary>
    public static Action Saved(params (string key, int value)[] values) => () =>
    {
        foreach (var (key, value) in values) ObscuredPrefs.SetInt(key, value);
    };

    /// <summary>
    /// int.Parse throws on labels that are not a bare number (for example "1 / 13"), so this is
    /// only used on counters such as CoinText and DiaText.
    /// </summary>
    public static int Number(this Play play, string name) => int.Parse(play.Text(name));

    /// <summary>The first monster of that kind on the field (0 Village Squire: race 0, hp 55, damage 9; 1 Wild Pup: race 1, hp 60, damage 8).</summary>
    public static Monster Mob(int kind) => MixManager.Instance.CurrentSpawnedMonster.First(m => m.myTypeIndex == kind);
}

public class EconomyTests
{
    // Race upgrades
    [Fact]
    public void RaceUpgradeCostsGoldRaisesOnlyThatRaceAndIsSaved()
    {
        using Play p = Play.Started(tutorialDone: true, saved: Given.Saved(("MobCounts0", 1), ("MobCounts1", 1)));
        // Both monsters are captured before any upgrade, so later checks read the same objects and
        // show the bonus reaching race 0 only.
        Monster red = Given.Mob(0), yellow = Given.Mob(1);
        int gold = p.Number("CoinText");
        // The first upgrade costs 1000 and the second 2000; the label then shows 3000, so each
        // level's price is 1000 more than the last.
        p.Do("tap RaceUpgrade0");
        p.Do("tap RaceUpgrade0");
        Assert.Equal(gold - 1000 - 2000, p.Number("CoinText"));
        Assert.Equal("LV.2", p.Text("RaceUpgradeColumn0/LevelText"));
        Assert.Equal("3000", p.Text("RaceUpgradeColumn0/CostText"));
        // Level 2 shows +20% on both stats, that is 10% per level.
        Assert.Equal("+20%", p.Text("RaceUpgradeColumn0/DamageText"));
        Assert.Equal("+20%", p.Text("RaceUpgradeColumn0/HPText"));
        // Damage changes at once: 9 x 1.2 = 10.8, rounded to 11.
        Assert.Equal(11, red.CurrentDamage); // round(9 x 1.2), at once
        Assert.Equal(8, yellow.CurrentDamage);
        // Health is raised only when the monsters re-init at the end of the stage, so it is read
        // after the 15 s wait rather than right after the taps.
        p.Do("wait 15"); // the first stage ends: the monsters re-init
        Assert.Equal(66, red.TempMaxHealth); // 55 x 1.2
        Assert.Equal(60, yellow.TempMaxHealth);
        // Restart reloads from what was saved, so the level and the next price must survive it.
        p.Restart();
        Assert.Equal("LV.2", p.Text("RaceUpgradeColumn0/LevelText"));
        Assert.Equal("3000", p.Text("RaceUpgradeColumn0/CostText"));
    }

    [Fact]
    public void RaceUpgradeRefusedWhenGoldShort()
    {
        using Play p = Play.Started(tutorialDone: true, saved: Given.Saved(("Gold", 2500)));
        p.Do("tap RaceUpgrade0"); // 1000: 1500 left, the next costs 2000
        // A refused tap does not throw; Do returns a line naming the button as not interactable.
        Assert.Contains("RaceUpgrade0: not interactable", p.Do("tap RaceUpgrade0"));
        // The refusal spends nothing and the level stays where the first purchase left it.
        Assert.Equal("1500", p.Text("CoinText"));
        Assert.Equal("LV.1", p.Text("RaceUpgradeColumn0/LevelText"));
    }

    // A returning player's monsters come back with their race levels and totems.
    [Fact]
    public void SavedRaceLevelsAndTotemsReachTheMonstersLoadedAtStart()
    {
        using Play p = Play.Started(tutorialDone: true, saved: Given.Saved(("MobCounts0", 1), ("RaceLevels0", 2), ("RaceArtiDamageLevel0", 3), ("RaceArtiHPLevel0", 1)));
        // The race level (2 x 10%) and the damage totem (3 x 20%) add up before rounding: 9 x 1.8
        // = 16.2, shown as 16; health adds 20% race and 20% totem for 55 x 1.4 = 77.
        Monster red = Given.Mob(0);
        Assert.Equal(16, red.CurrentDamage); // round(9 x (1 + 0.2 + 0.6))
        Assert.Equal(77, red.TempMaxHealth); // 55 x 1.4
        p.Do("tap Tab1");
        // The totem column shows only the totem's part, +60%, not the race level's.
        Assert.Equal("+60%", p.Text("RaceDamageColumn0/Ability Text"));
    }

    // Totems
    [Fact]
    public void TotemsCostDiamondsRaiseSupplyAndTheRaceAndAreSaved()
    {
        using Play p = Play.Started(tutorialDone: true, saved: Given.Saved(("Diamonds", 150), ("MobCounts0", 1)));
        Monster red = Given.Mob(0);
        p.Do("tap Tab1");
        // The supply totem raises the cap from 12 to 13, and the one saved monster fills one
        // place.
        p.Do("tap SupplyTotem");
        p.Do("tap RaceDamageTotem0");
        p.Do("tap RaceHpTotem0"); // 50 each: the last 50 diamonds
        Assert.Equal("0", p.Text("DiaText"));
        Assert.Equal("1 / 13", p.Text("SupplyText"));
        Assert.Equal("LV.1", p.Text("SupplyColumn/Level Text"));
        // After its first level the supply totem's next price is 100 diamonds.
        Assert.Equal("100", p.Text("SupplyColumn/Cost Text"));
        Assert.Equal("+20%", p.Text("RaceDamageColumn0/Ability Text"));
        Assert.Equal("+20%", p.Text("RaceHpColumn0/Ability Text"));
        Assert.Equal(11, red.CurrentDamage); // round(9 x 1.2), at once
        p.Do("wait 15");
        Assert.Equal(66, red.TempMaxHealth); // 55 x 1.2 from the re-init
        p.Restart();
        Assert.Equal("1 / 13", p.Text("SupplyText"));
        p.Do("tap Tab1");
        Assert.Equal("LV.1", p.Text("RaceDamageColumn0/Level Text"));
        Assert.Equal("100", p.Text("RaceHpColumn0/Cost Text"));
    }

    [Fact]
    public void TotemRefusedWhenDiamondsShort()
    {
        using Play p = Play.Started(tutorialDone: true, saved: Given.Saved(("Diamonds", 120)));
        p.Do("tap Tab1");
        // 120 - 50 leaves 70, short of the 100 the second level costs.
        p.Do("tap SupplyTotem"); // 50: 70 left, the next costs 100
        Assert.Contains("SupplyTotem: not interactable", p.Do("tap SupplyTotem"));
        Assert.Equal("70", p.Text("DiaText"));
        Assert.Equal("LV.1", p.Text("SupplyColumn/Level Text"));
    }

    // Quest 0 is open from the start and pays 500 gold and 1 diamond a minute: it is left out of the sums.
    [Fact]
    public void GoldTotemPaysEvery180sAndTheDiamondTotemSoonerPerLevelDownTo30s()
    {
        using (Play p = Play.Started(tutorialDone: true))
        {
            p.Do("tap Tab1");
            // One purchase brings the gold totem to level 1, which pays 1000 gold per payout.
            p.Do("tap GoldTotemButton"); // level 1
            int gold = p.Number("CoinText"), dia = p.Number("DiaText");
            // Each quest 0 payout brings 500 gold with 1 diamond, so 500 times the diamond gain is
            // removed; if quest 0 paid three times (+1500 gold, +3 diamonds) and the totem once,
            // the coin gain is 2500 and TotemGold is 1000.
            int TotemGold() => p.Number("CoinText") - gold - 500 * (p.Number("DiaText") - dia);
            // At 179 s the totem has not paid; by 181 s it has paid once.
            p.Do("wait 179");
            Assert.Equal(0, TotemGold());
            p.Do("wait 2");
            Assert.Equal(1000, TotemGold());
        }
        // With 16 saved levels one more purchase reaches level 17, where the interval bottoms out
        // at 30 s because the reduction is capped.
        using (Play p = Play.Started(tutorialDone: true, saved: Given.Saved(("Diamonds", 850), ("DiaArtiLevel", 16))))
        {
            p.Do("tap Tab1");
            p.Do("tap DiaTotemButton"); // level 17: 180 - min(160, 150) s
            Assert.StartsWith("30.0s", p.Text("DiaColumn/Ability Text"));
            int gold = p.Number("CoinText"), dia = p.Number("DiaText");
            // The inverse of TotemGold: quest gold divided by 500 counts quest 0's diamonds, and
            // integer division drops any remainder.
            int TotemDia() => p.Number("DiaText") - dia - (p.Number("CoinText") - gold) / 500;
            p.Do("wait 29");
            Assert.Equal(0, TotemDia());
            p.Do("wait 2");
            // At level 17 a payout brings 17 diamonds, one per level.
            Assert.Equal(17, TotemDia());
        }
    }

    // Rebirth
    [Fact]
    public void RebirthFromStage51PaysElevenDiamondsAStageAndStartsOver()
    {
        using Play p = Play.Started(tutorialDone: true, saved: Given.Saved(("CurrentStage", 51), ("MaxStage", 60), ("Diamonds", 0),
            ("MobCounts18", 2), ("RaceLevels0", 3)));
        p.Do("tap Tab1");
        // No potions are saved, so the default 3 are short of the 5 the special rebirth needs.
        Assert.Equal("+ 561", p.Text("RebirthReward0")); // 51 x (10 + 1)
        Assert.Contains("SpecialRebirthButton: not interactable", p.Do("tap SpecialRebirthButton")); // 3 potions
        p.Do("tap RebirthButton");
        // Opening the confirmation pauses the game by setting timeScale to 0.
        Assert.Equal(0f, Time.timeScale);
        p.Do("tap RebirthConfirm");
        // The 8 s wait covers the rebirth effect, after which time runs again.
        p.Do("wait 8");
        Assert.Equal(1f, Time.timeScale);
        Transform flash = RebirthManager.Instance.FlashLight1.transform;
        Quaternion turned = flash.rotation;
        p.Do("wait 1");
        // Two readings one second apart must match, showing the flash light was stopped when the
        // rebirth ended.
        Assert.Equal(turned, flash.rotation);             // the flash stopped turning
        Assert.Equal("561", p.Text("DiaText"));
        Assert.Equal("1", p.Text("StageText"));
        // The two saved monsters of kind 18 are replaced by a single 1-star monster.
        Assert.Equal(1, Assert.Single(MixManager.Instance.CurrentSpawnedMonster).myStarLevel);
        // The rebirth returns to the mix tab, so the race column is read without tapping a tab,
        // and race levels are reset.
        Assert.Equal("LV.0", p.Text("RaceUpgradeColumn0/LevelText")); // back on the mix tab
        p.Do("tap Tab1");
        Assert.Equal("BEST STAGE : 60", p.Text("BestStageText"));
        // Back at stage 1, rebirth is refused.
        Assert.Contains("RebirthButton: not interactable", p.Do("tap RebirthButton"));
        p.Restart();
        Assert.Equal(1, p.Monsters);
        Assert.Equal("LV.0", p.Text("RaceUpgradeColumn0/LevelText"));
        p.Do("tap Tab1");
        Assert.Equal("BEST STAGE : 60", p.Text("BestStageText"));
    }

    [Fact]
    public void SpecialRebirthDoublesForFivePotionsCancelGivesNothingAndStage9IsTooEarly()
    {
        using (Play p = Play.Started(tutorialDone: true, saved: Given.Saved(("CurrentStage", 10), ("Diamonds", 0), ("Potion", 5))))
        {
            p.Do("tap Tab1");
            // This stage's special reward reads +100; confirming it pays double, 200, and spends
            // all five potions.
            Assert.Equal("+ 100", p.Text("RebirthReward1"));
            p.Do("tap SpecialRebirthButton");
            // Cancelling closes SurePanel, resumes time and changes nothing.
            p.Do("tap RebirthCancel");
            Assert.False(p.Active("SurePanel"));
            Assert.Equal(1f, Time.timeScale);
            p.Do("tap SpecialRebirthButton");
            p.Do("tap RebirthConfirm");
            p.Do("wait 8");
            Assert.Equal("200", p.Text("DiaText"));
            Assert.Equal("0", p.Text("PotionText"));
            Assert.Equal("1", p.Text("StageText"));
        }
        using (Play p = Play.Started(tutorialDone: true, saved: Given.Saved(("CurrentStage", 9), ("Potion", 9))))
        {
            p.Do("tap Tab1");
            // At stage 9 the reward shows dashes and both rebirth buttons refuse, whatever the
            // potions.
            Assert.Equal("--------", p.Text("RebirthReward0"));
            Assert.Contains("RebirthButton: not interactable", p.Do("tap RebirthButton"));
            Assert.Contains("SpecialRebirthButton: not interactable", p.Do("tap SpecialRebirthButton"));
        }
    }

    // Quests
    [Fact]
    public void LockedQuestIsBoughtWithGoldAndOpenQuestsPayEveryRewardTime()
    {
        using Play p = Play.Started(tutorialDone: true, saved: Given.Saved(("Gold", 9000)));
        // 9000 - 5000 leaves 4000, too little for the second quest at 20000.
        p.Do("tap QuestButton[1]"); // Hunt the Wolves: 5000 gold to open; 1500 gold and 2 diamonds every 120 s
        p.Do("tap QuestButton[2]"); // Guard the Caravan: 20000 gold, refused
        Assert.Equal("4000", p.Text("CoinText"));
        // The purchase label shows the price of the first column that is still locked.
        Assert.Equal("20000", p.Text("PurchaseCostText")); // the first column still locked is Guard the Caravan
        p.Do("wait 121"); // quest 0 (open from the start) pays 500 gold and 1 diamond every 60 s
        // In 121 s quest 0 pays twice and quest 1 once: 4000 + 1000 + 1500 gold, and 50 default
        // diamonds + 2 + 2.
        Assert.Equal(4000 + 2 * 500 + 1500, p.Number("CoinText"));
        Assert.Equal(50 + 2 * 1 + 2, p.Number("DiaText"));
    }
}
