/*
 * Plays levels through GameTest's helpers. Each test logs in, opens a region level and usually
 * runs the countdown, then steps frames, clicks buttons and moves the pointer. It checks screen
 * lines, component fields and saved prefs. PathEnd, AtEnd and WinText are probes shared by the
 * tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Playing a level: set-up, waves, robots, the gunner, enemies, power-ups and the end window.</summary>
public class LevelTests : GameTest
{
    /// <summary>
    /// The world point where the robots' path ends.
    /// </summary>
    static readonly Vector3 PathEnd = new Vector3(3, 2);

    /// <summary>
    /// A robot counts as arrived only while alive, stopped and within 0.01 units of PathEnd.
    /// </summary>
    static bool AtEnd(Robot r) { return r.hp > 0 && !r.isMoving && (r.transform.position - PathEnd).magnitude < 0.01f; }

    /// <summary>
    /// The win text inside the end window; its being active tells a win from a loss.
    /// </summary>
    static GameObject WinText { get { return GameUI.instance.endWindow.winText; } }

    /// <summary>
    /// Starts the spawn and runs 3 seconds plus more, enough to pass the countdown, which still
    /// shows 1 after 2.1 s.
    /// </summary>
    void Countdown(float more = 0) { Do("click StartSpawn"); EngineHost.Run(3 + more); }

    [Fact]
    public void LevelSetsRegionDifficultyStageGunnerLevelTextAndCoins()
    {
        // Forest progress is set to 8 before the picker opens, so level 8 can be chosen.
        PlayerPrefs.SetInt(Prefs.ForestLevel, 8);
        PlayerPrefs.SetInt(Prefs.Money, 35);
        StartLevel("Forest", 8);
        // Scale 2 with a 568 by 320 canvas is exactly half of the 1136 by 640 screen.
        CanvasCamera.instance.scaler.scaleFactor = 2;
        CanvasCamera.instance.rect.sizeDelta = new Vector2(568, 320);
        Do("wait 0.5");
        Vector2 gate = RectTransformUtility.WorldToScreenPoint(Camera.main, LevelManager.Instance.levelInfo.SpawnPosition.position);
        // Dividing by the scale factor turns screen pixels into canvas units, and subtracting half
        // the canvas moves the origin to the centre: a gate at screen (568, 320) would sit at (0,
        // 0).
        Assert.Equal(gate / 2 - new Vector2(284, 160), CanvasCamera.instance.StartSpawnButton.anchoredPosition);
        Assert.Equal(1.8f, Player.Instance.reloadTime);
        Assert.Equal(8, Player.Instance.aliensDamage);
        Assert.NotNull(LevelManager.Instance.levelInfo);
        Assert.Contains("text Level: level: 8", Screen);
        Assert.Contains("text Coins: coins: 35", Screen);
        // 568 is the middle of the 1136-pixel screen.
        Assert.Contains("gunner at (568, 64) health 100 armor 100", Screen);
    }

    [Fact]
    public void CountdownThenTheWavesOfTheRegionFileSpawn()
    {
        StartLevel("Desert", 1);
        Do("click StartSpawn");
        Assert.Contains("text Timer: 3", Screen);
        Do("wait 2.1");
        Assert.Contains("text Timer: 1", Screen);
        Assert.Empty(All<Robot>());
        // Desert 1 spawns four robots, three of them robotF.
        Assert.True(Until(() => All<Robot>().Length == 4, 10));
        Assert.Equal(3, All<Robot>().Count(r => r.name == "robotF"));
        Assert.False(Shows("text Timer"));
    }

    [Fact]
    public void UnknownWaveCodesAreDroppedFromTheCount()
    {
        Login();
        Do("click Play");
        // A null reply means the click was accepted.
        Assert.Null(EngineHost.Click("Desert/1"));
        EngineHost.Step();
        ChooseLevel.scenes[LevelType.desert] = "TestWaves";
        // The scene mapping is changed only around this step and restored in finally, so a failure
        // still leaves the real desert scene for later tests.
        try { EngineHost.Step(); }
        finally { ChooseLevel.scenes[LevelType.desert] = Scenes.DesertScene; }
        SniperManager.Instance = null; // a stage without snipers
        Countdown(3);
        // TestWaves gives two robots, so the level waits for two deaths, and the first does not
        // win.
        Assert.Equal(2, All<Robot>().Length);
        LevelManager.Instance.DiedEnemiesCounter();
        Assert.False(WinText.activeInHierarchy);
        LevelManager.Instance.DiedEnemiesCounter();
        Assert.True(WinText.activeInHierarchy);
    }

    [Fact]
    public void RobotsWalkThePathTakeAForkStopAtTheEndAndShoot()
    {
        StartLevel("Desert", 1);
        Countdown(1.5f);
        // The two fork points; any robot seen within 0.01 of either is remembered.
        Vector3[] fork = { new Vector3(0, 3.6f), new Vector3(-1.5f, 1.5f) };
        var forked = new HashSet<Robot>();
        Assert.True(Until(() =>
        {
            forked.UnionWith(All<Robot>().Where(r => fork.Any(p => (r.transform.position - p).magnitude < 0.01f)));
            return All<Robot>().Any(AtEnd);
        }, 20));
        // The robot that reached the end must have passed a fork.
        Assert.Contains(All<Robot>().First(AtEnd), forked);
        Assert.All(All<Robot>(), r => Assert.False(r.isMoving));
        // Robots at the end shoot; the armour drops within 5 s.
        Assert.True(Until(() => Player.Instance.armor < 100, 5));
        // Later robots reaching the end add no shoot chains: in 2.4 s a robot fires at most twice.
        for (int i = 0; i < 4; i++) Robot.StopAliensAndShoot();
        var shots = new HashSet<Bullet>();
        // The condition always returns false, so Until runs the full 2.4 s, and the set counts a
        // bullet that lives several frames only once.
        Until(() => { shots.UnionWith(All<Bullet>().Where(b => b.tag == Tags.Bullet)); return false; }, 2.4f);
        Assert.True(shots.Count <= 2 * All<Robot>().Length, shots.Count + " shots");
    }

    [Fact]
    public void GunnerAimsShootsEmptiesTheMagazineAndReloadsByItself()
    {
        StartLevel("Desert", 1);
        Countdown();
        Do("mouse 568 600", "down");
        // The pointer is straight above the gunner at (568, 64), 536 pixels up, so the one bullet
        // flies nearly straight up.
        Assert.True(All<Bullet>().Single().dir.y > 0.99f);
        UnityEngine.UI.Image bar = GameUI.instance.reloadSlider2;
        // Holding fire drains the magazine bar, which then refills past half within 1 s and
        // settles at 14/15.
        Assert.True(Until(() => bar.fillAmount < 0.05f, 12));
        Assert.True(Until(() => bar.fillAmount > 0.5f, 1));
        Assert.True(Until(() => Math.Abs(bar.fillAmount - 14f / 15) < 1e-4f, 3));
    }

    [Fact]
    public void GunnerFiresOnlyOnceTheCountdownEnds()
    {
        StartLevel("Desert", 1);
        // After 2.5 s the countdown is still running, so holding fire gives no bullet until it
        // ends.
        Do("click StartSpawn", "mouse 568 600", "down", "wait 2.5");
        Assert.Empty(All<Bullet>());
        Assert.True(Until(() => All<Bullet>().Length > 0, 1));
    }

    [Fact]
    public void ManualReloadRefillsOnlyAfterTheReloadTime()
    {
        StartLevel("Desert", 1);
        Countdown();
        Do("click Reload", "mouse 568 600", "down", "wait 1.4");
        Assert.Empty(All<Bullet>());
        // The first shot after Reload comes between 1.4 s and 1.7 s.
        Assert.True(Until(() => All<Bullet>().Length > 0, 0.3f));
    }

    [Fact]
    public void ShotsHitRobotsShowTheirHpBarAndAKillPaysCoins()
    {
        StartLevel("Desert", 1);
        Countdown(1.5f);
        Robot robot = All<Robot>().First(r => r.isMoving);
        Assert.True(ShootAt(() => robot, () => robot.hp < 40, 3));
        Assert.Equal(26, robot.hp);
        // The bar shows 26 / 40 = 0.65.
        Assert.Contains("slider hpBar 0.65", Screen);
        Assert.True(ShootAt(() => robot, () => robot.hp <= 0, 3));
        // Prefs start empty, so one kill is worth 10 coins.
        Assert.Contains("text Coins: coins: 10", Screen);
        // Becomes null once the robot object is destroyed.
        Assert.True(Until(() => robot == null, 1.1f));
    }

    [Fact]
    public void DoingNothingArmourGoesThenHealthThenTheLoseWindow()
    {
        StartLevel("Desert", 1);
        Countdown();
        Assert.True(Until(() => Player.Instance.armor < 100, 30));
        // Armour is hit first while health stays full.
        Assert.Equal(100, Player.Instance.health);
        Assert.True(Until(() => Ended, 120));
        Assert.Contains("text LoseText: you lose", Screen);
        Assert.Contains("button Retry", Screen);
        // On losing, both health and armour end at 0.
        Assert.Contains("gunner at (568, 64) health 0 armor 0", Screen);
    }

    [Fact]
    public void ArmourTakesHitsFirstDropsTheOverflowAndHealthAtZeroKills()
    {
        StartLevel("Desert", 1);
        Countdown();
        Player p = Player.Instance;
        p.armor = 10;
        // Armour 10 takes 10 of the 20, and the other 10 is dropped rather than passed to health.
        p.Damage(20);
        Assert.Equal(0, p.armor);
        Assert.Equal(100, p.health);
        // Health 100 minus 99 leaves 1, still alive.
        p.Damage(99);
        Assert.False(p.isDead);
        p.Damage(1);
        Assert.True(p.isDead);
        // The end window opens within 2.6 s of death.
        Assert.True(Until(() => Ended, 2.6f));
    }

    [Fact]
    public void KillingEveryEnemyWinsAndOpensTheNextLevel()
    {
        StartLevel("Desert", 1);
        Countdown();
        Assert.True(Fight(90));
        Assert.True(WinText.activeInHierarchy);
        Assert.True(Shows("button Next"));
        // The win saves the next level, 2, as desert progress.
        Assert.Equal(2, PlayerPrefs.GetInt(Prefs.DesertLevel));
        Do("click Home");
        Login();
        Do("click Play");
        // After logging in again, the picker offers level 2.
        Assert.Contains("button Desert/2 \"2\"", Screen);
    }

    [Fact]
    public void TheWinWaitsForEveryWaveEnemyAndEverySniper()
    {
        StartLevel("Desert", 1);
        Countdown();
        Assert.True(Until(() => SniperManager.Instance.aliveSnipersCount == 2, 10));
        foreach (RobotSniper sniper in All<RobotSniper>()) sniper.AddDamage(100);
        Assert.True(Until(() => SniperManager.Instance.SnipersAllDead, 2));
        // Desert 1 has four wave robots, so three deaths plus dead snipers do not win; the fourth
        // does.
        for (int i = 0; i < 3; i++) LevelManager.Instance.DiedEnemiesCounter();
        Assert.False(Ended);
        LevelManager.Instance.DiedEnemiesCounter();
        Assert.True(WinText.activeInHierarchy);
    }

    [Fact]
    public void WinningTheDemoOfAnUnpaidRegionOffersTheLevelsInsteadOfNext()
    {
        StartLevel("Forest", 1);
        // Forest is unpaid after the base set-up, so the won demo shows Levels instead of Next.
        Do("click Finish");
        Assert.True(Shows("button Levels"));
        Assert.False(Shows("button Next"));
        Do("click Levels");
        Assert.Equal(Scenes.SelectLevel, Application.loadedLevelName);
    }

    [Fact]
    public void SnipersAppearOnBothPostamentsAndPayWhenKilled()
    {
        StartLevel("Desert", 1);
        Countdown();
        Assert.True(Until(() => SniperManager.Instance.aliveSnipersCount == 2, 10));
        // The two snipers sit 416 pixels either side of the screen centre at 568.
        Assert.Equal(new[] { 152.0, 984.0 }, All<RobotSniper>().Select(s => Math.Round(ScreenPoint(s).x)).OrderBy(x => x));
        All<RobotSniper>()[0].AddDamage(40);
        // Damage of 40 kills a sniper at once, paying 20 coins.
        Assert.Contains("text Coins: coins: 20", Screen);
        Assert.True(Until(() => SniperManager.Instance.aliveSnipersCount == 1, 2));
    }

    [Fact]
    public void FreezeSlowsRobotsHoldsTheWavesThenWearsOffAndRecharges()
    {
        StartLevel("Desert", 1);
        Countdown(2);
        Robot robot = All<Robot>().First(r => r.isMoving);
        int count = All<Robot>().Length;
        Do("click Freeze");
        // Freeze drops the speed to 0.01.
        Assert.Equal(0.01f, robot.speed);
        Assert.True(robot.freezeparticle.isPlaying);
        Do("wait 2.5");
        // During the freeze no further robots spawn.
        Assert.Equal(count, All<Robot>().Length);
        Do("wait 0.6");
        // After 3.1 s in all, the freeze has worn off.
        Assert.Equal(robot.normalSpeed, robot.speed);
        Assert.False(robot.freezeparticle.isPlaying);
        Assert.False(GameUI.instance.freeze.ready);
        Assert.True(Until(() => GameUI.instance.freeze.ready, 10));
    }

    [Fact]
    public void AirStrikeFollowsThePointerAndKillsTheRobotsUnderIt()
    {
        StartLevel("Desert", 1);
        Countdown();
        Assert.True(Until(() => All<Robot>().Any(AtEnd), 20));
        Robot robot = All<Robot>().First(AtEnd);
        Do("click AirStrike");
        // Shooting is blocked while the strike is aimed and comes back on release.
        Assert.False(Player.Instance.allowShoot);
        Do("mouse 100 100", "down");
        // The strike follows the pointer to the robot before release.
        Aim(robot);
        Do("up");
        Assert.True(Player.Instance.allowShoot);
        Assert.True(Until(() => robot.hp <= 0, 2.5f));
        Assert.False(GameUI.instance.airstrike.ready);
    }

    [Fact]
    public void PauseStopsTheGameAndResumeOrEscapeGoesOn()
    {
        StartLevel("Desert", 1);
        Countdown(2);
        Robot robot = All<Robot>().First(r => r.isMoving);
        Do("click Pause");
        Vector3 at = robot.transform.position;
        Do("wait 1");
        // While paused, the robot does not move.
        Assert.Equal(at, robot.transform.position);
        Do("click Resume", "wait 0.1");
        Assert.NotEqual(at, robot.transform.position);
        // Escape opens the pause window, and a second Escape resumes at time scale 1.
        Do("key Escape");
        Assert.True(Shows("button Resume"));
        Do("key Escape");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void EndWindowRetriesGoesToTheNextLevelAndToTheStore()
    {
        StartLevel("Desert", 1);
        LevelManager.Instance.LoseGame();
        // The lose window needs up to 2.6 s before Retry shows.
        Do("wait 2.6", "click Retry");
        Assert.Contains("text Level: level: 1", Screen);
        Do("click Finish");
        // Next from level 1 opens level 2.
        Do("click Next");
        Assert.Contains("text Level: level: 2", Screen);
        Do("click Finish");
        Do("click Store");
        Assert.Equal(Scenes.SkillsStore, Application.loadedLevelName);
    }

    [Fact]
    public void NextAfterLevelTwelveOpensThePickerAtTheNextArea()
    {
        // Desert progress 12 lets level 12 be chosen.
        PlayerPrefs.SetInt(Prefs.DesertLevel, 12);
        StartLevel("Desert", 12);
        Do("click Finish");
        Do("click Next");
        Assert.Equal(Scenes.SelectLevel, Application.loadedLevelName);
        // The picker opens scrolled to the next area at 0.5.
        Assert.Contains("scrollbar Area 0.5", Screen);
    }
}
