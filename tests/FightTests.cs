/*
 * Tests of the fight: stages and drops, user skills, damage rules, passive and active monster
 * skills, and boss skills. Start gives a fixed seed and one monster per listed kind on top of the
 * saved values; UntilFighting steps frames until a stage is engaged; Set makes enemies last or
 * stay harmless; Count and Cloned search the "show" output and the engine's objects. Assertions
 * mix HUD text with fields of FightManager, MixManager, the monsters and the bosses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>The fight and its stages, the user skills, and the fight rules they rest on.</summary>
public class FightTests
{
    /// <summary>
    /// These shortcuts read the singletons on every use, so they follow the lists as the game
    /// changes them.
    /// </summary>
    static FightManager Fight => FightManager.Instance;
    static List<Monster> Mobs => MixManager.Instance.CurrentSpawnedMonster;
    static List<Boss> Enemies => Fight.bossMobList;

    /// <summary>A returning player (tutorial done unless said) with these monster kinds, one each, and saved values.</summary>
    static Play Start(int seed, int[] kinds, Action saved = null, bool tutorialDone = true) =>
        Play.Started(seed, tutorialDone, () =>
        {
            // Counts are incremented rather than set, so a kind listed twice gets 2 monsters.
            foreach (int k in kinds) ObscuredPrefs.SetInt("MobCounts" + k, ObscuredPrefs.GetInt("MobCounts" + k, 0) + 1);
            // The caller's values are written after the kinds, so they can override a MobCounts
            // entry.
            saved?.Invoke();
        });

    /// <summary>Runs frames until the stage's enemies are spawned, all alive, and the fight is on.</summary>
    static void UntilFighting(Play p)
    {
        // At most 500 steps of 0.02 s, 10 s of game time; requiring every enemy alive skips the
        // moment when a cleared stage's dead enemies are still listed.
        for (int i = 0; i < 500 && !(Fight.StartFight && Enemies.Count > 0 && Enemies.All(e => e.isAlive)); i++) p.Do("wait 0.02");
        Assert.True(Fight.StartFight, "the fight never started");
    }

    /// <summary>Sets an enemy's damage and hp (the public InitBoss, as FightManager does), to make a fight last.</summary>
    static void Set(Boss e, float damage, float hp)
    {
        e.InitBoss(damage, hp);
        // startHealth and TempMaxHealth are overwritten too, so all three health values agree with
        // the new hp.
        e.startHealth = e.TempMaxHealth = hp;
    }

    /// <summary>
    /// Whole trimmed lines are compared, so a line ending "-13" is not counted when "-130" is
    /// shown.
    /// </summary>
    static int Count(string shown, string line) => shown.Split('\n').Count(l => l.Trim() == line);

    /// <summary>
    /// Spawned copies carry the "(Clone)" suffix; any such object still present counts.
    /// </summary>
    static bool Cloned(string name) => Engine.Objects.Any(g => g.name == name + "(Clone)");

    [Fact]
    public void MonstersFightStagesAndCollectDroppedCoins()
    {
        using Play p = Start(3, new[] { 0, 1, 2 });
        Assert.Equal(("1", "10000", 3), (p.Text("StageText"), p.Text("CoinText"), Enemies.Count));

        // The wait's own output is kept with the screen dump, so damage texts that appear during
        // it are also searched.
        string shown = p.Do("wait 2") + p.Do("show");
        Assert.Contains("dmgText_Enemy(Clone)/Body: -", shown);  // monsters hit enemies
        Assert.Contains("dmgText_Player(Clone)/Body: -", shown); // enemies hit monsters

        // Up to 10 s for stage 1 to fall.
        for (int i = 0; i < 100 && p.Text("StageText") == "1"; i++) p.Do("wait 0.1");
        Assert.Equal("2", p.Text("StageText"));
        Assert.Equal("STAGE 2", p.Text("NoticeBox/InfoText"));
        // The 1.5 s wait lets the dropped coins be collected before the coin label is read.
        p.Do("wait 1.5");
        Assert.Equal("10144", p.Text("CoinText")); // 3 enemies x 4 coins x 12 gold

        p.Do("wait 20");
        Assert.True(int.Parse(p.Text("StageText")) >= 4, "stage " + p.Text("StageText"));
        int gold = int.Parse(p.Text("CoinText"));
        // Every gain on these stages comes in whole coins of 12 gold, so the gain over 10000 must
        // divide by 12.
        Assert.True(gold > 10144 && (gold - 10000) % 12 == 0, "gold " + gold);
    }

    [Fact]
    public void UserSkills_SpendPotionsForTheirEffects()
    {
        using Play p = Start(5, new[] { 6, 7, 8 }, () => { ObscuredPrefs.SetInt("CurrentStage", 13); ObscuredPrefs.SetInt("Potion", 4); });
        UntilFighting(p);
        // Every monster first takes 60 damage so the heal has room to show.
        foreach (Monster m in Mobs) m.TakeDamage(Enemies[0], 60, 1);
        float[] before = Mobs.Select(m => m.health).ToArray();

        p.Do("tap UserSkill1"); // heal 50%
        // The heal adds round(startHealth x 0.5) and is capped at TempMaxHealth; with startHealth
        // 100 and 40 left the result is 90.
        for (int i = 0; i < Mobs.Count; i++)
            Assert.Equal(Math.Min(Mobs[i].TempMaxHealth, before[i] + Mathf.Round(Mobs[i].startHealth * 0.5f)), Mobs[i].health);

        // Worked out before the attack buff is tapped: with damage summing to 50 the expected hit
        // is 40.
        int hit = (int)Mathf.Round(0.8f * Mobs.Sum(m => m.CurrentDamage));
        p.Do("tap UserSkill0"); // every enemy
        p.Do("tap UserSkill2"); // attack buff
        p.Do("tap UserSkill3"); // speed buff
        string shown = p.Do("wait 1.4") + p.Do("show");
        // Exactly three damage lines of that value must appear.
        Assert.Equal(3, Count(shown, "dmgText_Skill(Clone)/Body: -" + hit));
        // Four skills used, four potions spent: one potion each.
        Assert.Equal("0", p.Text("PotionText"));
        Assert.All(Mobs, m => Assert.True(m.BuffAtk_Enable && m.BuffSpd_Enable, m.name + " has no buff"));

        // A copy is iterated so the loop holds even if Die removes the enemy from the list.
        foreach (Boss e in Enemies.ToArray()) e.Die(); // the stage is cleared: the monsters re-init, the 100 s buffs go on
        p.Do("wait 3");
        Assert.Equal("15", p.Text("StageText"));
        // After about 4 s the 100 s speed buff must still have more than 90 s left.
        Assert.All(Mobs, m => Assert.True(m.BuffAtk_Enable && m.currentBuffSpdTime > 90, m.name + " lost its buff"));
    }

    [Fact]
    public void UserSkills_NoPotionNoFightOrTutorialMeansNoSkill()
    {
        using (Play p = Start(5, new[] { 6 }))
        {
            // Before the fight starts, a skill tap spends none of the default 3 potions.
            Assert.False(Fight.StartFight);
            p.Do("tap UserSkill0"); // before the fight
            Assert.Equal("3", p.Text("PotionText"));
        }
        using (Play p = Start(5, new[] { 6 }, () => ObscuredPrefs.SetInt("Potion", 0)))
        {
            UntilFighting(p);
            // With no potions the button itself refuses.
            Assert.Contains("UserSkill1: not interactable", p.Do("tap UserSkill1"));
            Assert.Equal("0", p.Text("PotionText"));
        }
        using (Play p = Start(5, new[] { 6 }, tutorialDone: false))
        {
            UntilFighting(p);
            // During the tutorial the skill buttons are not active, and a direct TotemSkills call
            // still spends nothing.
            Assert.Contains("UserSkill0: no such active object", p.Do("tap UserSkill0"));
            SkillManager.Instance.TotemSkills(0);
            Assert.Equal("3", p.Text("PotionText"));
        }
    }

    [Fact]
    public void UserSkills_HealNeverTakesAMonsterBelowItsRaceBonusHealth()
    {
        using Play p = Start(5, new[] { 6 }, () => ObscuredPrefs.SetInt("RaceLevels0", 1)); // human +10% hp
        UntilFighting(p);
        Monster m = Mobs[0];
        // The precondition: the bonus applies and the monster is at full health.
        Assert.True(m.TempMaxHealth > m.startHealth && m.health == m.TempMaxHealth, "no race bonus");
        p.Do("tap UserSkill1");
        // The heal on a full monster must not bring health down to a value based on startHealth.
        Assert.True(m.health > m.startHealth, $"healed down to {m.health} of {m.TempMaxHealth}");
    }

    [Fact]
    public void StageTypesAndDrops_BossStageDropsDiamondsNotCoins()
    {
        using Play p = Start(4, new[] { 6, 7, 8 }, () => ObscuredPrefs.SetInt("CurrentStage", 4));
        // GetStageType takes the stage index (CurrentStage 4 shows as stage 5): indices 2 and 12
        // are middle bosses, 4 and 14 bosses, 9 and 19 big bosses, so the pattern repeats every
        // 10.
        var types = new[] { 0, 2, 4, 5, 9, 12, 14, 19 }.Select(Fight.GetStageType);
        Assert.Equal(new[] { StageTypes.Normal, StageTypes.MiddleBoss, StageTypes.Boss, StageTypes.Normal, StageTypes.BigBoss,
            StageTypes.MiddleBoss, StageTypes.Boss, StageTypes.BigBoss }, types);

        UntilFighting(p);
        Assert.Equal(75f, Assert.Single(Enemies).health); // 50 hp x Boss_Pow 1.5
        Assert.True(p.Active("BossStageText"));
        // Up to 20 s for the boss stage to fall.
        for (int i = 0; i < 200 && p.Text("StageText") == "5"; i++) p.Do("wait 0.1");
        p.Do("wait 1.5");
        Assert.Equal("10000", p.Text("CoinText"));
        // A boss stage pays 15 to 19 diamonds over the starting 50 and no coins.
        Assert.InRange(int.Parse(p.Text("DiaText")), 50 + 15, 50 + 19);
    }

    [Fact]
    public void ClearAndLoss_LosingFallsBackOneStageAndRevivesTheField()
    {
        // Index 9 is a big-boss stage whose single enemy outmatches the three starting monsters,
        // so the stage is lost.
        using (Play p = Start(3, new[] { 0, 1, 2 }, () => { ObscuredPrefs.SetInt("CurrentStage", 9); ObscuredPrefs.SetInt("MaxStage", 9); }))
        {
            UntilFighting(p);
            Assert.Equal(1000f, Assert.Single(Enemies).health); // 100 hp x BigBoss_Pow 10
            // The attack buff is switched on so the loss can be seen clearing it.
            p.Do("tap UserSkill2");
            Assert.True(CheckSkillsDelay.AtkIsEnable);
            for (int i = 0; i < 300 && p.Text("StageText") == "10"; i++) p.Do("wait 0.1");
            // The loss drops CurrentStage from 9 to 8 (shown as 9) while MaxStage keeps 9.
            Assert.Equal(("9", "STAGE 9", 8, 9), (p.Text("StageText"), p.Text("NoticeBox/InfoText"), DataManager.CurrentStage, DataManager.MaxStage));
            Assert.Empty(Enemies);
            Assert.Empty(MissileManager.Instance.currentSpwanedMissile);
            Assert.False(CheckSkillsDelay.AtkIsEnable);
            Assert.All(Mobs, m => Assert.False(m.isAlive));

            // After 2.1 s the field revives at full health and the normal stage 9 brings three
            // enemies.
            p.Do("wait 2.1");
            Assert.All(Mobs, m => Assert.True(m.isAlive && m.health == m.TempMaxHealth));
            Assert.Equal(3, Enemies.Count); // stage 9 is a normal one
        }
        using (Play p = Start(3, new[] { 0 }, () => ObscuredPrefs.SetInt("MaxStage", 5)))
        {
            UntilFighting(p);
            Mobs[0].Die();
            p.Do("wait 0.1");
            // A loss on the first stage stays at index 0 rather than going lower.
            Assert.Equal(("1", "STAGE 1", 0), (p.Text("StageText"), p.Text("NoticeBox/InfoText"), DataManager.CurrentStage));
            for (int i = 0; i < 200 && p.Text("StageText") == "1"; i++) p.Do("wait 0.1");
            // Clearing stage 1 moves to index 1, and MaxStage stays at the saved 5.
            Assert.Equal(("2", 1, 5), (p.Text("StageText"), DataManager.CurrentStage, DataManager.MaxStage));
        }
    }

    [Fact]
    public void TakeDamage_RoundsClampsDiesUnderOneAndMissesUnderNoLimit()
    {
        using Play p = Start(6, new[] { 22, 6 }, () => ObscuredPrefs.SetInt("CurrentStage", 10));
        UntilFighting(p);
        // Weak, sturdy enemies keep the fight going while damage is applied by hand.
        foreach (Boss e in Enemies) Set(e, 5, 5000);
        Monster duelist = Mobs.Single(m => m.mySkillType == MobSkillType.E), plain = Mobs.Single(m => m != duelist);
        Boss a = Enemies[0], b = Enemies[1];

        // 12.6 rounds to 13: 5000 - 13 = 4987, and the damage text shows -13.
        a.TakeDamage(plain, 12.6f, 0);
        Assert.Equal(4987f, a.health);
        Assert.Contains("dmgText_Enemy(Clone)/Body: -13", p.Do("show"));
        // Damage past the remaining health clamps at 0 and kills.
        b.TakeDamage(plain, 9000, 0);
        Assert.Equal((0f, false), (b.health, b.isAlive));

        plain.TakeDamage(a, plain.health / 2, 1);
        plain.GetHeal(0.5f);
        // Leaving 0.5 health kills, since health under 1 counts as dead.
        plain.TakeDamage(a, plain.health - 0.5f, 1); // leaves 0.5
        Assert.False(plain.isAlive);

        // Up to 20 s for skill E to switch on no-limit.
        for (int i = 0; i < 200 && !duelist.NoLimit_Enable; i++) p.Do("wait 0.1");
        Assert.True(duelist.NoLimit_Enable, "skill E never gave no-limit");
        float hp = duelist.health;
        duelist.TakeDamage(a, 50, 1);
        // Under no-limit the hit leaves health unchanged and a MISS text is shown.
        Assert.Equal(hp, duelist.health);
        Assert.Contains("dmgText_NoLimit(Clone)/Body: MISS", p.Do("show"));
    }

    [Fact]
    public void Passives_DBlocksEveryThirdHit_KRevivesOnceAtHalf_MReflectsAFifth()
    {
        using Play p = Start(7, new[] { 32, 35, 41 }, () => ObscuredPrefs.SetInt("CurrentStage", 10));
        UntilFighting(p);
        Boss e = Enemies[0];
        Monster d = Mobs.Single(m => m.myPassiveType == PassiveType.D), k = Mobs.Single(m => m.myPassiveType == PassiveType.K),
            mirror = Mobs.Single(m => m.myPassiveType == PassiveType.M);

        float dHp = d.health;
        for (int i = 0; i < 6; i++) d.TakeDamage(e, 10, 1);
        // Six hits of 10 with the third and sixth blocked: 40 lost.
        Assert.Equal(dHp - 40, d.health); // hits 3 and 6 blocked

        k.TakeDamage(e, k.health + 5, 1);
        // The first lethal hit revives K at half its startHealth; the second one kills.
        Assert.Equal((true, k.startHealth * 0.5f), (k.isAlive, k.health));
        k.TakeDamage(e, k.health + 5, 1);
        Assert.False(k.isAlive);

        float eHp = e.health, mHp = mirror.health;
        mirror.TakeDamage(e, 50, 1);
        // A fifth of the 50 taken, 10, is dealt back to the attacker.
        Assert.Equal((mHp - 50, eHp - 10), (mirror.health, e.health));
    }

    [Fact]
    public void Passives_EDoublesEveryFifthHit_GExplodesOnDeath()
    {
        using Play p = Start(8, new[] { 31, 40 }, () => ObscuredPrefs.SetInt("CurrentStage", 10));
        UntilFighting(p);
        // Zero-damage enemies with 100000 health neither kill nor die.
        foreach (Boss e in Enemies) Set(e, 0, 100000);
        Monster tiger = Mobs.Single(m => m.myPassiveType == PassiveType.E), g = Mobs.Single(m => m.myPassiveType == PassiveType.G);

        // G is moved onto enemy 0 so at least one enemy is in the blast.
        g.myTransform.position = Enemies[0].myTransform.position;
        float[] hp = Enemies.Select(e => e.health).ToArray();
        bool[] near = Enemies.Select(e => Vector2.Distance(g.myTransform.position, e.myTransform.position) < 1).ToArray();
        Assert.Contains(false, near); // one enemy out of range
        g.Die();
        // Only enemies within distance 1 lose exactly 100; the others are untouched.
        Assert.Equal(near.Select((n, i) => hp[i] - (n ? 100 : 0)), Enemies.Select(e => e.health));

        var hits = new List<float>();
        float total = Enemies.Sum(e => e.health);
        // Each frame's drop in total enemy health is one hit from the tiger, G being dead; up to
        // 450 frames, 9 s, until five hits are seen.
        for (int i = 0; i < 450 && hits.Count < 5; i++)
        {
            p.Do("wait 0.02");
            float now = Enemies.Sum(e => e.health);
            if (now < total) hits.Add(total - now);
            total = now;
        }
        float dmg = tiger.CurrentDamage;
        // The fifth hit deals double damage.
        Assert.Equal(new[] { dmg, dmg, dmg, dmg, 2 * dmg }, hits);
    }

    [Fact]
    public void Passives_FRaisesDamageByATenthOncePerTenAttacks()
    {
        using Play p = Start(9, new[] { 36 }, () => ObscuredPrefs.SetInt("CurrentStage", 10));
        UntilFighting(p);
        foreach (Boss e in Enemies) Set(e, 0, 1000000);
        Monster templar = Mobs.Single();
        float dmg = templar.CurrentDamage;

        // Up to 40 s of frames until the passive first raises the damage.
        for (int i = 0; i < 2000 && templar.CurrentDamage == dmg; i++) p.Do("wait 0.02");
        Assert.Equal(dmg * 1.1f, templar.CurrentDamage);
        float total = Enemies.Sum(e => e.health);
        // Five more seconds give some attacks but fewer than ten, so no second raise.
        p.Do("wait 5");                                   // a few attacks more, fewer than ten
        Assert.True(Enemies.Sum(e => e.health) < total, "no attack");
        Assert.Equal(dmg * 1.1f, templar.CurrentDamage);
    }

    [Fact]
    public void ActiveSkills_EveryMonsterSkillReachesItsEffectWithoutException()
    {
        using Play p = Start(3, Enumerable.Range(18, 42).ToArray());
        UntilFighting(p);
        // 2 damage and 60000 health outlast every cool-down before the stage falls.
        foreach (Boss e in Enemies) Set(e, 2, 60000); // lasts past every cool-down, then falls
        // SkillObjects is paired with these letters by position, so its order must follow this
        // list.
        var objectSkills = new[] { "A", "C", "F", "H", "I", "K", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z", "ZZ", "ZZZ" }
            .Select((t, i) => (Enum.Parse<MobSkillType>(t), SkillManager.Instance.SkillObjects[i].name));
        // These skills are recognised by the name of the particle object they spawn.
        var particles = new[] { (MobSkillType.D, "Skill_BROWN_6_HEAL"), (MobSkillType.M, "Buff_Heal"), (MobSkillType.N, "RespawnParticle_Spawner") };
        var seen = new HashSet<MobSkillType>();
        string log = "";
        // Up to 300 steps of 0.06 s while the fight lasts; flags are sampled every step because
        // buffs and stuns run out.
        for (int i = 0; i < 300 && Fight.StartFight; i++)
        {
            log += p.Do("wait 0.06");
            if (Mobs.Any(m => m.BuffSpd_Enable)) seen.Add(MobSkillType.B);
            if (Mobs.Any(m => m.BuffAtk_Enable)) seen.Add(MobSkillType.G);
            if (Mobs.Any(m => m.NoLimit_Enable)) seen.Add(MobSkillType.E);
            if (Enemies.Any(e => e.Aggro_Enable)) seen.Add(MobSkillType.J);
            if (Enemies.Any(e => e.myThunderDot.gameObject.activeSelf)) seen.Add(MobSkillType.L);
        }
        // Stages are cleared with projectiles still flying, and the log must hold no exception.
        log += p.Do("wait 20"); // stages cleared with skills in flight
        // Object-based skills are checked once after the waits, against objects that still exist.
        foreach (var (type, name) in objectSkills.Concat(particles)) if (Cloned(name)) seen.Add(type);

        Assert.Empty(Enum.GetValues<MobSkillType>().Where(t => t != MobSkillType.NONE && !seen.Contains(t)));
        Assert.DoesNotContain("Exception", log);
        Assert.True(int.Parse(p.Text("StageText")) > 1, "the long stage never fell");
    }

    [Fact]
    public void BossSkills_EveryBossSkillReachesItsEffect()
    {
        using Play p = Start(3, new[] { 6, 7, 8, 9, 10, 11, 6, 7, 8, 9, 10, 11 });
        UntilFighting(p);
        Boss[] bosses = Fight.BossMobs.Select((prefab, k) =>
        {
            // One boss per prefab is spawned from the pool, 0.5 apart along x from the boss head's
            // position.
            Boss b = EZ_Pooling.EZ_PoolManager.Spawn(prefab, Fight.BossHeadObj.myTransform.position + new Vector3(k * 0.5f, 0), Quaternion.identity).GetComponent<Boss>();
            Set(b, 2, 100000);
            return b;
        }).ToArray();
        (bosses[1].SkillDamage, bosses[2].SkillDamage, bosses[3].CurrentDamage) = (25, 45, 10); // ATTACKALL, ATTACKTHREE, HEAL gives 5
        // The five prefabs cover every boss skill, in this order.
        Assert.Equal(new[] { BossSkillType.AGGRO, BossSkillType.ATTACKALL, BossSkillType.ATTACKTHREE, BossSkillType.HEAL, BossSkillType.STURN },
            bosses.Select(b => b.mySkillType).Distinct());

        var seen = new HashSet<string>();
        float[] mobHp = Mobs.Select(m => m.health).ToArray(), bossHp = bosses.Select(b => b.health).ToArray();
        string log = "";
        for (int i = 0; i < 300; i++)
        {
            log += p.Do("wait 0.06");
            float[] lost = Mobs.Select((m, j) => mobHp[j] - m.health).ToArray();
            float[] living = lost.Where((l, j) => Mobs[j].isAlive).ToArray();
            // ATTACKALL is seen when every living monster lost at least 25 in the same step.
            if (living.Length > 0 && living.All(l => l >= 25)) seen.Add("ATTACKALL");
            if (lost.Any(l => l >= 45)) seen.Add("ATTACKTHREE");
            // HEAL is seen when any boss has more health than a step earlier.
            if (bosses.Where((b, j) => b.health > bossHp[j]).Any()) seen.Add("HEAL");
            if (Mobs.Any(m => m.Sturn_Enable)) seen.Add("STURN");
            if (Mobs.Any(m => m.Aggro_Enable && m.tempAggroMob == bosses[0])) seen.Add("AGGRO");
            // Baselines are refreshed each step so losses and gains cover 0.06 s only.
            mobHp = Mobs.Select(m => m.health).ToArray();
            bossHp = bosses.Select(b => b.health).ToArray();
        }
        Assert.Equal(new[] { "AGGRO", "ATTACKALL", "ATTACKTHREE", "HEAL", "STURN" }, seen.OrderBy(s => s));
        Assert.True(Cloned("Boss_Skill_Atkall") && Cloned("Boss_Skill_AttackOne"));
        Assert.DoesNotContain("Exception", log);
    }
}
