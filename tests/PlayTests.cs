/*
 * Plays rounds of the game through the host. Play writes owned planes into the save in slot order,
 * relaunches and walks through the title, the upgrade screen and Play, returning the screen dump.
 * Tests then steer with the touch and boost panels, spawn pooled enemies and items at the player,
 * and move the camera frame by frame to drive spawning, bosses and score. They read or write
 * private fields such as fuelNow by reflection. The later theories call spawner and player methods
 * directly to pin refuelling, hit, weapon-order, spawn, boss, coin and score rules.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    /// <summary>
    /// Lets the reflection helpers reach private as well as public instance fields.
    /// </summary>
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
    Submarine Player { get { return GameManager.Instance.player; } }

    // A save with these planes owned and equipped in slot order, then title, upgrade screen and play.
    string Play(params ESUBCANNON[] planes)
    {
        // planes[i] goes into subEquip[i], so argument order is slot order. The save is written
        // before Launch so the relaunch reads it.
        var d = PlayerInfo.Instance.myData;
        for (int i = 0; i < planes.Length; i++)
        {
            PlayerInfo.Instance.BuySubCannonHave(planes[i]);
            d.subEquip[i] = planes[i];
        }
        PlayerInfo.Instance.SaveData();
        Launch();
        return Run("wait 1.5", "click TitlePlayButton", "wait 3", "click UpgradePlayButton", "wait 1", "show");
    }

    /// <summary>
    /// Looks the field up on the object's runtime type, so private fields of the player or managers
    /// can be read and written.
    /// </summary>
    static object Get(object o, string field) { return o.GetType().GetField(field, Any).GetValue(o); }
    static void Set(object o, string field, object v) { o.GetType().GetField(field, Any).SetValue(o, v); }
    /// <summary>
    /// Reads and writes the player's private fuelNow on each use, through the current GameManager's
    /// player.
    /// </summary>
    float Fuel { get { return (float)Get(Player, "fuelNow"); } set { Set(Player, "fuelNow", value); } }

    GameObject Spawn(string pool, Vector3 at)
    {
        // Takes the next object of the named pool, placed at the point with no rotation.
        ObjectPoolManager.TryGetNextObject(pool, at, Quaternion.identity, out GameObject o);
        return o;
    }

    [Fact]
    public void StartingAGameAttachesTheEquippedPlanesInSlotOrder()
    {
        string screen = Play(ESUBCANNON.RUSH, ESUBCANNON.NORMAL);

        Assert.Contains("player at 0.00 1.00", screen);
        Assert.Contains("icon WeaponIcon0/Icon: icon_RUSH", screen);
        Assert.Contains("icon WeaponIcon1/Icon: icon_NORMAL", screen);
        Assert.Contains("gauge FuelGauge: 100%", screen);
        Assert.Contains("track bgm_ingame_normal playing", screen);
        Assert.Contains("HowToPlayCloseButton", screen);
        Assert.Contains("banner ad: shown", screen);
        // The plane in the first slot, RUSH, is current: its object is active and the second
        // plane's is not.
        Assert.Equal(ESUBCANNON.RUSH, Player.currentSubCannon);
        Assert.True(Player.selectedCannon[0].activeSelf);
        Assert.False(Player.selectedCannon[1].activeSelf);
    }

    [Fact]
    public void TheTouchPadPushesAwayFromTheDragAndFiresWhileDownAndTheBoostPanelSteersTowardTheFinger()
    {
        Play(ESUBCANNON.NORMAL);
        // Dragging from y 320 to 200 and holding for a second must push the player straight up at
        // 2 to 4 units per second, burn about one unit of fuel and fire projectiles.
        Run("click HowToPlayCloseButton", "pointer TouchPanel down 360 320", "pointer TouchPanel drag 360 200");
        float fuel = Fuel;
        Run("wait 1");
        var v = Player.GetComponent<Rigidbody2D>().velocity;
        Assert.True(v.y > 2f && v.y < 4f && Mathf.Abs(v.x) < 0.01f, "velocity " + v);
        Assert.InRange(fuel - Fuel, 0.95f, 1.05f);
        Assert.NotEmpty(Object.FindObjectsOfType<Projectile>());

        // Once released, the player slows almost to rest within 1.5 s. With isRushInvincible set,
        // a further second costs no fuel and leaves no projectiles.
        Run("pointer TouchPanel up 360 200", "wait 1.5");
        Assert.True(Player.GetComponent<Rigidbody2D>().velocity.magnitude < 0.2f);
        Player.isRushInvincible = true;
        fuel = Fuel;
        Run("wait 1");
        Assert.Equal(fuel, Fuel);
        Assert.Empty(Object.FindObjectsOfType<Projectile>());

        // The finger goes at x 700 on the player's own screen height, so the boost pulls sideways:
        // x speed above 1, y speed near 0.
        Run("pointer BoostPanel down 700 " + Camera.main.WorldToScreenPoint(Player.transform.position).y, "wait 0.5");
        v = Player.GetComponent<Rigidbody2D>().velocity;
        Assert.True(v.x > 1f && Mathf.Abs(v.y) < 0.3f, "velocity " + v);
    }

    [Fact]
    public void ClimbingSpawnsEnemiesAKillPaysCoinsAndAFuelItemRefuels()
    {
        Play(ESUBCANNON.NORMAL);
        long coins = PlayerInfo.Instance.myData.myCoin;
        Run("click HowToPlayCloseButton", "pointer TouchPanel down 360 320", "pointer TouchPanel drag 360 200", "wait 1",
            "pointer TouchPanel up 360 200", "pointer TouchPanel down 360 320", "wait 5");

        string screen = Run("show");
        Assert.Contains("enemy EnemyBar#0", screen);
        Assert.True(GameManager.Instance.score > 40, screen);
        // The 40 to 59 range is what one kill pays at step 1 in the kill-pay theory below, and
        // those coins are already in the save.
        Assert.InRange(GameManager.Instance.gameGetCoin, 40, 59);
        Assert.Equal(coins + GameManager.Instance.gameGetCoin, PlayerInfo.Instance.myData.myCoin);

        Run("pointer TouchPanel up 360 320");
        Player.isRushInvincible = true;
        // With drain stopped and fuel at 1, the item's refuel has not landed after 0.5 s but has
        // added 12 by 2 s.
        Fuel = 1f;
        Spawn("FuelItem", Player.transform.position);
        Run("wait 0.5");
        Assert.Equal(1f, Fuel);
        Run("wait 1.5");
        Assert.Equal(13f, Fuel, 3);
    }

    [Fact]
    public void HitsCostFuelAndSpentPlanesGiveWayToTheNextUntilTheLastDies()
    {
        Play(ESUBCANNON.NORMAL, ESUBCANNON.V);
        var first = Player.selectedCannon[0];
        float max = Player.fuelMax;
        // An enemy at the player's position costs 20% of max fuel, makes the player invincible and
        // shows the blood screen.
        Spawn("Enemy", Player.transform.position);
        Run("wait 0.1");
        Assert.Equal(max * 0.8f, Fuel, 3);
        Assert.True(Player.isInvincible);
        Assert.True(((Component)Get(UIManager.Instance, "bloodScreen")).gameObject.activeSelf);

        // Holding the touch pad with almost no fuel spends NORMAL. V becomes current and the spent
        // plane is detached, then destroyed within 4 s. Spending the last plane kills the player
        // and ends the game.
        Fuel = 0.01f;
        Run("click HowToPlayCloseButton", "pointer TouchPanel down 360 320", "wait 0.1");
        Assert.Equal(ESUBCANNON.V, Player.currentSubCannon);
        Assert.Null(first.transform.parent);
        Run("wait 4");
        Assert.True(first == null);
        Fuel = 0.01f;
        Run("wait 0.1");
        Assert.True(Player.isDie);
        Assert.False(GameManager.Instance.isGameStart);
    }

    [Fact]
    public void PauseFreezesTheGameAndHomeReturnsToTheTitle()
    {
        Play(ESUBCANNON.NORMAL);
        Run("click HowToPlayCloseButton", "pointer TouchPanel down 360 320", "pointer TouchPanel drag 360 200", "wait 0.5");
        string screen = Run("click GamePauseButton", "show");
        Assert.Contains("PauseResumeButton", screen);
        // Pause sets timeScale to 0, so a second of waiting must not move the player. Escape then
        // toggles between running and paused.
        Assert.Equal(0f, Time.timeScale);
        var at = Player.transform.position;
        Run("wait 1");
        Assert.Equal(at, Player.transform.position);

        Run("key Escape");
        Assert.False(GameManager.Instance.isPaused);
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("PauseResumeButton", Run("show"));
        Run("key Escape");
        Assert.True(GameManager.Instance.isPaused);

        // Home from the pause menu returns to the title and restores timeScale to 1.
        screen = Run("click PauseHomeButton", "wait 1.5", "show");
        Assert.Contains("TitlePlayButton \"PLAY\": can press", screen);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void DeathSavesTheBestAndTheScoreScreenPaysTheRewardAd()
    {
        Play(ESUBCANNON.NORMAL);
        // The A key ends the round after a second of flight. The score must be stored as the best
        // and reported to the social platform.
        Run("click HowToPlayCloseButton", "pointer TouchPanel down 360 320", "pointer TouchPanel drag 360 200", "wait 1", "key A");
        int score = GameManager.Instance.score;
        Assert.True(score > 0);
        Assert.Equal(score, PlayerInfo.Instance.myData.bestScore);
        Assert.Equal(score, SocialPlatformManager.Instance.reportedScore);

        // Set before the score screen appears, so its ad reward has a known base.
        GameManager.Instance.gameGetCoin = 100;
        string screen = Run("wait 5.5", "show");
        Assert.Contains("text ScoreText: \"" + score + "M\"", screen);
        Assert.Contains("BEST " + score + "M", screen);
        var scene = UIManager.Instance.GetComponentInChildren<ScoreScene>();
        long coins = PlayerInfo.Instance.myData.myCoin;
        // The ad reward is not paid on the click: the balance is unchanged at once and up by
        // showADSGetCoin 1.5 s later.
        Run("click ScoreCoinAdButton");
        Assert.Equal(coins, PlayerInfo.Instance.myData.myCoin);
        screen = Run("wait 1.5", "show");
        Assert.Equal(coins + scene.showADSGetCoin, PlayerInfo.Instance.myData.myCoin);
        Assert.Contains("DONE", screen);
        Assert.DoesNotContain("ScoreCoinAdButton", screen);

        Assert.Contains("TitlePlayButton \"PLAY\": can press", Run("click ScoreHomeButton", "wait 1.5", "show"));
    }

    [Fact]
    public void TheTuningPopupShowsAndAppliesTheValues()
    {
        Play(ESUBCANNON.NORMAL);
        string screen = Run("click HowToPlayCloseButton", "click TuningButton", "show");
        Assert.Contains("input MaxSpeedInput \"2\"", screen);
        Assert.Contains("input ForcePowerInput \"80\"", screen);
        Assert.Contains("input ProjectileLiveTimeInput \"1\"", screen);
        Assert.Contains("toggle ControlToggle on", screen);

        // The non-numeric abc typed last into MaxSpeedInput must not replace the earlier 3.
        Run("type MaxSpeedInput 3", "type ForcePowerInput 120", "type ProjectileLiveTimeInput 0.5", "type MaxSpeedInput abc", "click ControlToggle", "click TuningCloseButton");
        Assert.Equal(3f, Player.maxSpeed);
        Assert.Equal(120f, Player.addForcePower);
        Assert.Equal(0.5f, Player.subNormalObj.GetComponentInChildren<DefaultCannon>(true).projectileLiveTime);
        // With the control toggle off, dragging the other way (320 to 440) now moves the player up
        // faster than 3.
        Run("pointer TouchPanel down 360 320", "pointer TouchPanel drag 360 440", "wait 0.5");
        Assert.True(Player.GetComponent<Rigidbody2D>().velocity.y > 3f);
    }

    [Fact]
    public void AHigherFireRateLevelFiresMoreShotsInTheSameTime()
    {
        int[] shots = new int[2];
        for (int i = 0; i < 2; i++)
        {
            // The upgrade is made before Play, whose save write carries level 2 into the relaunch.
            // The second round must then fire exactly twice as many shots in the same 0.9 s.
            if (i == 1) PlayerInfo.Instance.UpgradeSubCannonFireRate(ESUBCANNON.NORMAL);
            Play(ESUBCANNON.NORMAL);
            Run("click HowToPlayCloseButton", "pointer TouchPanel down 360 320", "wait 0.9");
            shots[i] = Object.FindObjectsOfType<Projectile>().Length;
        }
        Assert.Equal(2 * shots[0], shots[1]);
    }

    [Fact]
    public void ResetReloadsTheSceneWithTheSavedData()
    {
        Play(ESUBCANNON.NORMAL);
        var oldManager = GameManager.Instance;
        // The reset reloads the scene: the old GameManager is destroyed, and the title shows the
        // 1,000 start coins plus 777.
        PlayerInfo.Instance.AddCoin(777);
        string screen = Run("click TestResetButton", "wait 1.5", "show");
        Assert.True(oldManager == null);
        Assert.Contains("TitlePlayButton \"PLAY\": can press", screen);
        Assert.Contains("text CoinText: \"1,777\"", screen);
    }

    // Rules.

    [Theory]
    [InlineData(ESUBCANNON.NORMAL, 1f, 4f, 5f)]
    [InlineData(ESUBCANNON.NORMAL, 14f, 4f, 15f)]
    [InlineData(ESUBCANNON.RUSH, 1f, 4f, 3f)]
    [InlineData(ESUBCANNON.RUSH, 5f, 4f, 6f)]
    public void RefuellingIsCappedAtThePlanesMaximumAndHalvedForRush(ESUBCANNON plane, float start, float add, float expected)
    {
        // NORMAL holds at most 15, so 1 + 4 gives 5 and 14 + 4 is cut to 15. RUSH takes half the
        // amount, so 1 + 2 gives 3 and 5 + 2 is cut to its maximum of 6.
        Play(plane);
        Fuel = start;
        Player.AddFuel(add);
        Assert.Equal(expected, Fuel, 3);
    }

    [Fact]
    public void OnlyTheFirstOfTwoHitsCostsFuelAndADashTakesNone()
    {
        Play(ESUBCANNON.NORMAL);
        // Enemy and bar overlap the player together, but only one hit lands: 15 − 3 = 12. A later
        // hit during a dash (isRushInvincible) takes nothing.
        Spawn("Enemy", Player.transform.position);
        Spawn("EnemyBar", Player.transform.position);
        Run("wait 1.5");
        Assert.Equal(12f, Fuel, 3);
        Player.isRushInvincible = true;
        Spawn("Enemy", Player.transform.position);
        Run("wait 0.1");
        Assert.Equal(12f, Fuel, 3);
    }

    [Fact]
    public void WeaponsChangeInSlotOrderAndThereIsNoneAfterTheLast()
    {
        Play(ESUBCANNON.NORMAL, ESUBCANNON.V, ESUBCANNON.RUSH);
        var fuelColor = UIManager.Instance.fuelParticleSystem.startColor;
        // NextSubCannonOn returns true while a next slot holds a plane, and refills fuel to that
        // plane's amount (6 for RUSH). Past the last slot it returns false, and the fuel particle
        // colour is left as it was.
        Assert.True(Player.NextSubCannonOn());
        Run("wait 0.1");
        Assert.Equal(fuelColor, UIManager.Instance.fuelParticleSystem.startColor);
        Assert.Equal(ESUBCANNON.V, Player.currentSubCannon);
        Assert.Equal(PlayerInfo.Instance.GetSubCannonFuel(ESUBCANNON.V), Fuel);
        Assert.True(Player.NextSubCannonOn());
        Assert.Equal(ESUBCANNON.RUSH, Player.currentSubCannon);
        Assert.Equal(6f, Fuel);
        Assert.False(Player.NextSubCannonOn());
    }

    [Theory]
    [InlineData(EENEMYTYPE.NORMAL, 1, 1)]
    [InlineData(EENEMYTYPE.NORMAL, 3, 2)]
    [InlineData(EENEMYTYPE.NORMAL, 5, 3)]
    [InlineData(EENEMYTYPE.NORMAL, 6, 4)]
    [InlineData(EENEMYTYPE.FOLLOW, 6, 1)]
    [InlineData(EENEMYTYPE.FOLLOW, 8, 2)]
    [InlineData(EENEMYTYPE.FOLLOW, 11, 3)]
    [InlineData(EENEMYTYPE.FOLLOW, 12, 4)]
    public void EnemyRowsGrowWithTheLevel(EENEMYTYPE type, int level, int most)
    {
        Play(ESUBCANNON.NORMAL);
        var spawner = EnemySpawnManager.Instance;
        spawner.enemyLevel = level;
        // Forty spawns at height 30 record how many objects each adds to spawnObjectList, with the
        // pool cleared between spawns. Exactly most distinct sizes, including 1 and most, means
        // every size from 1 to most occurs: NORMAL reaches 4 at level 6 and FOLLOW at level 12.
        var list = (System.Collections.IList)Get(spawner, "spawnObjectList");
        var seen = new System.Collections.Generic.HashSet<int>();
        for (int i = 0; i < 40; i++)
        {
            int before = list.Count;
            typeof(EnemySpawnManager).GetMethod("Spawn", Any).Invoke(spawner, new object[] { 30f, type });
            seen.Add(list.Count - before);
            ObjectPoolManager.Instance.AllDisable();
        }
        Assert.Equal(most, seen.Count);
        Assert.Contains(1, seen);
        Assert.Contains(most, seen);
    }

    [Theory]
    [InlineData(0, "BossDown BossExplosion")]
    [InlineData(1, "BossDown BossExplosion BossDiagonal BossCross BossDirect")]
    [InlineData(4, "BossDiagonal BossCross BossDirect BossLaser BossRadial BossDigDir")]
    [InlineData(7, "BossDirect BossLaser BossRadial BossDigDir")]
    public void TheBossPoolChangesWithEachStageAndABossBringsItsMusic(int bosses, string pool)
    {
        Play(ESUBCANNON.NORMAL);
        var cam = GameManager.Instance.cameraTrans;
        // The camera climbs one unit per frame, to 38 units per boss stage (152 for four) or to 10
        // for none. The boss pool names must then match the stage, and a live boss switches the
        // music.
        for (float y = 0; y <= (bosses == 0 ? 10 : 38 * bosses); y += 1f)
        {
            cam.position = new Vector3(0, y, -10);
            Engine.Frame();
        }
        Run("wait 0.5");
        Assert.Equal(pool, string.Join(" ", (System.Collections.Generic.List<string>)Get(EnemySpawnManager.Instance, "bossObjPoolName")));
        Assert.Equal(bosses == 0 ? "bgm_ingame_normal" : "bgm_ingame_boss", BGMManager.Instance.GetComponent<AudioSource>().clip.name);
        Assert.NotEmpty(Object.FindObjectsOfType<Map>());
        // Killing every boss with maximal damage must bring back the normal in-game track.
        foreach (var boss in Object.FindObjectsOfType<EnemyBoss>())
            boss.GetComponent<EnemyHealth>().HitMe(float.MaxValue);
        Run("wait 0.5");
        Assert.Equal("bgm_ingame_normal", BGMManager.Instance.GetComponent<AudioSource>().clip.name);
    }

    [Theory]
    [InlineData(false, "bgm_ingame_normal")]
    [InlineData(true, "bgm_main")]
    public void ABossKilledAsItAppearsOrLeftAtGameOverLeavesTheRightTrack(bool gameOver, string track)
    {
        Play(ESUBCANNON.NORMAL);
        var cam = GameManager.Instance.cameraTrans;
        // Climbs until the first boss exists, then either ends the round with the A key or kills
        // the boss at once.
        for (float y = 0; Object.FindObjectsOfType<EnemyBoss>().Length == 0; y += 1f)
        {
            cam.position = new Vector3(0, y, -10);
            Engine.Frame();
        }
        var boss = Object.FindObjectsOfType<EnemyBoss>()[0];
        if (gameOver) Run("key A");
        else boss.GetComponent<EnemyHealth>().HitMe(float.MaxValue);
        // A boss left at game over dies 2.5 s later, before the score screen (at 4 s) plays the title track again.
        Run("wait 3.5");
        // isDie is private on Enemy, so it is read by reflection.
        Assert.True((bool)Get(boss.GetComponent<Enemy>(), "isDie"));
        Assert.Equal(track, BGMManager.Instance.GetComponent<AudioSource>().clip.name);
    }

    [Theory]
    [InlineData(1, false)]
    [InlineData(5, false)]
    [InlineData(5, true)]
    public void AKillPaysCoinsByLevelDoubledWithCoinsX2(int level, bool x2)
    {
        // Approved before Play, so the purchase is in the save that Play writes.
        if (x2) UnityEngine.Purchasing.UnityPurchasing.ApprovePurchase(IapManager.Instance.inapp_coinx2);
        Play(ESUBCANNON.NORMAL);
        long coins = PlayerInfo.Instance.myData.myCoin;
        EnemySpawnManager.Instance.enemyLevel = level;
        var health = Spawn("Enemy", new Vector3(0, 20, 0)).GetComponent<EnemyHealth>();
        // Two bullets in one step: only the first kills and pays.
        health.HitMe(1000f);
        health.HitMe(1000f);
        // A kill pays 40 to 59 coins times (level / 2 + 1) in integer division, doubled with coin
        // x2. Level 5 gives 3, or 6 with x2, so 240 to 354.
        int step = (level / 2 + 1) * (x2 ? 2 : 1);
        Assert.InRange(GameManager.Instance.gameGetCoin, 40 * step, 59 * step);
        Assert.Equal(coins + GameManager.Instance.gameGetCoin, PlayerInfo.Instance.myData.myCoin);
    }

    [Fact]
    public void TheScoreIsTenTimesTheCameraHeightAndKeptBelowZero()
    {
        Play(ESUBCANNON.NORMAL);
        var cam = GameManager.Instance.cameraTrans;
        // The score is ten times the camera height with the fraction dropped, so 12.35 gives 123;
        // moving below zero must not lower it.
        cam.position = new Vector3(0, 12.35f, -10);
        Engine.Frame();
        Assert.Equal(123, GameManager.Instance.score);
        cam.position = new Vector3(0, -3f, -10);
        Engine.Frame();
        Assert.Equal(123, GameManager.Instance.score);
    }

    [Fact]
    public void TheScoreScreenOffersTwoThreeOrFourTimesTheRoundsCoins()
    {
        Play(ESUBCANNON.NORMAL);
        GameManager.Instance.gameGetCoin = 100;
        var scene = UIManager.Instance.GetComponentInChildren<ScoreScene>(true);
        var seen = new System.Collections.Generic.HashSet<int>();
        for (int i = 0; i < 30; i++)
        {
            scene.gameObject.SetActive(true);
            // Each reactivation picks a multiplier, which showADSGetCoin / 100 recovers; for
            // example 3 shows "GET 300 | x3". Over thirty draws, exactly 2, 3 and 4 must appear.
            int m = scene.showADSGetCoin / 100;
            Assert.Contains("\"GET " + (100 * m).ToString("N0") + " | x" + m + "\"", Run("show"));
            seen.Add(m);
            scene.gameObject.SetActive(false);
        }
        Assert.Equal(new[] { 2, 3, 4 }, new System.Collections.Generic.SortedSet<int>(seen));
    }

    [Fact]
    public void TutorialPage3KeepsTheFirstPlaneSlotFromBeingClicked()
    {
        // From a new save the tutorial is advanced to page 3. While page 3 shows, the host refuses
        // a click on the first plane slot, and after Next the click goes through.
        Run("wait 1.5", "click TitlePlayButton", "wait 3", "click Tutorial0NextButton", "click Tutorial1NextButton", "click Tutorial2NextButton");
        Assert.Equal("cannot click PlaneSlot#0: disabled", Run("click PlaneSlot#0"));
        Run("click Tutorial3NextButton");
        Assert.Equal("clicked PlaneSlot#0", Run("click PlaneSlot#0"));
    }
}
