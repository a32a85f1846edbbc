using System.Reflection;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
    Submarine Player { get { return GameManager.Instance.player; } }

    // A save with these planes owned and equipped in slot order, then title, upgrade screen and play.
    string Play(params ESUBCANNON[] planes)
    {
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

    static object Get(object o, string field) { return o.GetType().GetField(field, Any).GetValue(o); }
    static void Set(object o, string field, object v) { o.GetType().GetField(field, Any).SetValue(o, v); }
    float Fuel { get { return (float)Get(Player, "fuelNow"); } set { Set(Player, "fuelNow", value); } }

    GameObject Spawn(string pool, Vector3 at)
    {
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
        Assert.Equal(ESUBCANNON.RUSH, Player.currentSubCannon);
        Assert.True(Player.selectedCannon[0].activeSelf);
        Assert.False(Player.selectedCannon[1].activeSelf);
    }

    [Fact]
    public void TheTouchPadPushesAwayFromTheDragAndFiresWhileDownAndTheBoostPanelSteersTowardTheFinger()
    {
        Play(ESUBCANNON.NORMAL);
        Run("click HowToPlayCloseButton", "pointer TouchPanel down 360 320", "pointer TouchPanel drag 360 200");
        float fuel = Fuel;
        Run("wait 1");
        var v = Player.GetComponent<Rigidbody2D>().velocity;
        Assert.True(v.y > 2f && v.y < 4f && Mathf.Abs(v.x) < 0.01f, "velocity " + v);
        Assert.InRange(fuel - Fuel, 0.95f, 1.05f);
        Assert.NotEmpty(Object.FindObjectsOfType<Projectile>());

        Run("pointer TouchPanel up 360 200", "wait 1.5");
        Player.isRushInvincible = true;
        fuel = Fuel;
        Run("wait 1");
        Assert.Equal(fuel, Fuel);
        Assert.Empty(Object.FindObjectsOfType<Projectile>());

        Run("pointer BoostPanel down 700 " + Camera.main.WorldToScreenPoint(Player.transform.position).y, "wait 0.5");
        v = Player.GetComponent<Rigidbody2D>().velocity;
        Assert.True(v.x > 1f && Mathf.Abs(v.y) < 0.3f, "velocity " + v);
    }

    [Fact]
    public void ClimbingSpawnsEnemiesAndMapsAndAKillPaysCoins()
    {
        Play(ESUBCANNON.NORMAL);
        long coins = PlayerInfo.Instance.myData.myCoin;
        Run("click HowToPlayCloseButton", "pointer TouchPanel down 360 320", "pointer TouchPanel drag 360 200", "wait 1",
            "pointer TouchPanel up 360 200", "pointer TouchPanel down 360 320", "wait 5");

        string screen = Run("show");
        Assert.Contains("enemy EnemyBar#0", screen);
        Assert.True(GameManager.Instance.score > 40, screen);
        Assert.InRange(GameManager.Instance.gameGetCoin, 40, 59);
        Assert.Equal(coins + GameManager.Instance.gameGetCoin, PlayerInfo.Instance.myData.myCoin);
    }

    [Fact]
    public void HitsCostFuelAndSpentPlanesGiveWayToTheNextUntilTheLastDies()
    {
        Play(ESUBCANNON.NORMAL, ESUBCANNON.V);
        var first = Player.selectedCannon[0];
        float max = Player.fuelMax;
        Spawn("Enemy", Player.transform.position);
        Run("wait 0.1");
        Assert.Equal(max * 0.8f, Fuel, 3);
        Assert.True(Player.isInvincible);
        Assert.True(((Component)Get(UIManager.Instance, "bloodScreen")).gameObject.activeSelf);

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

        screen = Run("click PauseHomeButton", "wait 1.5", "show");
        Assert.Contains("TitlePlayButton \"PLAY\": can press", screen);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void DeathSavesTheBestAndTheScoreScreenPaysTheRewardAd()
    {
        Play(ESUBCANNON.NORMAL);
        Run("click HowToPlayCloseButton", "pointer TouchPanel down 360 320", "pointer TouchPanel drag 360 200", "wait 1", "key A");
        int score = GameManager.Instance.score;
        Assert.True(score > 0);
        Assert.Equal(score, PlayerInfo.Instance.myData.bestScore);
        Assert.Equal(score, SocialPlatformManager.Instance.reportedScore);

        GameManager.Instance.gameGetCoin = 100;
        string screen = Run("wait 5.5", "show");
        Assert.Contains("text ScoreText: \"" + score + "M\"", screen);
        Assert.Contains("BEST " + score + "M", screen);
        var scene = UIManager.Instance.GetComponentInChildren<ScoreScene>();
        long coins = PlayerInfo.Instance.myData.myCoin;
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

        Run("type MaxSpeedInput 3", "type ForcePowerInput 120", "type ProjectileLiveTimeInput 0.5", "click ControlToggle", "click TuningCloseButton");
        Assert.Equal(3f, Player.maxSpeed);
        Assert.Equal(120f, Player.addForcePower);
        Assert.Equal(0.5f, Player.subNormalObj.GetComponentInChildren<DefaultCannon>(true).projectileLiveTime);
        Run("pointer TouchPanel down 360 320", "pointer TouchPanel drag 360 440", "wait 0.5");
        Assert.True(Player.GetComponent<Rigidbody2D>().velocity.y > 3f);
    }

    [Fact]
    public void ResetReloadsTheSceneWithTheSavedData()
    {
        Play(ESUBCANNON.NORMAL);
        var oldManager = GameManager.Instance;
        PlayerInfo.Instance.AddCoin(777);
        string screen = Run("click TestResetButton", "wait 1.5", "show");
        Assert.True(oldManager == null);
        Assert.Contains("TitlePlayButton \"PLAY\": can press", screen);
        Assert.Contains("text CoinText: \"1,777\"", screen);
    }
}
