using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each new Game() starts from fresh prefs, and keep: true relaunches on the prefs the previous
/// Game left.
/// </summary>
public class MenuTests
{
    static T Field<T>(Game g, string name) { return Game.Get<T>(g.Scene.Menu, name); }

    [Fact]
    public void FirstLaunchSeedsStockAndMoneyInTheSystemLanguage()
    {
        var g = new Game();
        // A first launch stocks the seeded items and sets FirstRun to 1. Money starts at 1000 +
        // 1000 = 2000, which the money label shows.
        Assert.Equal(new[] { 10, 10, 3, 3, 1 }, new[] { "LoadDatas0", "LoadDatas1", "LoadDatas2", "LoadDatas18", "LoadDatas22" }.Select(Game.Pref));
        Assert.Equal(1000 + 1000, Game.Pref("LoadDatas8"));
        Assert.Equal(1, Game.Pref("FirstRun"));
        Assert.Equal("Touch to start", Game.Text("Label0"));
        Assert.Equal("Map0(Clone)", g.Scene.Menu.CurentMapName());
        Assert.Equal("2000", Field<Text>(g, "haveMoney1").text);
    }

    [Fact]
    public void LanguageChoiceAppliesAtTheNextLaunch()
    {
        new Game().Do("Menu.ChangeLangSettings 1");
        // The choice is only stored, so the running game stays in English until the next launch.
        Assert.Equal("Touch to start", Game.Text("Label0"));
        new Game(keep: true);
        Assert.Equal("Коснитесь, чтобы начать", Game.Text("Label0"));
        // Choice 1 selects the "rus" language code.
        Assert.Equal("rus", Localization.langCode);
        new Game(keep: true).Do("Menu.ChangeLangSettings 7");
        new Game(keep: true);
        Assert.Equal("タッチしてスタート", Game.Text("Label0"));
    }

    [Fact]
    public void PlayButtonIsLockedBelowTheMapsLevel()
    {
        // Two steps from Map0 reach Map2, whose button says it opens at level 3. A new player is
        // below that, so StartPlay leaves the main menu up.
        var g = new Game().Do("Menu.ChangeMapButton true", "Menu.ChangeMapButton true");
        Assert.Equal("Map2(Clone)", g.Scene.Menu.CurentMapName());
        Assert.Equal("Opens at level 3", Game.Text("PlayText"));
        g.Do("Menu.StartPlay");
        Assert.Contains("the button is locked", g.Log.ToString());
        Assert.True(g.Scene.Menu.mainMenu.activeSelf);
        PlayerPrefs.SetInt("PlayerLevel", 2);
        // Stepping off Map2 and back makes the menu check the button again with PlayerLevel now 2,
        // and the round starts on map 2.
        g.Do("Menu.ChangeMapButton false", "Menu.ChangeMapButton true", "Menu.StartPlay");
        Assert.False(g.Scene.Menu.mainMenu.activeSelf);
        Assert.Equal(2, g.Scene.Spawner.SetMap);
        g.Do("Menu.SelectLevel 11");
        Assert.Equal("Map11(Clone)", g.Scene.Menu.CurentMapName());
    }

    [Fact]
    public void SettingsAreKeptAcrossLaunches()
    {
        // Every setting is changed in one launch and checked after a relaunch. wheelShow ends off
        // after being turned on.
        new Game().Do("Menu.soundOnOff false", "Menu.shadowsOnOff false", "Menu.wheelShow true", "Menu.wheelShow false", "Menu.mySens 2.5", "GunScript.SwitchScreen 1");
        Assert.Equal(0f, AudioListener.volume);
        var g = new Game(keep: true);
        Assert.Equal(0f, AudioListener.volume);
        Assert.False(Field<Toggle>(g, "soundOnOff").isOn);
        Assert.False(Field<Toggle>(g, "shadowsOnOff").isOn);
        Assert.Equal(0, QualitySettings.level);
        Assert.False(Field<Toggle>(g, "wheelShow").isOn);
        Assert.Equal(2.5f, g.Scene.Menu.mySens.value);
        // Screen choice 1 gives LandscapeLeft.
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        // The saved sensitivity of 2.5 reaches the steering wheel as well as the menu slider, and
        // the wheel stays off.
        var wheel = Game.Get<SteeringWheel>(g.Scene.Gun, "leftRightController");
        Assert.False(wheel.activeSetting);
        Assert.Equal(2.5f, Game.Get<float>(wheel, "sensitivity"));
        // Turning sound and shadows back on restores volume 1 and quality level 4 at the next
        // launch; with shadows off the level is 0.
        g.Do("Menu.soundOnOff true", "Menu.shadowsOnOff true");
        new Game(keep: true);
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal(4, QualitySettings.level);
    }

    [Fact]
    public void EscapeTogglesTheExitMenuOrClosesTheShopAndPauseFreezesTime()
    {
        var g = new Game().Do("key Escape");
        var exit = Field<GameObject>(g, "exitMenu");
        Assert.True(exit.activeSelf);
        g.Do("key Escape");
        Assert.False(exit.activeSelf);
        // Escape with the shop open closes the shop instead of opening the exit menu. The 0.5 s
        // wait lets the shop finish hiding.
        g.Do("Menu.ShowShop", "key Escape").Wait(0.5f);
        Assert.False(g.Scene.Menu.shopAnim.gameObject.activeSelf);
        Assert.False(exit.activeSelf);
        // Pause stops time at scale 0, and a second Pause returns it to 1.
        g.Do("Menu.Pause");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(g.Scene.Menu.pauseMenu.activeSelf);
        g.Do("Menu.Pause");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ShopBuysUpgradesPremiumAndConvertsGoldWhileMoneyLasts()
    {
        // The shell pack and the shoot-power upgrade together take 800 from the 2000 start,
        // leaving 1200.
        var g = new Game().Do("Menu.ShowShop", "Menu.BulletBuy 0", "Menu.UpgradeShootPower");
        Assert.Equal(11, Game.Pref("LoadDatas0"));
        Assert.Equal(1, Game.Pref("LoadDatas7"));
        Assert.Equal(2000 - 300 - 500, Game.Pref("LoadDatas8"));
        var slots = Field<SlotData[]>(g, "slots");
        Assert.Equal("62±10", slots[7].have.text);
        Assert.Equal("1000", slots[7].price.text);
        // Starting from 10 gold, premium, converting 2 bars and the rocket salvo leave 10 − 3 − 2
        // = 5 gold and 1200 + 4000 − 2000 = 3200 money.
        PlayerPrefs.SetInt("LoadDatas19", 10);
        g.Do("Menu.BuyPrem 20", "Menu.ConvertGold 2", "Menu.BuyKat");
        Assert.Equal(1, Game.Pref("LoadDatas20"));
        Assert.Equal("x12", slots[14].price.text);
        Assert.Equal(10 - 3 - 2, Game.Pref("LoadDatas19"));
        Assert.Equal(1200 + 4000 - 2000, Game.Pref("LoadDatas8"));
        Assert.Equal(2, Game.Pref("LoadDatas22"));
        // With only 100 money both purchases are refused and nothing changes. The money label's
        // red channel drops from white's 1 to 0.8.
        PlayerPrefs.SetInt("LoadDatas8", 100);
        g.Do("Menu.BulletBuy 1", "Menu.UpgradeArmor");
        Assert.Equal(10, Game.Pref("LoadDatas1"));
        Assert.Equal(0, Game.Pref("LoadDatas6"));
        Assert.Equal(100, Game.Pref("LoadDatas8"));
        Assert.Equal(0.8f, Field<Text>(g, "haveMoney1").color.r);
    }

    [Fact]
    public void SkinsAreBoughtWithGoldOrMoneySelectedAndApplyAtTheNextLaunch()
    {
        var g = new Game();
        // 50000 money and 50 gold cover one skin bought each way.
        PlayerPrefs.SetInt("LoadDatas8", 50000);
        PlayerPrefs.SetInt("LoadDatas19", 50);
        g.Do("Menu.ShowShop", "Menu.ShowItems 4");
        // After seven steps the move button reports itself locked.
        for (int i = 0; i < 7; i++) g.Do("Tank_Watcher.MoveTanks true");
        Assert.Contains("the button is locked", g.Log.ToString());
        g.Do("Tank_Watcher.SwitchTexture 1");
        Assert.Equal("40000", Game.Text("PriceMoneyPrice"));
        // Skin 1 costs 40000 money (50000 → 10000) and skin 2 costs 40 gold (50 → 10). In the
        // Skins prefs, 1 marks an owned skin and 2 the selected one.
        g.Do("Tank_Watcher.BuySkinZis false", "Tank_Watcher.SwitchTexture 2", "Tank_Watcher.BuySkinZis true");
        Assert.Equal(10000, Game.Pref("LoadDatas8"));
        Assert.Equal(10, Game.Pref("LoadDatas19"));
        Assert.Equal(new[] { 1, 1, 2 }, new[] { 0, 1, 2 }.Select(i => Game.Pref("Skins" + i)));
        // Selecting an owned skin costs no gold and moves the 2 to it.
        g.Do("Tank_Watcher.SwitchTexture 1", "Tank_Watcher.BuySkinZis true");
        Assert.Equal(new[] { 1, 2, 1 }, new[] { 0, 1, 2 }.Select(i => Game.Pref("Skins" + i)));
        Assert.Equal("Selected", Game.Text("PriceGoldPrice"));
        Assert.Equal(10, Game.Pref("LoadDatas19"));
        // At the next launch skin 1 applies: its texture goes on the gun, its stats are 1.1 each,
        // and HP is 100 × 1.1 = 110.
        g = new Game(keep: true);
        Assert.Equal(new[] { 1.1f, 1.1f }, g.Scene.Menu.dopStats);
        Assert.Same(Field<Texture[]>(g, "gunTextures")[1], Field<Material>(g, "gunMat").mainTexture);
        g.Do("Menu.StartPlay", "Learning.Skip");
        Assert.Equal("110", Game.Text("HPText"));
    }
}
