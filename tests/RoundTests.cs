/*
 * Drives whole rounds through the Game harness: each test starts a scene, issues named commands
 * and screen touches with Do, and advances play with Wait. It then checks on-screen texts, stored
 * PlayerPrefs and component fields. Game.Round supplies a round already under way, and
 * StandingTank and ShootAt pick and hit targets. Game.Get, Game.Set and Game.Wall reach private
 * fields or add obstacles, so a test can set up a situation directly instead of waiting for it. A
 * launch with keep: true starts over the prefs already stored, which lets a test stage saved
 * progress first.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class RoundTests
{
    /// <summary>
    /// Walks the first-run tutorial. Each stage moves on only after the action it asks for: a drag
    /// on the gun, a shot, the scope toggle and the side menu. No tank spawns until 4.5 s after the
    /// closing line, when FirstRun becomes 2 and the gun's myLearn reference is cleared.
    /// </summary>
    [Fact]
    public void TutorialAdvancesStageByStageThenTheRoundStarts()
    {
        var g = new Game().Do("Menu.StartPlay").Wait(2);
        Assert.Equal("Commander! Enemy tanks are coming. Let me show you the gun.", Game.Text("CaptainText"));
        g.Do("Learning.TestStages", "touch 40 0").Wait(0.2f);
        Assert.Equal("Good. Now press Fire.", Game.Text("CaptainText"));
        g.Do("GunScript.Shot");
        Assert.StartsWith("Press the scope button", Game.Text("CaptainText"));
        // The scope is opened and closed again before the side menu is shown, and only then does
        // the support stage appear.
        g.Do("GunScript.Switchcam", "GunScript.Switchcam", "GunScript.ShowSideMenu");
        Assert.StartsWith("Support needs charges", Game.Text("CaptainText"));
        // Two more stage taps step past the support text to the closing line.
        g.Do("Learning.TestStages", "Learning.TestStages");
        Assert.Equal("Ready! Hold the line!", Game.Text("CaptainText"));
        Assert.Empty(g.Scene.Spawner.tanks);
        g.Wait(4.5f);
        Assert.Equal(2, Game.Pref("FirstRun"));
        Assert.Single(g.Scene.Spawner.tanks);
        Assert.True(Game.Get<Learning>(g.Scene.Gun, "myLearn") == null);

        // Skipping the tutorial also stores FirstRun 2 and spawns a tank at once, and a later
        // launch that keeps prefs goes straight into a round at 100 HP.
        g = new Game().Do("Menu.StartPlay", "Learning.Skip");
        Assert.Equal(2, Game.Pref("FirstRun"));
        Assert.Single(g.Scene.Spawner.tanks);
        g = new Game(keep: true).Do("Menu.StartPlay");
        Assert.Single(g.Scene.Spawner.tanks);
        Assert.Equal("100", Game.Text("HPText"));
    }

    /// <summary>
    /// Fires shell type 2 at three heights on one standing tank to get each hit zone's message.
    /// Those three hits kill it, leaving a single DeathTank wreck and a kill count of 1.
    /// </summary>
    [Fact]
    public void ShellsHitHullTurretAndTrackAndKillLeavesAWreck()
    {
        var g = Game.Round();
        // A 40-pixel horizontal touch turns the gun between 4.7 and 4.9 degrees of yaw, about 0.12
        // degrees per pixel.
        g.Do("touch 40 0").Wait(0.1f);
        Assert.InRange(g.Scene.Gun.transform.localEulerAngles.y, 4.7f, 4.9f);
        var tank = g.StandingTank();
        Vector3 p = tank.transform.position;
        g.Do("GunScript.ChangeBullet 2", "GunScript.ChangeBullet 2");
        Assert.Equal("Turret hit!", g.ShootAt(p + new Vector3(0, 1.6f, 0)));
        Assert.Equal("Track hit!", g.ShootAt(p + new Vector3(0, 0.4f, 1.25f)));
        Assert.Equal("Hull hit!", g.ShootAt(p + new Vector3(0, 0.8f, 0)));
        Assert.Equal(1, g.Scene.Gun.killedAtRound);
        Assert.Single(Game.All<DeathTank>());
        Assert.Equal(7, Game.Pref("LoadDatas1"));
        g.Do("GunScript.ChangeBullet 0", "GunScript.ChangeBullet 0");
        // The same hull shot with shell type 0 is repeated on up to 20 standing tanks and must
        // produce penetrating, ricocheting and non-penetrating results, so the outcome varies
        // between shots at one aim point. A null entry marks a moment when no tank was standing.
        var messages = Enumerable.Range(0, 20).Select(i =>
        {
            var target = g.StandingTank();
            return target == null ? null : g.ShootAt(target.transform.position + new Vector3(0, 0.8f, 0));
        }).ToList();
        Assert.Contains("Hull hit!", messages);
        Assert.Contains("Ricochet!", messages);
        Assert.Contains("No penetration!", messages);
        // Switchcam toggles between the scope camera and the normal camera.
        g.Do("GunScript.Switchcam");
        Assert.True(Game.Get<Camera>(g.Scene.Gun, "scopeCam").gameObject.activeSelf);
        g.Do("GunScript.Switchcam");
        Assert.True(Game.Get<Camera>(g.Scene.Gun, "myCam").gameObject.activeSelf);
    }

    /// <summary>
    /// A fugas shell aimed just above Tree8 counts as a ground miss but still fells the tree, which
    /// gains a Rigidbody. The next shot hurts or kills a tank.
    /// </summary>
    [Fact]
    public void FugasBlastFellsTreesAndHurtsTanksAndEmptyStockFallsBackToStandard()
    {
        var g = Game.Round().Do("GunScript.ChangeBullet 1", "GunScript.ChangeBullet 1");
        var tree = Game.All<TreeControll>().Single(t => t.name == "Tree8");
        Assert.Equal("Missed: ground", g.ShootAt(tree.transform.position + Vector3.up));
        Assert.NotNull(tree.GetComponent<Rigidbody>());
        Assert.Equal(9, Game.Pref("LoadDatas0"));
        var tank = g.StandingTank();
        int hp = Game.Get<int>(tank, "tankHP");
        Assert.Equal("Hit!", g.ShootAt(tank.transform.position + new Vector3(0, 0.8f, 0)));
        // The blast may kill outright, so either lower HP or a kill count of 1 passes.
        Assert.True(Game.Get<int>(tank, "tankHP") < hp || g.Scene.Gun.killedAtRound == 1);
        // Setting the in-memory fugas stock in slot 0 to 1 makes the next shot its last. The
        // stored pref drops to 0, the gun falls back to BulletType 0, and a further request for
        // fugas leaves nextBullet at 0.
        g.Scene.Menu.LoadDatas[0] = 1;
        g.ShootAt(tank.transform.position + new Vector3(0, 0.8f, 0));
        Assert.Equal(0, Game.Pref("LoadDatas0"));
        Assert.Equal(0, Game.Get<int>(g.Scene.Gun, "BulletType"));
        g.Do("GunScript.ChangeBullet 1");
        Assert.Equal(0, Game.Get<int>(g.Scene.Gun, "nextBullet"));
    }

    /// <summary>
    /// Opening the top-down view hides the game menu. A tap at screen centre, with the camera
    /// placed 90 units above the tank, calls the strike on that spot, shows the menu again and
    /// leaves one AirStrike.
    /// </summary>
    [Fact]
    public void AirStrikeHitsTanksAroundTheTappedPointAfterItsDelay()
    {
        var g = Game.Round();
        var tank = g.StandingTank();
        g.Do("GunScript.TopDownCam");
        Assert.False(g.Scene.Menu.gameMenu.activeSelf);
        Assert.Equal(2, Game.Pref("LoadDatas2"));
        Game.Get<Camera>(g.Scene.Gun, "topDownCam").transform.position = tank.transform.position + Vector3.up * 90;
        g.Do("tap 640 360");
        Assert.True(g.Scene.Menu.gameMenu.activeSelf);
        Assert.Single(Game.All<AirStrike>());
        // At 9.5 s bombs are falling but nothing is destroyed yet, and by 10 s the tank is
        // destroyed.
        g.Wait(9.5f);
        Assert.Equal(0, g.Scene.Gun.killedAtRound);
        Assert.NotEmpty(Game.All<Bomb>());
        g.Wait(0.5f);
        Assert.Equal(1, g.Scene.Gun.killedAtRound);
        Assert.Equal("Tanks destroyed: 1", Game.Text("MessageText"));
        // The struck tank is back in its pool; a strike where it lies now hits nothing.
        g.Scene.Spawner.AirAttack(tank.transform.position);
        Assert.Equal(1, g.Scene.Gun.killedAtRound);
        g.Do("GunScript.TopDownCam");
        Assert.True(g.Scene.Menu.gameMenu.activeSelf);
    }

    /// <summary>
    /// Twelve seconds into the round the salvo is ordered. Within 10 s the launcher logs "Send Pos"
    /// and scores one kill, and 2 s later it is gone.
    /// </summary>
    [Fact]
    public void RocketSalvoLandsOnTheRouteAndHurtsTanksNearIt()
    {
        var g = Game.Round().Wait(12).Do("GunScript.KatAttack");
        Assert.Equal(0, Game.Pref("LoadDatas22"));
        Assert.Single(Game.All<Katusha_Controller>());
        g.Wait(10);
        Assert.Contains("Send Pos", g.Messages);
        Assert.Equal(1, g.Scene.Gun.killedAtRound);
        g.Wait(2);
        Assert.Empty(Game.All<Katusha_Controller>());
    }

    /// <summary>
    /// Called 38 s into the round, the allied tank drives toward lower x and within 15 s has
    /// damaged or killed the first enemy. Calling it again while it is out leaves LoadDatas18 at 2.
    /// </summary>
    [Fact]
    public void AlliedT34DrivesOutFindsAnEnemyAndShootsIt()
    {
        var g = Game.Round().Wait(38).Do("GunScript.initT34");
        Assert.Equal(2, Game.Pref("LoadDatas18"));
        var t34 = Game.All<T34>().Single();
        float x = t34.transform.position.x;
        var tank = Game.All<TankAI>().First();
        g.Wait(15);
        Assert.True(t34.transform.position.x < x);
        Assert.True(Game.Get<int>(tank, "tankHP") < 100 || g.Scene.Gun.killedAtRound == 1);
        g.Do("GunScript.initT34");
        Assert.Equal(2, Game.Pref("LoadDatas18"));
    }

    /// <summary>
    /// With sightingSpeed forced to 5, StartShot must still lead to an attack. Direction 4 plus a
    /// wall 1.5 units to the side of leftChacker then checks that speed does not change when the
    /// tank is hemmed in.
    /// </summary>
    [Fact]
    public void EnemyTanksFireAtAnySightingSpeedKeepTheirSpeedWhenHemmedInAndDieOnce()
    {
        var g = Game.Round().Wait(20);
        var tank = Game.All<TankAI>().First();
        float speed = Game.Get<float>(tank, "speed");
        Game.Set(tank, "sightingSpeed", 5f);
        tank.StartShot();
        g.Wait(0.2f);
        Assert.True(tank.attack);
        Game.Set(tank, "direction", 4);
        var checker = Game.Get<Transform>(tank, "leftChacker");
        Game.Wall(checker.position + checker.right * 1.5f, Vector3.one);
        g.Wait(0.1f);
        Assert.Equal(speed, Game.Get<float>(tank, "speed"));
        // Two lethal ShowMinusHP calls give one kill and one wreck, so death is handled only once.
        tank.ShowMinusHP(1000, true);
        tank.ShowMinusHP(1000, true);
        Assert.Equal(1, g.Scene.Gun.killedAtRound);
        Assert.Single(Game.All<DeathTank>());
    }

    /// <summary>
    /// Enemy AI and the spawner are switched off so both tanks stay where they are placed. The
    /// first wall spans z from −3.5 to 0.5 at x 46.5, and the T34 locks onto tanks[0].
    /// </summary>
    [Fact]
    public void AlliedT34TakesAClearTargetAndDrivesOnWhenCoverHidesItOrItIsPooled()
    {
        var g = Game.Round().Wait(38).Do("GunScript.initT34");
        var t34 = Game.All<T34>().Single();
        var tanks = g.Scene.Spawner.tanks.Select(t => t.GetComponent<TankAI>()).ToArray();
        foreach (var tank in tanks) tank.enabled = false;
        g.Scene.Spawner.enabled = false;
        tanks[0].transform.position = new Vector3(35, 0, -7.5f);
        tanks[1].transform.position = new Vector3(35, 0, 4.5f);
        Game.Wall(new Vector3(46.5f, 2, -1.5f), new Vector3(2, 2, 4));
        g.Wait(1.2f);
        Assert.Equal(tanks[0].transform, Game.Get<Transform>(t34, "enemy"));
        // A second wall at x 37.5, spanning z from −10.5 to −4.5, covers tanks[0]. The T34 then
        // moves on, more than 1 unit in 2 s.
        Game.Wall(new Vector3(37.5f, 2, -7.5f), new Vector3(2, 2, 6));
        g.Wait(1.5f);
        float x = t34.transform.position.x;
        g.Wait(2);
        Assert.True(t34.transform.position.x < x - 1);

        // Aiming again past the cover: a blocked creep keeps its speed; a pooled target lets it drive.
        for (int i = 0; i < 100 && Game.Get<bool>(t34, "move"); i++) g.Wait(0.1f);
        // The loop above waited for move to turn false, so the T34 is standing to aim. With a wall
        // beside leftChacker its speed stays 3.
        Game.Set(t34, "direction", 4);
        var checker = Game.Get<Transform>(t34, "leftChacker");
        Game.Wall(checker.position + checker.right * 1.5f, Vector3.one);
        g.Wait(0.1f);
        Assert.Equal(3f, Game.Get<float>(t34, "speed"));
        // SilenceDestroy pools both targets, and after 6 s the T34 is driving again.
        foreach (var tank in tanks) tank.SilenceDestroy();
        g.Wait(6);
        x = t34.transform.position.x;
        g.Wait(2);
        Assert.True(t34.transform.position.x < x - 1);
    }

    /// <summary>
    /// HP is polled each second for up to 120 s until enemy fire lowers it. An enemy moved to
    /// finishPos then brings up the half-end menu with a revive price of x1 and a countdown at 3.
    /// Watching the video restores 100 HP and stage 0 and removes that tank.
    /// </summary>
    [Fact]
    public void EnemyFireAndTheFinishKillTheGunWhichRevivesForVideoOrGoldOrTheRoundEnds()
    {
        var g = Game.Round();
        for (int i = 0; i < 120 && Game.Text("HPText") == "100"; i++) g.Wait(1);
        Assert.InRange(int.Parse(Game.Text("HPText")), 1, 99);
        var tank = Game.All<TankAI>().First();
        tank.transform.position = g.Scene.Spawner.finishPos;
        for (int i = 0; i < 30 && !g.Scene.Menu.halfEndGameMenu.activeSelf; i++) g.Wait(0.5f);
        Assert.True(g.Scene.Menu.halfEndGameMenu.activeSelf);
        Assert.Equal("x1", Game.Text("PayCount"));
        g.Wait(1);
        Assert.Equal("3", Game.Text("Countdown"));
        g.Do("GunScript.PayToContinie false");
        Assert.Equal("100", Game.Text("HPText"));
        Assert.Equal(0, g.Scene.Gun.GetGameStage);
        Assert.False(tank.gameObject.activeSelf);

        // With 3 gold the video button is refused because it has already been used. Paying gold
        // revives the gun and leaves 1, so this second revive costs 2 where the first showed x1.
        PlayerPrefs.SetInt("LoadDatas19", 3);
        g.Do("GunScript.PlayerTakeDmg 1000", "GunScript.PayToContinie false");
        Assert.Contains("the button is locked", g.Messages);
        g.Do("GunScript.PayToContinie true");
        Assert.Equal(1, Game.Pref("LoadDatas19"));
        Assert.Equal(0, g.Scene.Gun.GetGameStage);

        // On the third death, 1 gold is too little, so the gold button also logs the lock, giving
        // two lock messages in all. 6.5 s later the round ends at stage 2 with the destroyed-gun
        // message.
        g.Do("GunScript.PlayerTakeDmg 1000", "GunScript.PayToContinie true");
        Assert.Equal(1, Game.Pref("LoadDatas19"));
        Assert.Equal(2, g.Messages.Split("the button is locked").Length - 1);
        g.Wait(6.5f);
        Assert.Equal(2, g.Scene.Gun.GetGameStage);
        Assert.True(g.Scene.Menu.endGameMenu.activeSelf);
        Assert.Equal("Your gun is destroyed!", Game.Text("MessageText"));

        // A skipped revive video ends the round at full speed.
        g = Game.Round().Do("GunScript.PlayerTakeDmg 1000");
        // The result is reset in finally so the following launches get finished videos again.
        Advertisement.Result = ShowResult.Skipped;
        try { g.Do("GunScript.PayToContinie false"); }
        finally { Advertisement.Result = ShowResult.Finished; }
        Assert.Equal(1f, Time.timeScale);
        g.Wait(6.5f);
        Assert.True(g.Scene.Menu.endGameMenu.activeSelf);
    }

    /// <summary>
    /// Dying 3 s in ends the round after 6.5 s, and the posted score is 0 kills and 0 exp. Half a
    /// second later PlayerLevel reads 1. EndGameMenu shows a prize, and 5.1 s later the Box is gone
    /// and the end buttons are shown.
    /// </summary>
    [Fact]
    public void RoundEndGivesExperienceLevelScoreAndPrizeThenRestartsOrReturnsToMenu()
    {
        var g = Game.Round().Wait(3);
        g.Do("GunScript.PlayerTakeDmg 1000").Wait(6.5f);
        Assert.True(g.Scene.Menu.endGameMenu.activeSelf);
        Assert.Contains("[GameService] score Kills 0", g.Messages);
        Assert.Equal("0 exp", Game.Text("Score"));
        g.Wait(0.5f);
        Assert.Equal(1, Game.Pref("PlayerLevel"));
        g.Do("GunScript.EndGameMenu");
        Assert.NotEmpty(Game.Text("PrizeText"));
        g.Wait(5.1f);
        Assert.Empty(Game.All<Box>());
        Assert.True(g.Scene.Menu.endGameButtons.activeSelf);
        g.Do("GunScript.RestartGame");
        Assert.False(g.Scene.Menu.endGameMenu.activeSelf);
        Assert.Equal("100", Game.Text("HPText"));
        Assert.Single(Game.All<TankAI>());

        // Pausing and surrendering ends the round with the surrender message and removes all enemy
        // tanks. MainMenu then returns to the menu with time scale 1.
        g.Do("Menu.Pause", "GunScript.EndGameAndGatPriz", "GunScript.EndGameFin").Wait(0.3f);
        Assert.Equal("You surrendered", Game.Text("MessageText"));
        Assert.True(g.Scene.Menu.endGameMenu.activeSelf);
        Assert.Empty(Game.All<TankAI>());
        g.Do("GunScript.MainMenu");
        Assert.True(g.Scene.Menu.mainMenu.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        // 350 experience at level 1: 100 reach level 2, 200 more reach level 3, 50 are left.
        PlayerPrefs.SetInt("PlayerLevel", 1);
        PlayerPrefs.SetFloat("PlayerExp", 350);
        // Wait(7) covers the 6.5 s before the end menu plus the level-up that follows it.
        g.Do("Menu.StartPlay").Wait(1).Do("GunScript.PlayerTakeDmg 1000").Wait(7);
        Assert.Equal(3, Game.Pref("PlayerLevel"));
        Assert.Equal(50f, PlayerPrefs.GetFloat("PlayerExp"));
        Assert.Equal("3", Game.Text("Level"));
    }

    /// <summary>
    /// Shooting Tree8 fells it and changes its tag to Untagged. Gilza and LightControll objects
    /// appear, and the LightControll ones are gone within a second.
    /// </summary>
    [Fact]
    public void ScenerySoldiersCasingsAndFlashesRunAndTreesStandAgainAfterTheRound()
    {
        var g = Game.Round();
        var tree = Game.All<TreeControll>().Single(t => t.name == "Tree8");
        g.ShootAt(tree.transform.position + Vector3.up);
        Assert.Equal("Tree down", Game.Text("MessageText"));
        Assert.Equal("Untagged", tree.tag);
        Assert.NotEmpty(Game.All<Gilza>());
        Assert.NotEmpty(Game.All<LightControll>());
        g.Wait(1);
        Assert.Empty(Game.All<LightControll>());
        var soldier = Game.All<Soldier_Controller>().Single().GetComponent<Animator>();
        bool acted = false;
        // The soldier's Stage parameter is sampled 30 times a second for up to 6 s until it leaves
        // 0.
        for (int i = 0; i < 180 && !acted; i++)
        {
            g.Wait(1f / 30);
            acted = soldier.GetInteger("Stage") != 0;
        }
        Assert.True(acted);
        bool felledByTank = false;
        // A tree other than Tree8 with t above 0 shows a tank has knocked it down. It is polled
        // every 0.5 s for up to 60 s.
        for (int i = 0; i < 120 && !felledByTank; i++)
        {
            g.Wait(0.5f);
            felledByTank = Game.All<TreeControll>().Any(t => t != tree && Game.Get<float>(t, "t") > 0);
        }
        Assert.True(felledByTank);
        // Ending the round stands felled trees up again with the Tree tag.
        g.Do("GunScript.EndGameFin").Wait(0.1f);
        Assert.Equal("Tree", tree.tag);
        // Felled again, the tree lies 2 s before it freezes; put back meanwhile, it loses its body.
        tree.Die();
        g.Wait(1);
        Assert.NotNull(tree.GetComponent<Rigidbody>());
        g.Do("GunScript.RestartGame", "GunScript.EndGameFin").Wait(0.1f);
        Assert.Null(tree.GetComponent<Rigidbody>());
    }

    /// <summary>
    /// Forty seconds in, four tanks are out. Setting each one's lGc part state sets lGuslo on all
    /// of them, and within 2.1 s quest 7 in slot 0 pays and frees the slot. The tracks are repaired
    /// 15 s after the hits.
    /// </summary>
    [Fact]
    public void TrackHitsHaltMovingTanksUntilRepairedAndFourAtOnceCompleteQuestSeven()
    {
        new Game();
        PlayerPrefs.SetInt("FirstRun", 2);
        PlayerPrefs.SetInt("Quests0", 7);
        var g = new Game(keep: true).Do("Menu.StartPlay").Wait(40);
        var tanks = Game.All<TankAI>();
        Assert.Equal(4, tanks.Length);
        foreach (var tank in tanks) Game.Get<PartsControll>(tank, "lGc").SetState();
        Assert.All(tanks, t => Assert.True(t.lGuslo));
        g.Wait(2.1f);
        Assert.Equal(5, Game.Pref("LoadDatas19"));
        Assert.Equal(0, Game.Pref("Quests0"));
        g.Wait(13);
        Assert.All(tanks, t => Assert.False(t.lGuslo));
    }

    /// <summary>
    /// Each upgrade pref is raised before the attack it governs, and each attack lands beside the
    /// tank (2.8, 6.5 and 8.5 units along x), so its effect shows the raised reach or damage.
    /// </summary>
    [Fact]
    public void ShopUpgradesWidenTheAirStrikeAndFugasAndStrengthenTheSalvo()
    {
        var g = Game.Round().Wait(20);
        var spawner = g.Scene.Spawner;
        var tank = Game.All<TankAI>().First();
        PlayerPrefs.SetInt("LoadDatas15", 20);
        spawner.FugasShot(tank.transform.position + new Vector3(2.8f, 0, 0));
        Assert.Equal("Hit!", Game.Text("MessageText"));
        PlayerPrefs.SetInt("LoadDatas24", 10);
        spawner.KatShot(new[] { tank.transform.position + new Vector3(6.5f, 0, 0) });
        Assert.Contains("Dmg: 200", g.Messages);
        PlayerPrefs.SetInt("LoadDatas13", 20);
        // The salvo may have destroyed the first tank, so the strike targets an active one.
        tank = Game.All<TankAI>().First(t => t.gameObject.activeSelf);
        spawner.AirAttack(tank.transform.position + new Vector3(8.5f, 0, 0));
        Assert.Equal("Tanks destroyed: 1", Game.Text("MessageText"));
    }
}
