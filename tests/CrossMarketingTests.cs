using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Percent;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

// The cross-promotion popup against the server stand-in. The base class's launch (no server yet) is the first:
// the countdown counts launches whether or not the server answers.
public class CrossMarketingTests : GameTest
{
    HttpListener server;
    readonly CultureInfo culture = CultureInfo.CurrentCulture;

    void StartServer()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        lock (CrossMarketServer.Clicks) CrossMarketServer.Clicks.Clear();
        server = CrossMarketServer.Start(port);
        PercentHttp.HOST = "http://127.0.0.1:" + port;
    }

    static CrossMarketingManager[] Modules() { return UnityEngine.Object.FindObjectsOfType<CrossMarketingManager>(); }

    bool Shown() { return Run("show").Contains("cross-promotion popup: shown"); }

    public override void Dispose()
    {
        if (server != null) server.Close();
        Scene0.CrossMarketingId = 101;
        CultureInfo.CurrentCulture = culture;
        CultureInfo.CurrentCulture.ClearCachedData();
        base.Dispose();
    }

    [Fact]
    public void ThirdLaunchShowsThePopupItsImagesOpenTheirStoresAndCloseRemovesIt()
    {
        StartServer();
        Launch();
        Launch();
        Run("wait 1");

        Assert.True(Shown());
        var view = GameObject.Find("ViewManager").GetComponent<ViewManager>();
        Assert.Equal(0f, view.main.transform.localPosition.x);
        Assert.Equal(-385f, view.sub[0].transform.localPosition.x);
        Assert.Equal(0.7f, view.background.color.a, 3);
        Assert.Equal("cannot click TitlePlayButton: behind the cross-promotion popup", Run("click TitlePlayButton"));

        Run("click CrossMainImage", "click CrossSubImage1");
        Assert.Equal(new[] { "market://details?id=com.example.towerstack", "market://details?id=com.example.jellyjump" },
            Application.openedURLs);
        Assert.Equal(new[] { "101 -> 102 (Tower Stack) os=android country=US", "101 -> 103 (Jelly Jump) os=android country=US" },
            CrossMarketServer.Clicks);

        Run("click CrossCloseButton", "wait 3.5");
        Assert.Empty(Modules());
        Assert.Equal("clicked TitlePlayButton", Run("click TitlePlayButton"));
    }

    // Two launches count down (kept in PlayerPrefs), so the second launch shows nothing; a reload of scene 0 is no
    // launch and keeps the one live module.
    [Fact]
    public void ThePopupWaitsForTheThirdLaunchAndAReloadIsNoLaunch()
    {
        StartServer();
        Launch();
        Run("wait 1");
        Assert.False(Shown());

        Run("click TestResetButton", "wait 1");
        Assert.Single(Modules());
        Assert.False(Shown());

        Launch();
        Run("wait 1");
        Assert.True(Shown());
    }

    // The file names the cache keeps for the seven images, in the loader's order: titles, main image, four icons.
    static string[] CachedFiles()
    {
        var data = MarketingDataLoader.marketingDatas;
        return new[] { PlayerPrefs.GetString(ImageManager.PREF_MAIN_TITLE_FILE_NAME), PlayerPrefs.GetString(ImageManager.PREF_SUB_TITLE_FILE_NAME),
            PlayerPrefs.GetString(ImageManager.PREF_GAME_IMG_FILE_NAME + data[0].gameId) }
            .Concat(data.Skip(1).Select(d => PlayerPrefs.GetString(ImageManager.PREF_GAME_ICON_IMG_FILE_NAME + d.gameId))).ToArray();
    }

    // An image is fetched (and cached under a new file name) unless the cache holds its address and the file.
    [Fact]
    public void ImagesComeFromTheCacheOnlyForTheSameAddressWithTheFilePresent()
    {
        StartServer();
        Launch();
        Run("wait 1");
        var fetched = CachedFiles();

        Launch();
        Run("wait 1");
        Assert.Equal(fetched, CachedFiles());

        File.Delete(Path.Combine(dataPath, "cache", fetched[2] + ".png"));
        Launch();
        Run("wait 1");
        var again = CachedFiles();
        Assert.NotEqual(fetched[2], again[2]);
        Assert.Equal(fetched.Where((f, i) => i != 2), again.Where((f, i) => i != 2));

        server.Close();
        StartServer();
        Launch();
        Run("wait 1");
        Assert.All(CachedFiles().Zip(again), pair => Assert.NotEqual(pair.First, pair.Second));
    }

    // The data request sends os, the game's id and the player's country: here the server offers its Korea-only game
    // and records the click with all three.
    [Fact]
    public void RequestsSendTheOsTheGamesIdAndThePlayersCountry()
    {
        CultureInfo.CurrentCulture = new CultureInfo("ko-KR");
        CultureInfo.CurrentCulture.ClearCachedData();
        StartServer();
        Launch();
        Launch();
        Run("wait 1", "click CrossSubImage1");

        Assert.Equal(105, MarketingDataLoader.marketingDatas[MarketingDataLoader.DATA_SUB_FIRST].gameId);
        Assert.Equal(new[] { "101 -> 105 (Hanok Puzzle) os=android country=KR" }, CrossMarketServer.Clicks);
    }

    // On the third launch (the second ran without a server: nothing cached), where the popup would block the title:
    // the module goes and the title's buttons work.
    [Theory]
    [InlineData("unknown id")]
    [InlineData("unreachable")]
    [InlineData("image fails")]
    [InlineData("ads removed")]
    public void WithoutDataImagesOrAdsTheModuleGoesAndTheGameGoesOn(string why)
    {
        Launch();
        if (why != "unreachable") StartServer();
        if (why == "unknown id") Scene0.CrossMarketingId = 999;
        if (why == "ads removed") UnityPurchasing.ApprovePurchase(IapManager.Instance.inapp_no_ads);
        // The data request is made as the module wakes; the images are fetched after the scene has loaded.
        Action<Scene, LoadSceneMode> stop = (scene, mode) => server.Stop();
        if (why == "image fails") SceneManager.sceneLoaded += stop;
        Launch();
        SceneManager.sceneLoaded -= stop;
        Run("wait 3.5");

        Assert.Empty(Modules());
        Assert.False(Shown());
        Assert.Equal("clicked TitlePlayButton", Run("click TitlePlayButton"));
    }
}
