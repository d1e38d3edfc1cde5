/*
 * Checks the first-launch HUD values, and checks that coins, supply, stage, monster counts, a race
 * upgrade and the SFX mute come back after quitting and restarting on the same save.
 */
using System.Linq;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstLaunchHudShowsTheStartingValues()
    {
        using Play play = Play.Started();

        string hud = play.Do("show HUD");

        Assert.Contains("HUD/CoinText: 10000", hud);
        Assert.Contains("HUD/DiaText: 50", hud);
        Assert.Contains("HUD/PotionText: 3", hud);
        Assert.Contains("HUD/StageText: 1", hud);
        Assert.Contains("HUD/SupplyText: 0 / 12", hud);
        Assert.Equal(0, play.Monsters);
        Assert.Empty(MixDragHandler.Instance.CurrentInfoBoxList);
    }

    [Fact]
    public void WhatWasPlayedIsShownAgainAfterARestart()
    {
        using Play play = Play.Started(tutorialDone: true);
        play.Summon(2);
        play.Do("tap RaceUpgrade0");
        play.Do("tap Tab3");
        play.Do("tap SFXButton");
        play.Do("tap Tab0");
        // From the first-launch 10000 coins, two summons and one race-0 upgrade leave 7000.
        Assert.Equal("7000", play.Text("CoinText"));
        // The copy is taken before quitting, so the restarted counts are compared with values from
        // the first session.
        int[] mobs = (int[])MixManager.Instance.MobCounts.Clone();
        string stage = play.Text("StageText");

        // Quits here, so Restart sees the session as ended and skips its own quit.
        play.Do("quit");
        play.Restart();

        Assert.Equal("7000", play.Text("CoinText"));
        Assert.Equal("2 / 12", play.Text("SupplyText"));
        Assert.Equal(stage, play.Text("StageText"));
        Assert.Equal(mobs, MixManager.Instance.MobCounts);
        Assert.Equal(2, MixDragHandler.Instance.CurrentInfoBoxList.Count);
        // After one upgrade the race-0 column shows level 1, a next cost of 2000 and a +10% damage
        // bonus.
        Assert.Equal("LV.1", play.Text("RaceUpgradeColumn0/LevelText"));
        Assert.Equal("2000", play.Text("RaceUpgradeColumn0/CostText"));
        Assert.Equal("+10%", play.Text("RaceUpgradeColumn0/DamageText"));
        Assert.True(SoundManager.Instacne.SFXmuted);
        play.Do("tap Tab3");
        // Reopening settings, the SFX image shows the first SFXImages sprite, matching the mute
        // saved before the restart.
        Assert.Same(SettingManager.Instance.SFXImages[0], SettingManager.Instance.SFXImage.sprite);
    }
}
