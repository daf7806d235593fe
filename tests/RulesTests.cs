/*
 * Checks rules outside a running round by calling components directly with staged PlayerPrefs:
 * localized lookup, quest payment and replacement, and the daily reward comparison.
 */
using UnityEngine;
using Xunit;

public class RulesTests
{
    [Fact]
    public void LanguageSwitchChangesTheTexts()
    {
        Localization.setLanguageCode("rus");
        Assert.Equal("Магазин", Localization.getLocalizedString("Shop"));
        Assert.Equal("Попадание в башню!", Localization.getLocalizedBullet("HitTop"));
        Localization.setLanguageCode("eng");
        Assert.Equal("Shop", Localization.getLocalizedString("Shop"));
        // An unknown key is returned unchanged.
        Assert.Equal("NoSuchKey", Localization.getLocalizedString("NoSuchKey"));
    }

    /// <summary>
    /// Quest 8 fills slots 0 and 2, so completing it pays 3 gold twice (+6) and zeroes both slots,
    /// while slot 1 keeps quest 5. The shop's money text shows the new total.
    /// </summary>
    [Fact]
    public void CompletedQuestPaysItsGoldAndFreesItsSlot()
    {
        var g = new Game();
        var gps = g.Scene.Gps;
        gps.activeQuests = new[] { 8, 5, 8 };
        PlayerPrefs.SetInt("Quests0", 8);
        int gold = Game.Pref("LoadDatas19");
        g.Scene.Gun.CheckQuests(8);
        Assert.Equal(gold + 2 * 3, Game.Pref("LoadDatas19"));
        Assert.Equal(new[] { 0, 5, 0 }, gps.activeQuests);
        Assert.Equal(0, Game.Pref("Quests0"));
        Assert.Equal((gold + 6).ToString(), Game.Get<UnityEngine.UI.Text>(g.Scene.Menu, "haveMoney2").text);
    }

    [Fact]
    public void NewQuestIsNeverOneAlreadyActive()
    {
        var quests = Game.Get<QuestSystem>(new Game().Scene.Gps, "questSystem");
        // Each of 300 seeds draws a quest for free slot 2, and the draw must avoid quests 5 and 6,
        // which are already active.
        for (int seed = 0; seed < 300; seed++)
        {
            Random.InitState(seed);
            Assert.DoesNotContain(quests.AddQuest(new[] { 5, 6, 0 }), new[] { 5, 6 });
        }
    }

    [Fact]
    public void DailyRewardOnlyOnALaterDate()
    {
        PlayerPrefs.DeleteAll();
        var reward = new GameObject("Reward").AddComponent<RewardSystem>();
        PlayerPrefs.SetInt("Chronometr3", 14);
        PlayerPrefs.SetInt("Chronometr4", 12);
        PlayerPrefs.SetInt("Chronometr5", 26);
        PlayerPrefs.SetInt("LoadDatas8", 500);
        reward.times = new[] { 14, 12, 26, 0, 0, 0 };
        // When times equals the stored Chronometr3–5 values, the call returns 2 and pays nothing.
        Assert.Equal(2, reward.CheckGamesAtStart(2));
        Assert.Equal(500, Game.Pref("LoadDatas8"));
        // A later times triple returns 3, adds 3000 to LoadDatas8 (500 to 3500) and stores 27.
        reward.times = new[] { 1, 1, 27, 0, 0, 0 };
        Assert.Equal(3, reward.CheckGamesAtStart(2));
        Assert.Equal(3500, Game.Pref("LoadDatas8"));
        Assert.Equal(27, Game.Pref("Chronometr5"));
    }
}
