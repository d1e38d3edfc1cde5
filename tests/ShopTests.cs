/*
 * Drives the game through text commands to check the shop tab's diamond race gacha, totem
 * packages, real-money items and receipt check, the timed reward monster, the shop video timer,
 * the settings mutes and link buttons, and the Escape quit panel. Each test starts a Play on a
 * fresh save, taps UI objects by name, and reads their labels or the managers' singletons. Restart
 * reloads the same save to show what persisted. A local HttpListener answers the game's receipt
 * check with a chosen reply or none, and the purchasing state set by PayNextPurchase is reset in a
 * finally block so later tests start without it.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests
{
    // Shop
    [Fact]
    public void ShopSellsARaceGachaMonsterShownOnTheGachaPanel()
    {
        using Play p = Play.Started(tutorialDone: true, saved: Given.Saved(("Diamonds", 300)));
        p.Do("tap Tab2");
        Assert.True(p.Active("ShopPanel"));
        p.Do("tap GachaRace1");
        // The save starts with 300 diamonds and one race gacha leaves "0", so one draw costs all
        // 300.
        Assert.Equal("0", p.Text("DiaText"));
        Monster got = Assert.Single(MixManager.Instance.CurrentSpawnedMonster);
        Assert.Equal(1, got.RaceIndex);
        Assert.InRange(got.myStarLevel, 3, 5);
        Assert.Equal(got.myName, p.Text("RandomGacha/myNameText"));
        p.Do("tap GachaClose");
        Assert.False(p.Active("RandomGacha"));
        p.Do("tap ShopClose");
        p.Do("wait 1");
        Assert.False(p.Active("ShopPanel"));
    }

    [Fact]
    public void RaceGachaRefusedWithoutDiamondsOrWithFullSupply()
    {
        using (Play p = Play.Started(tutorialDone: true, saved: Given.Saved(("Diamonds", 299))))
        {
            p.Do("tap Tab2");
            // 299 diamonds is one short of a draw, so the button is disabled and the tap is
            // refused.
            Assert.Contains("GachaRace0: not interactable", p.Do("tap GachaRace0"));
        }
        // Twelve saved monsters fill the first-launch supply of 12, so the tap below changes
        // nothing: diamonds stay at 1000, no monster is added and no gacha panel opens.
        using (Play p = Play.Started(tutorialDone: true, saved: Given.Saved(("Diamonds", 1000), ("MobCounts0", 12))))
        {
            p.Do("tap Tab2");
            p.Do("tap GachaRace0");
            Assert.Equal("1000", p.Text("DiaText"));
            Assert.Equal(12, p.Monsters);
            Assert.False(p.Active("RandomGacha"));
        }
    }

    [Fact]
    public void RaceGachaGivesOnlyThreeToFiveStarsOfThatRaceAbout40_35_25()
    {
        const int draws = 120;
        using Play p = Play.Started(11, true, Given.Saved(("Diamonds", 300 * draws), ("SupplyArtiLevel", draws)));
        p.Do("tap Tab2");
        for (int i = 0; i < draws; i++) p.Do("tap GachaRace4");
        var mobs = MixManager.Instance.CurrentSpawnedMonster;
        Assert.Equal(draws, mobs.Count);
        Assert.All(mobs, m => Assert.Equal(4, m.RaceIndex));
        double Share(int stars) => mobs.Count(m => m.myStarLevel == stars) / (double)draws;
        // Each share may be ten points either side of 40/35/25. For 3 stars, 120 draws give an
        // expected 48, and anything from 36 to 60 passes.
        Assert.InRange(Share(3), 0.30, 0.50);
        Assert.InRange(Share(4), 0.25, 0.45);
        Assert.InRange(Share(5), 0.15, 0.35);
    }

    [Fact]
    public void PackagesGiveTheirTotemsOnceThenStaySoldOut()
    {
        using Play p = Play.Started(tutorialDone: true, saved: Given.Saved(("Diamonds", 12000)));
        p.Do("tap Tab2");
        p.Do("tap Package2");
        p.Do("tap Package3");
        // Starting from 12000 and ending at 5000, the two packages cost 7000 together.
        Assert.Equal("5000", p.Text("DiaText")); // enough for either again
        // Supply reads 17 instead of the first-launch 12, and the same value after Restart shows
        // that the package totems were saved.
        Assert.Equal("0 / 17", p.Text("SupplyText"));
        p.Restart();
        Assert.Equal("0 / 17", p.Text("SupplyText"));
        p.Do("tap Tab2");
        foreach (string package in new[] { "Package2", "Package3" })
        {
            // After the restart, each package's cost label shows the sold-out text and its button
            // is disabled.
            Assert.Equal("售罄", p.Text(package + "/CostText"));
            Assert.Contains(package + ": not interactable", p.Do("tap " + package));
        }
        p.Do("tap Tab1");
        // The totem tab shows the supply column at LV.5, while a race damage and a race HP column
        // stay at LV.1.
        Assert.Equal("LV.5", p.Text("SupplyColumn/Level Text"));
        Assert.Equal("LV.1", p.Text("RaceDamageColumn0/Level Text"));
        Assert.Equal("LV.1", p.Text("RaceHpColumn5/Level Text"));
    }

    [Fact]
    public void RealMoneyItemsEndUnpaidAndRestoreReleasesTheLoadingPanel()
    {
        using Play p = Play.Started(tutorialDone: true);
        p.Do("tap Tab2");
        // No paid answer is set, so each tap opens the loading panel and the purchase ends unpaid.
        foreach (string item in new[] { "NoAdsDoubleCoin", "BuyDia1", "BuyDia2", "BuyDia3", "BuyDia4", "BuyDia5", "RestorePurchase" })
        {
            p.Do("tap " + item);
            p.Do("key Escape"); // the keys are locked while the loading panel is up
            Assert.False(p.Active("QuitPanel"), item);
            // One second later the loading panel must be gone again, or Escape would stay locked.
            p.Do("wait 1");
            Assert.False(p.Active("LoadingPanel"), item);
        }
        // Diamonds are still the first-launch 50 and no-ads is unset, so no item paid out.
        Assert.Equal("50", p.Text("DiaText"));
        Assert.False(DataManager.NOADS);
        p.Do("key Escape");
        Assert.True(p.Active("QuitPanel"));
    }

    /// <summary>A receipt server on this machine: answers each request with Answer, or holds it when Answer is null.</summary>
    sealed class ReceiptServer : IDisposable
    {
        /// <summary>
        /// Bound only to the loopback prefix chosen in the constructor.
        /// </summary>
        readonly HttpListener listener = new HttpListener();
        public string Answer;
        public readonly string Url;

        public ReceiptServer()
        {
            // Port 0 makes the OS pick a free port. The probe is closed at once so the
            // HttpListener can bind that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = $"http://127.0.0.1:{port}/receipt";
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Task.Run(Serve);
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // GetContext throws once Dispose closes the listener, which ends this background
                // loop.
                try { context = listener.GetContext(); } catch (Exception) { return; }
                // The request is dropped without a response, so the game waits until its own time
                // limit.
                if (Answer == null) continue; // no answer
                byte[] body = Encoding.UTF8.GetBytes(Answer);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public void Dispose() => listener.Close();
    }

    /// <summary>Buys with a paid store answer, then runs frames (a few ms of real time each) until the loading panel is gone.</summary>
    static void PaidPurchase(Play p, string item)
    {
        // Marks the next store purchase as paid, with a token named after the item.
        UnityPurchasing.PayNextPurchase("token-" + item);
        p.Do("tap " + item);
        // Each frame sleeps 5 ms of real time so the server thread can answer, then advances 0.05
        // s of game time. The 400 frames allow up to 20 s of game time.
        for (int i = 0; i < 400 && p.Active("LoadingPanel"); i++)
        {
            Thread.Sleep(5);
            p.Do("wait 0.05");
        }
        Assert.False(p.Active("LoadingPanel"), item);
    }

    [Fact]
    public void PaidPurchaseRewardUnlessTheReceiptServerSaysFalse()
    {
        try
        {
            using (ReceiptServer server = new ReceiptServer())
            using (Play p = Play.Started(tutorialDone: true, receiptUrl: server.Url))
            {
                p.Do("tap Tab2");
                // With "true", BuyDia1 adds 1000 diamonds to the starting 50.
                server.Answer = "true";
                PaidPurchase(p, "BuyDia1");
                Assert.Equal(50 + 1000, p.Number("DiaText"));
                // With "false" the second purchase is paid but not rewarded, so the count stays at
                // 1050.
                server.Answer = "false";
                PaidPurchase(p, "BuyDia1");
                Assert.Equal(50 + 1000, p.Number("DiaText"));
                server.Answer = null; // no answer within 10 s: the game gives the reward
                // BuyDia2 adds 3500, making 50 + 1000 + 3500 = 4550.
                PaidPurchase(p, "BuyDia2");
                Assert.Equal(50 + 1000 + 3500, p.Number("DiaText"));
            }
            // The default receipt URL points at port 9, where nothing is listening, and the reward
            // is still given.
            using (Play p = Play.Started(tutorialDone: true)) // closed port
            {
                p.Do("tap Tab2");
                PaidPurchase(p, "NoAdsDoubleCoin");
                // One purchase sets both flags, and after that the button is disabled.
                Assert.True(DataManager.NOADS && DataManager.DOUBLECOIN);
                Assert.Contains("NoAdsDoubleCoin: not interactable", p.Do("tap NoAdsDoubleCoin"));
            }
        }
        finally
        {
            // Runs even when an assertion fails, so a paid answer set here cannot carry into
            // another test.
            UnityPurchasing.Reset();
        }
    }

    // Reward monster
    [Fact]
    public void RewardMonsterComesWithin300sAndPaysWhenTapped()
    {
        using Play p = Play.Started(tutorialDone: true);
        int waited = 0;
        // Waits in 5 s steps until the monster appears, for at most 300 s.
        for (; waited < 300 && !p.Active("RewardMob"); waited += 5) p.Do("wait 5");
        // Because of the 5 s steps, the monster must appear between 175 s and 300 s.
        Assert.InRange(waited, 175, 300);
        int gold = p.Number("CoinText"), dia = p.Number("DiaText"), potions = p.Number("PotionText");
        p.Do("tap RewardMob");
        Assert.False(p.Active("RewardMob"));
        int[] gained = { p.Number("CoinText") - gold, p.Number("DiaText") - dia, p.Number("PotionText") - potions };
        // Exactly one of gold, diamonds or potions changes per tap. Gold gains 5000 to 7499,
        // diamonds 200 to 299, and potions 2 or 3.
        Assert.Single(gained, g => g != 0);
        Assert.True(gained[0] is 0 or >= 5000 and < 7500 && gained[1] is 0 or >= 200 and < 300 && gained[2] is 0 or >= 2 and < 4,
            string.Join(", ", gained));
    }

    [Fact]
    public void ShopVideoGivesTwoPotionsThenWaitsThreeMinutes()
    {
        using Play p = Play.Started(tutorialDone: true);
        p.Do("tap Tab2");
        p.Do("tap ShopVideo");
        // The first-launch 3 potions plus the video's 2 make 5.
        Assert.Equal("5", p.Text("PotionText"));
        Assert.Contains("ShopVideo: not interactable", p.Do("tap ShopVideo"));
        // Straight after the video, the timer reads two minutes and fifty-odd seconds.
        Assert.Contains("TimerText: 02 : 5", p.Do("show ShopPanel"));
        // 181 s passes the three-minute wait, so the timer is hidden and the video gives 2 more
        // potions (7).
        p.Do("wait 181");
        Assert.DoesNotContain("TimerText", p.Do("show ShopPanel"));
        p.Do("tap ShopVideo");
        Assert.Equal("7", p.Text("PotionText"));
    }

    // Settings
    [Fact]
    public void MutesToggleAndSurviveARestartAndLinksPrintTheirAddress()
    {
        using Play p = Play.Started(tutorialDone: true);
        p.Do("tap Tab3");
        p.Do("tap SFXButton");
        // Both sounds are muted before the restart, and the restart must load both mutes.
        p.Do("tap BGMButton");
        p.Restart();
        Assert.True(SoundManager.Instacne.SFXSource.mute);
        Assert.True(SoundManager.Instacne.BGMSource.mute);
        p.Do("tap Tab3");
        // Tapping SFX again unmutes only SFX, and the settings images show the mixed state.
        p.Do("tap SFXButton");
        Assert.False(SoundManager.Instacne.SFXSource.mute);
        Assert.True(SoundManager.Instacne.BGMSource.mute);
        string shown = p.Do("show SettingsPanel");
        Assert.True(shown.Contains("SFXImage: [SFX on]") && shown.Contains("BGMImage: [BGM muted]"), shown);
        // Each link button logs an OpenURL line, and the test checks the address each one opens.
        Assert.Contains("OpenURL: http://www.links.example/archives/3863?a=ent/", p.Do("tap FacebookButton"));
        Assert.Contains("OpenURL: http://www.links.example/archives/3863?a=ercent", p.Do("tap YoutubeButton"));
        Assert.Contains("OpenURL: http://www.links.example/archives/3863?a=9366979601471884", p.Do("tap MoreGamesButton"));
        Assert.Contains("OpenURL: http://www.links.example/archives/3863?a=m.percent.ugacha", p.Do("tap RateUsButton"));
    }

    // Quit panel
    [Fact]
    public void EscapePausesWithTheQuitPanelAndQuitSavesTheMonsters()
    {
        using Play p = Play.Started(tutorialDone: true, saved: Given.Saved(("MobCounts0", 2)));
        // Escape opens the quit panel and pauses the game by setting timeScale to 0. Escape or
        // QuitCancel closes the panel and restores timeScale to 1.
        p.Do("key Escape");
        Assert.True(p.Active("QuitPanel"));
        Assert.Equal(0f, Time.timeScale);
        p.Do("key Escape");
        Assert.False(p.Active("QuitPanel"));
        Assert.Equal(1f, Time.timeScale);
        p.Do("key Escape");
        p.Do("tap QuitCancel");
        Assert.False(p.Active("QuitPanel"));
        Assert.Equal(1f, Time.timeScale);
        p.Do("tap MixButton");
        // Value throws if no two boxes match. This save holds two monsters of race 0 at one star
        // level.
        var (a, b) = p.SamePair().Value;
        p.Do($"drag {a} {b}"); // two squires become one 2-star monster; only quitting saves that they are gone
        Assert.Equal(1, p.Monsters);
        p.Do("key Escape");
        p.Do("tap QuitButton");
        // QuitButton ends the session, which saves the merge before Restart loads it.
        Assert.True(p.Session.Ended);
        p.Restart();
        Assert.Equal(2, Assert.Single(MixManager.Instance.CurrentSpawnedMonster).myStarLevel);
    }
}
