/*
 * Tests of monster handling outside the fight: summoning, merging, selling, the dictionary, the
 * tabs and the tutorial locks. Mobs writes saved MobCounts from (kind, count) pairs, Boxes finds
 * the grid boxes holding a kind, and Counts snapshots MixManager's counts. Each test drives the
 * game with taps, drags and waits through Play, then checks the HUD, the counts, the boxes and the
 * panels.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MonsterTests
{
    /// <summary>Saved monsters of a returning player: pairs of (kind, count).</summary>
    static Action Mobs(params int[] kindCount) => () =>
    {
        // An odd number of values makes the last read of kindCount[i + 1] go past the end and
        // throw.
        for (int i = 0; i < kindCount.Length; i += 2) ObscuredPrefs.SetInt("MobCounts" + kindCount[i], kindCount[i + 1]);
    };

    /// <summary>Names of the grid boxes holding that kind.</summary>
    static string[] Boxes(int kind) =>
        MixDragHandler.Instance.CurrentInfoBoxList.Where(b => b.myTypeIndex == kind).Select(b => b.name).ToArray();

    /// <summary>
    /// A copy is returned, so a snapshot does not follow later changes to MixManager's array.
    /// </summary>
    static int[] Counts => (int[])MixManager.Instance.MobCounts.Clone();

    [Fact]
    public void SummonPaysGoldForOneStarMonsterWithBoxAndNewMark()
    {
        using Play play = Play.Started();
        Assert.False(DictionaryManager.Instance.NewIcon.gameObject.activeInHierarchy);   // nothing found yet

        // An empty output means the tap met no refusal.
        Assert.Equal("", play.Do("tap SummonButton"));

        // 10000 - 1000 for one summon.
        Assert.Equal("9000", play.Text("CoinText"));
        Assert.Equal("1 / 12", play.Text("SupplyText"));
        Monster mob = Assert.Single(MixManager.Instance.CurrentSpawnedMonster);
        Assert.Equal(1, mob.myStarLevel);
        Assert.Equal(1, MixManager.Instance.MobCounts[mob.myTypeIndex]);
        Assert.Single(Boxes(mob.myTypeIndex));
        Assert.True(play.Active("BOX___0"));
        Assert.True(DictionaryManager.Instance.NewIcon.gameObject.activeInHierarchy);
    }

    [Fact]
    public void SummonWithFullSupplyIsDeniedAndCostsNothing()
    {
        using Play play = Play.Started(saved: () => ObscuredPrefs.SetInt("Gold", 20000));
        // Twelve summons at 1000 cost 12000 of the 20000 and fill all 12 places.
        play.Summon(12);
        Assert.Equal("12 / 12", play.Text("SupplyText"));
        Assert.Equal(8000, DataManager.GOLD);

        // A summon with no free place is refused and costs nothing.
        play.Do("tap SummonButton");

        Assert.Equal(12, play.Monsters);
        Assert.Equal(12, MixManager.Instance.MobCounts.Sum());
        Assert.Equal("12 / 12", play.Text("SupplyText"));
        Assert.Equal(8000, DataManager.GOLD);
    }

    [Fact]
    public void SummonNeedsTheFullThousandGold()
    {
        using Play play = Play.Started(saved: () => ObscuredPrefs.SetInt("Gold", 1000));

        play.Do("tap SummonButton");
        Assert.Equal(1, play.Monsters);
        Assert.Equal("0", play.Text("CoinText"));

        // With 0 gold the button refuses, and calling PurchaseGoldGacha directly does not summon
        // either.
        Assert.Equal("SummonButton: not interactable", play.Do("tap SummonButton").Trim());
        UIManager.Instance.PurchaseGoldGacha();
        Assert.Equal(1, play.Monsters);
        Assert.Equal(0, DataManager.GOLD);
        Assert.Equal("1 / 12", play.Text("SupplyText"));
    }

    [Fact]
    public void TestSpawnGivesTheChosenKind()
    {
        using Play play = Play.Started();

        // Option 3 of the dropdown gives kind 33.
        play.Do("select TestDropdown 3");
        play.Do("tap TestPurchase");

        Monster mob = Assert.Single(MixManager.Instance.CurrentSpawnedMonster);
        Assert.Equal(33, mob.myTypeIndex);
        Assert.Equal(1, MixManager.Instance.MobCounts[33]);
        Assert.Single(Boxes(33));
        Assert.Equal("1 / 12", play.Text("SupplyText"));
    }

    [Fact]
    public void MergingTwoSameBoxesMakesOneSparklingTwoStar()
    {
        using Play play = Play.Started(12, tutorialDone: true);
        play.Summon(3);
        var (a, b) = play.SamePair() ?? throw new Exception("seed 12 gives no pair");
        int kind = MixDragHandler.Instance.CurrentInfoBoxList.First(x => x.name == a).myTypeIndex;
        // The second tap comes 0.04 s after the first, while the panel is still moving; after 1 s
        // its height must be 1324.
        play.Do("tap MixButton");
        play.Do("wait 0.04");
        play.Do("tap MixButton");                 // closed before it was fully open
        play.Do("wait 1");
        Assert.Equal(1324, UIManager.Instance.DownBoxRect.sizeDelta.y);
        // Opened again and left to finish before the drag.
        play.Do("tap MixButton");
        play.Do("wait 1");

        play.Do($"drag {a} {b}");

        // Three monsters become two: the pair is used up and one 2-star is made.
        Assert.Equal(2, play.Monsters);
        Assert.Equal("2 / 12", play.Text("SupplyText"));
        Assert.Equal(0, MixManager.Instance.MobCounts[kind]);
        int made = MixManager.Instance.LastestCombineIndex;
        Assert.Equal(2, MixManager.Instance.ReturnCorrectMob(made).myStarLevel);
        Assert.Equal(1, MixManager.Instance.MobCounts[made]);
        MixDragBox box = MixDragHandler.Instance.CurrentInfoBoxList.Single(x => x.myTypeIndex == made);
        Assert.True(box.SparkImage.enabled);
    }

    [Fact]
    public void MergeNeedsOpenPanelSameRaceSameStarAndNoSixStars()
    {
        // two green 1-stars; red: a 1-star, a 2-star and two 6-stars; a yellow 1-star
        using Play play = Play.Started(tutorialDone: true, saved: Mobs(2, 2, 0, 1, 6, 1, 54, 2, 1, 1));
        int[] before = Counts;
        string[] green = Boxes(2);
        string red = Boxes(0)[0];

        // With the panel closed no drag may merge, in either direction.
        play.Do($"drag {green[0]} {green[1]}");       // panel closed: the boxes are stacked,
        play.Do($"drag {green[1]} {green[0]}");       // so one of the two lands on the other box
        play.Do("tap MixButton");
        play.Do("wait 1");
        play.Do($"drag {red} {Boxes(1)[0]}");         // other race
        play.Do($"drag {red} {Boxes(6)[0]}");         // other star
        play.Do($"drag {Boxes(54)[0]} {Boxes(54)[1]}");

        // None of the refused drags changed a count or a monster.
        Assert.Equal(7, play.Monsters);
        Assert.Equal(before, Counts);
        play.Do($"drag {green[0]} {green[1]}");       // while the green pair does merge
        // The same green pair merges once the panel is open: 7 becomes 6.
        Assert.Equal(6, play.Monsters);
    }

    [Fact]
    public void InfoShowsTheMonsterAndSellPaysItsResellCost()
    {
        using Play play = Play.Started(tutorialDone: true, saved: Mobs(0, 2, 54, 1));

        // Tapping a box opens its InfoPanel.
        play.Do("tap " + Boxes(54)[0]);
        string info = play.Do("show InfoPanel");
        Assert.Contains("InfoPanel/NameText: Dragon Emperor", info);
        Assert.Contains("InfoPanel/AtkText: 288", info);
        Assert.Contains("InfoPanel/HPText: 3120", info);
        Assert.Contains("SellTap/CostText: 40000", info);
        int gold = DataManager.GOLD;

        play.Do("tap SellButton");

        // Selling adds the shown resell cost and updates the label.
        Assert.Equal(gold + 40000, DataManager.GOLD);
        Assert.Equal((gold + 40000).ToString(), play.Text("CoinText"));
        Assert.Equal(0, MixManager.Instance.MobCounts[54]);
        Assert.Equal(2, play.Monsters);
        Assert.Empty(Boxes(54));
        // The sold kind's box is gone and the panel closes.
        Assert.False(play.Active("InfoPanel"));
    }

    [Fact]
    public void TheLastMonsterCannotBeSold()
    {
        using Play play = Play.Started(tutorialDone: true, saved: Mobs(0, 1));
        play.Do("tap BOX___0");
        int gold = DataManager.GOLD;

        // With one monster left the button refuses, and calling SellCharacter directly also
        // changes nothing.
        Assert.Equal("SellButton: not interactable", play.Do("tap SellButton").Trim());
        CharacterSelectionManager.Instance.chrInfoPanel.SellCharacter();

        Assert.Equal(1, play.Monsters);
        Assert.Equal(1, MixManager.Instance.MobCounts[0]);
        Assert.Equal(gold, DataManager.GOLD);
    }

    [Fact]
    public void DictionaryCountsAndLightsFoundKindsAndClearsTheNewMark()
    {
        // found before and merged away since: red kinds 6 and 54 (2nd and last of the red tab)
        using Play play = Play.Started(9, tutorialDone: true, saved: () =>
        {
            // CHR flags mark kinds found before, though none of these monsters exists now.
            ObscuredPrefs.SetBool("CHR6", true);
            ObscuredPrefs.SetBool("CHR54", true);
        });
        play.Summon(2);
        Assert.Equal(2, MixManager.Instance.MobCounts[0]);   // seed 9: two Village Squires (kind 0, first of the red tab)
        Assert.True(DictionaryManager.Instance.NewIcon.gameObject.activeInHierarchy);

        play.Do("tap DictionaryButton");
        string shown = play.Do("show DictionaryPanel");
        // Three of 60 kinds found: 0, 6 and 54.
        Assert.Contains("DictionaryPanel/SupplyText: 3 / 60", shown);
        // Only found kinds' icons are listed with a bracketed value.
        Assert.Equal(3, shown.Split('\n').Count(l => l.Contains("/MobIcon: ["))); // kinds not found yet can't be seen
        Assert.False(DictionaryManager.Instance.NewIcon.gameObject.activeInHierarchy);
        Image[] icons = DictionaryManager.Instance.MobIcons;
        // The first ten icons are the red tab: positions 0, 1 and 9 (kinds 0, 6, 54) are lit
        // white.
        Assert.Equal(new[] { 0, 1, 9 }, Enumerable.Range(0, 10).Where(i => icons[i].color == Color.white));
        play.Do("tap DictionaryTab3");
        // Nothing found on tab 3, so no icon is white there.
        Assert.DoesNotContain(icons, i => i.color == Color.white);

        play.Do("tap DictionaryClose");
        play.Do("wait 1");
        Assert.False(play.Active("DictionaryPanel"));
        // A third squire is of a kind already found, so no new mark.
        play.Summon(1);                                      // seed 9: a third squire, no new mark
        Assert.Equal(3, MixManager.Instance.MobCounts[0]);
        Assert.False(DictionaryManager.Instance.NewIcon.gameObject.activeInHierarchy);
    }

    [Fact]
    public void TabsSwitchThePanels()
    {
        using Play play = Play.Started(tutorialDone: true);
        string[] panels = { "MixPanel", "RebirthPanel", "ShopPanel", "SettingsPanel" };
        // Only MixPanel is active at start; each tab then shows its own panel alone.
        Assert.Equal(new[] { "MixPanel" }, panels.Where(play.Active));

        foreach (int tab in new[] { 1, 2, 3, 0 })
        {
            play.Do("tap Tab" + tab);
            Assert.Equal(new[] { panels[tab] }, panels.Where(play.Active));
        }
    }

    [Fact]
    public void TutorialNeedsAMergeBeforeClosingAndStaysDone()
    {
        using Play play = Play.Started(12);
        play.Summon(3);
        var (a, b) = play.SamePair() ?? throw new Exception("seed 12 gives no pair");

        play.Do("tap MixButton");
        play.Do("wait 1");
        // Closing the mix panel without a merge does not finish the tutorial.
        play.Do("tap MixButton");                 // closed without a merge
        Assert.False(TutorialManager.Instance.CompleteTutorial);

        play.Do("tap MixButton");
        play.Do("wait 1");
        play.Do($"drag {a} {b}");
        // The merge alone does not finish it either; the panel must be closed after it.
        Assert.False(TutorialManager.Instance.CompleteTutorial);
        play.Do("tap MixButton");

        Assert.True(TutorialManager.Instance.CompleteTutorial);
        // Finishing the tutorial activates every skill checker, and this survives a restart.
        Assert.All(SkillManager.Instance.SkillChecker, c => Assert.True(c.gameObject.activeInHierarchy));
        play.Restart();
        Assert.True(TutorialManager.Instance.CompleteTutorial);
        Assert.True(play.Active("UserSkill3"));
        play.Do("tap Tab1");
        Assert.True(play.Active("RebirthPanel"));
    }

    [Fact]
    public void TutorialLocksTabsDictionaryUpgradesSellAndSkills()
    {
        using Play play = Play.Started(saved: Mobs(0, 2));
        // During the tutorial the skill checkers are inactive.
        Assert.All(SkillManager.Instance.SkillChecker, c => Assert.False(c.gameObject.activeInHierarchy));

        play.Do("tap Tab1");
        play.Do("tap DictionaryButton");
        // The tab and the dictionary stay locked: MixPanel remains and neither panel opens.
        play.Do("wait 1");
        Assert.True(play.Active("MixPanel"));
        Assert.False(play.Active("RebirthPanel"));
        Assert.False(play.Active("DictionaryPanel"));

        int gold = DataManager.GOLD;
        // The race upgrade and the sale are both ignored: no level, no sale and no gold change.
        play.Do("tap RaceUpgrade0");
        Assert.Equal("LV.0", play.Text("RaceUpgradeColumn0/LevelText"));
        play.Do("tap BOX___0");
        play.Do("tap SellButton");
        Assert.Equal(2, MixManager.Instance.MobCounts[0]);
        Assert.Equal(gold, DataManager.GOLD);
    }
}
