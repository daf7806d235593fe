/*
 * Tests the game's links to outside services: the daily reward across launches, the quest panel,
 * achievements and score posting, rewarded videos, sharing, promo codes, the news panel and
 * outbound links. Results are read from stored prefs, UI texts and the log lines gathered in
 * g.Messages. WWW_ROOT pointed at the temp folder takes the server away, and it is cleared in
 * finally so later tests get the server again.
 */
using System;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServiceTests
{
    [Fact]
    public void DailyRewardOncePerNewDayAcrossLaunches()
    {
        new Game();
        Assert.Equal(1, Game.Pref("Day"));
        // One below the current two-digit year makes the next launch see a new day: Day goes from
        // 1 to 2 and 2000 is added to LoadDatas8. A third launch, even after 8 s, pays nothing
        // more and leaves no RewardSystem.
        PlayerPrefs.SetInt("Chronometr5", DateTime.Now.Year % 100 - 1);
        int money = Game.Pref("LoadDatas8");
        new Game(keep: true);
        Assert.Equal(2, Game.Pref("Day"));
        Assert.Equal(money + 2000, Game.Pref("LoadDatas8"));
        new Game(keep: true).Wait(8);
        Assert.Equal(2, Game.Pref("Day"));
        Assert.Equal(money + 2000, Game.Pref("LoadDatas8"));
        Assert.Empty(Game.All<RewardSystem>());
    }

    [Fact]
    public void QuestPanelFillsFreeSlotsAndAKillStreakQuestPaysOnceConnected()
    {
        // After 2.1 s the panel fills every slot with a quest from 1 to 11 and saves slot 0 to
        // Quests0. Showing it a second time hides the texts.
        var g = new Game().Wait(2.1f).Do("GPS.ShowQPanel");
        Assert.All(g.Scene.Gps.activeQuests, q => Assert.InRange(q, 1, 11));
        int q0 = g.Scene.Gps.activeQuests[0];
        Assert.Equal(q0, Game.Pref("Quests0"));
        Assert.Equal(Localization.getLocalizedString("Quest" + q0), Game.Text("Quest0Text"));
        g.Do("GPS.ShowQPanel");
        Assert.Null(Game.Text("Quest0Text"));

        // Quest 2 staged in slot 1 is a kill-streak quest. Up to 12 type-2 shots are fired until
        // hitStrike reaches 4, which pays 3 gold and clears the slot.
        new Game();
        PlayerPrefs.SetInt("FirstRun", 2);
        PlayerPrefs.SetInt("Quests1", 2);
        g = new Game(keep: true).Do("Menu.StartPlay", "GunScript.ChangeBullet 2", "GunScript.ChangeBullet 2");
        for (int i = 0; i < 12 && g.Scene.Gun.hitStrike < 4; i++) g.ShootAt(g.StandingTank().transform.position + new Vector3(0, 0.8f, 0));
        g.Wait(0.1f);
        Assert.Equal(3, Game.Pref("LoadDatas19"));
        Assert.Equal(0, g.Scene.Gps.activeQuests[1]);
        Assert.Equal(0, Game.Pref("Quests1"));
    }

    /// <summary>
    /// CheckAch counts only after the service logs connected at 1.5 s. Five calls before that post
    /// nothing, and five after it post the Stop achievement.
    /// </summary>
    [Fact]
    public void AchievementsCountOnlyWhenConnectedAndFastRoundsAreNotPosted()
    {
        var g = Game.Round();
        for (int i = 0; i < 5; i++) g.Do("GunScript.CheckAch false");
        Assert.DoesNotContain("achievement Stop", g.Messages);
        g.Wait(1.5f);
        Assert.Contains("[GameService] connected", g.Messages);
        for (int i = 0; i < 5; i++) g.Do("GunScript.CheckAch false");
        Assert.Contains("[GameService] achievement Stop", g.Messages);
        // Three kills in a round this short are refused with a dialog, and no score is posted.
        g.Scene.Gun.killedAtRound = 3;
        g.Do("GunScript.EndGameFin").Wait(0.5f);
        Assert.Contains("[Dialog] Sorry: Your result was not accepted.", g.Messages);
        Assert.DoesNotContain("[GameService] score", g.Messages);
    }

    [Fact]
    public void RewardedVideosAddAGoldBarEach()
    {
        // AdsRewardMenu and AdsReward each play a rewarded video to the end and add one gold, so
        // there are two Finished lines and 2 gold.
        var g = Game.Round().Do("GunScript.AdsRewardMenu");
        Assert.Equal(1, Game.Pref("LoadDatas19"));
        Assert.True(Game.Get<Button>(g.Scene.Gun, "rewardButton").interactable);
        g.Do("GunScript.AdsReward");
        Assert.Equal(2, Game.Pref("LoadDatas19"));
        Assert.Equal("Gold bar added!", Game.Text("MessageText"));
        Assert.Equal(2, g.Messages.Split("[Ads] video rewardedVideoZone: Finished").Length - 1);
    }

    [Fact]
    public void SharingPaysFiveGoldOncePerButton()
    {
        // Share 0 pays 5 and its label drops to x0. Repeating it pays nothing, and Share 3 pays
        // another 5 for 10 in all. After a relaunch button 3 still shows x0, so the paid state is
        // stored.
        var g = new Game().Do("Menu.ShowShop", "Menu.ShowItems 3", "BillingController.Share 0");
        Assert.Equal(5, Game.Pref("LoadDatas19"));
        Assert.Equal("x0", Game.Text("SharePay0"));
        Assert.Equal("5", Game.Text("ShareGold"));
        Assert.Contains("[Share] twi | One man is the Man | I am holding the line! Join me:", g.Messages);
        g.Do("BillingController.Share 0", "BillingController.Share 3");
        Assert.Equal(10, Game.Pref("LoadDatas19"));
        Assert.Equal("x5", Game.Text("SharePay1"));
        new Game(keep: true).Do("Menu.ShowShop", "Menu.ShowItems 3");
        Assert.Equal("x0", Game.Text("SharePay3"));
    }

    [Fact]
    public void PromoCodesPayOnceAndWrongCodesAreRefused()
    {
        // GOLD100 pays 100 only once. Reuse and a wrong code pay nothing, and the info text clears
        // after 2 s.
        var g = new Game().Do("Menu.ShowSettings", "Menu.myInputCodes GOLD100", "Menu.LoadCodes").Wait(0.1f);
        Assert.Equal("Correct Code!", Game.Text("CodeInfo"));
        Assert.Equal(100, Game.Pref("LoadDatas19"));
        g.Do("Menu.LoadCodes").Wait(0.1f);
        Assert.Equal("Code already been used!", Game.Text("CodeInfo"));
        g.Do("Menu.myInputCodes NOPE", "Menu.LoadCodes").Wait(0.1f);
        Assert.Equal("Not Correct Code!", Game.Text("CodeInfo"));
        Assert.Equal(100, Game.Pref("LoadDatas19"));
        g.Wait(2);
        Assert.Equal("", Game.Text("CodeInfo"));

        // With the server out of reach, even an empty code field pays nothing.
        Environment.SetEnvironmentVariable("WWW_ROOT", Path.GetTempPath());
        try
        {
            new Game().Do("Menu.ShowSettings", "Menu.LoadCodes").Wait(0.1f);
            Assert.Equal("Connection error!", Game.Text("CodeInfo"));
            Assert.Equal(0, Game.Pref("LoadDatas19"));
            Assert.Equal(0, Game.Pref("PlayerLevel"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("WWW_ROOT", null);
        }
    }

    [Fact]
    public void NewsPanelShowsTheServersTextAndLinkOrIsRemoved()
    {
        // The news text and the button's link come from the server. Without the server the
        // LoadInfoFromWWW panel is removed.
        var g = new Game().Wait(0.2f);
        Assert.Equal("New maps are open at levels 9 to 11!", Game.Text("NewsText"));
        g.Do("LoadInfoFromWWW.myButton");
        Assert.Contains("[OpenURL] https://news.example/maps", g.Messages);
        Environment.SetEnvironmentVariable("WWW_ROOT", Path.GetTempPath());
        try
        {
            new Game().Wait(0.2f);
            Assert.Empty(Game.All<LoadInfoFromWWW>());
        }
        finally
        {
            Environment.SetEnvironmentVariable("WWW_ROOT", null);
        }
    }

    [Fact]
    public void LinksOpenTheirAddressesAndExitQuits()
    {
        // Each of the five link buttons logs one OpenURL line, and Exitgame asks the engine to
        // quit.
        var g = new Game().Do("Menu.RateApp", "Menu.mailMe", "Menu.downloadLumberJack", "Menu.downloadPostman", "Menu.downloadFlappy");
        Assert.Equal(5, g.Messages.Split("[OpenURL] ").Length - 1);
        Assert.Contains("[OpenURL] mailto:support@studio.example?subject=About: One man is The Man&body=", g.Messages);
        g.Do("GunScript.Exitgame");
        Assert.True(Engine.QuitRequested);
    }
}
