/*
 * Drives the title, upgrade-screen and store menus of a relaunched game through the host's text
 * commands. It checks both the dumped screen text and the player data behind it in PlayerInfo.
 * Tests that need a start state edit myData, save it and relaunch through Saved, so each of those
 * scenarios runs on a save the relaunched game reads back. The later theories call the price,
 * level-cap, fuel, coin and purchase rules directly, reaching private members by reflection where
 * needed. The last fact pins the values of an untouched save.
 */
using System;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// Issue 6: the menu jobs through the host, then the rules they rest on.
public class MenuTests : GameTest
{
    /// <summary>
    /// Resolved on every access, so code after a Launch reads the relaunched game's instance
    /// instead of one held from before.
    /// </summary>
    static PlayerInfo Info { get { return PlayerInfo.Instance; } }

    // Changes the save, then relaunches on it.
    void Saved(Action change)
    {
        // The save must be written before Launch: the relaunch reads the same save folder, and
        // edits made only in memory would not reach it.
        change();
        Info.SaveData();
        Launch();
    }

    /// <summary>
    /// Waits out the title, presses play, waits for the upgrade screen to settle and returns its
    /// dump.
    /// </summary>
    string ToUpgrade() { return Run("wait 1.5", "click TitlePlayButton", "wait 3", "show"); }

    [Fact]
    public void TitleShowsTheSaveRatesOnceAndBackKeyQuits()
    {
        // The save is seeded with a start count of 5, and this launch is expected to show the rate
        // popup. With isSoundOn false the title offers the sound-on button, labelled SOUND OFF,
        // while music, still on, offers the music-off button.
        Saved(() => { Info.myData.bestScore = 1234; Info.myData.myCoin = 5000; Info.myData.isSoundOn = false; ObscuredPrefs.SetInt("GAMESTARTCOUNT", 5); });

        string screen = Run("wait 1.5", "show");
        // Coins are printed with thousands separators (5000 as "5,000") and the best score with an
        // M suffix.
        foreach (var shown in new[] { "BEST 1234M", "CoinText: \"5,000\"", "TitleSoundOnButton \"SOUND OFF\"", "TitleMusicOffButton \"MUSIC ON\"", "RatePopupRateButton" })
            Assert.Contains(shown, screen);
        Run("click RatePopupRateButton", "click TitleFacebookButton");
        // openedURLs keeps the URLs in click order, so the store rating link must come first and
        // the Facebook page second.
        Assert.Equal(new[] { "market://details?id=com.example.game", "https://www.facebook.com/examplestudio" }, Application.openedURLs);

        // A second launch on the same save must not show the rate popup again. Escape on the title
        // then asks Yes or No, and only Yes sets quitRequested.
        Launch();
        Assert.DoesNotContain("RatePopup", Run("wait 1.5", "show"));
        Assert.Contains("[Yes] [No]", Run("key Escape", "show"));
        Run("dialog No");
        Assert.False(Application.quitRequested);
        Run("key Escape", "dialog Yes");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void SoundAndMusicTogglesSwitchWhatPlaysAndAreKept()
    {
        var sfx = AudioManager.Instance.GetComponent<AudioSource>();
        // The rate button click is a probe for the click sound: with sound off it must leave the
        // effects source silent, and with music off the main track stops.
        Run("wait 1.5", "click TitleSoundOffButton", "click TitleMusicOffButton", "click TitleRateButton");
        Assert.False(sfx.isPlaying);
        Assert.Contains("sound off, music off, track bgm_main not playing", Run("show"));

        Launch();
        // Looked up again after the relaunch, so the checks run against the new game's
        // AudioManager, whose toggles must have come back from the save.
        sfx = AudioManager.Instance.GetComponent<AudioSource>();
        Assert.Contains("sound off, music off", Run("wait 1.5", "show"));
        Run("click TitleSoundOnButton", "click TitleMusicOnButton", "click TitleRateButton");
        Assert.True(sfx.isPlaying);
        // With sound on, the same probe click plays ui_btn_click, and music on restarts bgm_main.
        Assert.Equal("ui_btn_click", sfx.clip.name);
        Assert.Contains("sound on, music on, track bgm_main playing", Run("show"));
    }

    [Fact]
    public void UpgradeScreenTutorialBuyingBrowsingAndUpgrades()
    {
        string screen = ToUpgrade();
        Assert.Contains("TUTORIAL 1/5", screen);
        // The grid's slots follow cannonSortList order, which the later clicks by slot index rely
        // on.
        Assert.Equal(Info.cannonSortList, UIManager.Instance.planeGrid.slotList.ConvertAll(x => x.myCannonType));
        // Splitting on the marker and subtracting one counts its occurrences: twelve markers give
        // thirteen pieces, so twelve slots start locked.
        Assert.Equal(12, screen.Split(" | LOCKED").Length - 1);

        // Next and a plane pick jump the tutorial to page 3 and show NORMAL's stats and its 500
        // fuel upgrade price.
        screen = Run("click Tutorial0NextButton", "click PlaneSlot#0", "wait 1", "show");
        foreach (var shown in new[] { "TUTORIAL 3/5", "PlaneNameText: \"NORMAL\"", "PlaneFuelText: \"15.0L\"", "PlaneAtkText: \"ATK 1.0\"", "FuelPriceText: \"500\"" })
            Assert.Contains(shown, screen);
        Run("click PlaneBuyGoldButton", "click TestAddCoinButton");
        Assert.True(Info.GetSubCannonHave(ESUBCANNON.NORMAL));
        // Whatever NORMAL cost, the test coin button leaves exactly 1,000,000 coins afterwards.
        Assert.Equal(1000000, Info.myData.myCoin);

        // Prev from NORMAL shows LIGHTNING, whose 1,200,000 price is above the balance, so its buy
        // button is disabled.
        screen = Run("click PlanePrevButton", "wait 0.5", "show");
        Assert.Contains("PlaneNameText: \"LIGHTNING\"", screen);
        Assert.Contains("PlaneBuyGoldButton \"1,200,000\": disabled", screen);
        // Two Nexts from LIGHTNING reach ROTATE. Buying it costs 5,000 (1,000,000 down to 995,000)
        // and records it as equippedSubCannon, and the Prev and Next round trip moves the tutorial
        // to page 5.
        screen = Run("click PlaneNextButton", "wait 0.5", "click PlaneNextButton", "wait 0.5", "click PlaneBuyGoldButton",
            "click PlanePrevButton", "wait 0.5", "click PlaneNextButton", "wait 0.5", "show");
        Assert.Contains("TUTORIAL 5/5", screen);
        Assert.Equal(ESUBCANNON.ROTATE, Info.myData.equippedSubCannon);
        Assert.Equal(995000, Info.myData.myCoin);

        screen = Run("click UpgradeFuelButton", "click UpgradePowerButton", "click UpgradeFireRateButton", "wait 0.5", "show");
        // Each of the three upgrades costs 2,500, so 995,000 falls to 987,500. At level 2 the
        // fire-rate upgrade costs 3,000.
        Assert.Equal(995000 - 3 * 2500, Info.myData.myCoin);
        foreach (var shown in new[] { "FuelLevelText: \"Lv. 2\"", "PowerLevelText: \"Lv. 2\"", "FireRateLevelText: \"Lv. 2\"", "UpgradeFireRateButton \"3,000\"" })
            Assert.Contains(shown, screen);

        screen = Run("click PlanePopupCloseButton", "wait 1", "click MainFuelButton", "wait 1", "show");
        Assert.DoesNotContain("TUTORIAL", screen);
        Assert.Contains("PlaneNameText: \"MAIN CANNON\"", screen);
        Assert.Contains("FuelPriceText: \"500\"", screen);
        screen = Run("click MainFuelUpgradeButton", "show");
        // The main fuel upgrade costs 500 (987,500 to 987,000), raises the level to 2 and sets the
        // next price to 600.
        Assert.Equal(987500 - 500, Info.myData.myCoin);
        Assert.Contains("FuelLevelText: \"Lv. 2\"", screen);
        Assert.Contains("FuelPriceText: \"600\"", screen);
        // One coin short of the 600 price, the click must change neither the balance nor the
        // level.
        Info.myData.myCoin = 599;
        Run("click MainFuelUpgradeButton");
        Assert.Equal((599L, 2), (Info.myData.myCoin, Info.myData.cannonDefault.level_fuel));
    }

    [Fact]
    public void EquippingByPickAndDragIsSavedAndGatesPlay()
    {
        // The save owns NORMAL and ROTATE but equips neither, so Play starts disabled and only
        // three equip slots have buttons.
        Saved(() => { Info.BuySubCannonHave(ESUBCANNON.NORMAL); Info.BuySubCannonHave(ESUBCANNON.ROTATE); Info.ShowTutorial(); });
        string screen = ToUpgrade();
        Assert.Contains("UpgradePlayButton \"PLAY\": disabled", screen);
        Assert.DoesNotContain("button EquipSlot3 ", screen);

        // A second click on EquipSlot0 drops the pick, so the plane click opens the plane popup
        // instead of equipping, and slot 0 stays NONE_END.
        Run("click EquipSlot0", "click EquipSlot0", "click PlaneSlot#0", "wait 1", "click PlanePopupCloseButton", "wait 1");
        Assert.Equal(ESUBCANNON.NONE_END, Info.myData.subEquip[0]);
        Run("click EquipSlot0", "click PlaneSlot#0");
        Assert.Contains("UpgradePlayButton \"PLAY\": can press", Run("show"));

        // Drops at x 140, 287 and 433 land on slots 0, 1 and 2. NORMAL goes from the grid to slot
        // 1 and ROTATE to slot 0; then slot 1 is dragged onto slot 2, ending as ROTATE, empty,
        // NORMAL.
        Run("pointer PlaneSlot#0 down 360 840", "pointer PlaneSlot#0 drag 287 340", "pointer PlaneSlot#0 up 287 340");
        Run("pointer PlaneSlot#1 down 360 840", "pointer PlaneSlot#1 drag 140 340", "pointer PlaneSlot#1 up 140 340");
        Run("pointer EquipSlot1 down 287 340", "pointer EquipSlot1 drag 433 340", "pointer EquipSlot1 up 433 340");
        Assert.Equal(new[] { ESUBCANNON.ROTATE, ESUBCANNON.NONE_END, ESUBCANNON.NORMAL }, Info.myData.subEquip[..3]);
        // Dragging slot 0 away to y 1000 empties it. Picking slot 2 with the plane it already
        // holds empties that too, so nothing is equipped and Play is disabled again.
        Run("pointer EquipSlot0 down 140 340", "pointer EquipSlot0 drag 360 1000", "pointer EquipSlot0 up 360 1000");
        Run("click EquipSlot2", "click PlaneSlot#0");
        Assert.Contains("UpgradePlayButton \"PLAY\": disabled", Run("show"));

        // No SaveData call follows: equipping ROTATE in slot 1 must reach the save on its own for
        // the relaunch to show it there.
        Run("click EquipSlot1", "click PlaneSlot#1");
        Launch();
        Assert.Equal(new[] { ESUBCANNON.NONE_END, ESUBCANNON.ROTATE, ESUBCANNON.NONE_END }, Info.myData.subEquip[..3]);
        Assert.Contains("EquipSlot1 \"[icon_ROTATE]\"", ToUpgrade());
    }

    [Fact]
    public void StoreDeclinesUnpaidAndGrantsApprovedPurchases()
    {
        var iap = IapManager.Instance;
        var block = UIManager.Instance.loadingTouchBlockObj;
        ToUpgrade();
        Run("click UpgradeStoreButton", "wait 0.5", "click StoreCoinx2BuyButton", "click StorePackage02BuyButton");
        // Without an approval, the buy clicks must leave the loading block off and grant nothing,
        // neither coin x2 nor the package's BARRIER.
        Assert.False(block.activeSelf || Info.myData.isCoinX2 || Info.GetSubCannonHave(ESUBCANNON.BARRIER));
        // The restore buttons are hidden on this platform: the handler they call is called directly.
        UIManager.Instance.ReStore();
        // The restore keeps the touch block up for about a second: it is on at 0.9 s and off by
        // 1.1 s.
        Engine.Run(0.9f);
        Assert.True(block.activeSelf);
        Engine.Run(0.2f);
        Assert.False(block.activeSelf);

        // Approving the lightning product turns the THUNDER button to SOLD OUT, while BARRIER
        // keeps its price.
        UnityPurchasing.ApprovePurchase(iap.inapp_get_lightning);
        string screen = Run("show");
        Assert.Contains("StoreBuyThunderButton \"SOLD OUT\": disabled", screen);
        Assert.Contains("StoreBuyBarrierButton \"$ 1.99\": can press", screen);
        foreach (var id in new[] { iap.inapp_coinx2, iap.inapp_package_01, iap.inapp_package_02 }) UnityPurchasing.ApprovePurchase(id);
        screen = Run("show");
        Assert.Contains("StoreCoinx2Bought", screen);
        Assert.Contains("StorePackage01Bought", screen);
        Assert.Contains("StorePackage02Bought", screen);
        // After coin x2 and both packages, eight buttons read SOLD OUT, counted by splitting on
        // the label.
        Assert.Equal(8, screen.Split("\"SOLD OUT\": disabled").Length - 1);

        // The locked fourth slot opens the unlock popup. Approving the slot product closes it and
        // gives EquipSlot3 a button.
        Run("click StoreCloseButton", "wait 0.5", "click EquipSlot3Locked", "wait 0.5");
        UnityPurchasing.ApprovePurchase(iap.inapp_slot_unlock);
        screen = Run("wait 0.5", "show");
        Assert.DoesNotContain("SlotUnlockTitle", screen);
        Assert.Contains("button EquipSlot3 ", screen);

        // With no-ads approved, the title swaps to the x2 coin icon and hides the no-ads button,
        // and after a relaunch no CrossMarketing object is found.
        UnityPurchasing.ApprovePurchase(iap.inapp_no_ads);
        screen = Run("click UpgradeHomeButton", "wait 2", "show");
        Assert.Contains("TitleCoin/CoinIcon: coin_x2", screen);
        Assert.DoesNotContain("TitleNoAdsButton", screen);
        Launch();
        Assert.Null(GameObject.Find("CrossMarketing"));
    }

    [Fact]
    public void ARestartKeepsWhatThePlayerDid()
    {
        ToUpgrade();
        Run("click Tutorial0NextButton", "click PlaneSlot#0", "wait 1", "click PlaneBuyGoldButton", "click TestAddCoinButton",
            "click PlaneNextButton", "wait 0.5", "click PlanePrevButton", "wait 0.5", "click UpgradePowerButton",
            "click PlanePopupCloseButton", "wait 1", "click EquipSlot0", "click PlaneSlot#0",
            "click UpgradePlayButton", "wait 1", "click GamePauseButton", "click PauseHomeButton", "wait 1.5",
            "click TitleSoundOffButton", "click TitleMusicOffButton");
        // The best score and a save are forced here, so the relaunch can be compared with a known
        // best and the coins earned along the way.
        Info.myData.bestScore = 77;
        Info.SaveData();
        long coins = Info.myData.myCoin;

        Launch();
        var d = Info.myData;
        // After the one round started here, gamestartCountForRate reads 1 and both tutorials are
        // marked done.
        Assert.Equal((coins, 77, true, 2, ESUBCANNON.NORMAL, 1), (d.myCoin, d.bestScore, d.subDefaultCannon.cannon_have, d.subDefaultCannon.level_power, d.subEquip[0], Info.gamestartCountForRate));
        Assert.False(Info.tutorialShow || Info.howToPlayShow);
        Assert.Contains("sound off, music off", Run("show"));
    }

    // The rules.

    [Theory]
    [InlineData(5, 2, 10, 3, 100, 270)]    // blocks 20 + 60, partial block 90
    [InlineData(0, 5, 100, 4, 400, 400)]   // level 0: the start price
    [InlineData(10, 5, 100, 4, 400, 2900)] // an exact multiple adds nothing for the last block
    [InlineData(7, 0, 100, 4, 400, 400)]   // block size 0: flat
    public void PriceCurve(int level, int block, int interval, int multiple, int start, int price)
    {
        // PriceCalculate and upgradeScene are both private, so they are reached by reflection,
        // with arguments in (level, block, interval, multiple, start) order. The cases fit start
        // plus interval × multiple^(k−1) × the levels in each block k: 10, 5, 100, 4, 400 gives
        // 400 + 500 + 2000 = 2900.
        var flags = BindingFlags.Instance | BindingFlags.NonPublic;
        var scene = typeof(UIManager).GetField("upgradeScene", flags).GetValue(UIManager.Instance);
        Assert.Equal(price, typeof(UpgradeScene).GetMethod("PriceCalculate", flags).Invoke(scene, new object[] { level, block, interval, multiple, start }));
    }

    [Theory]
    [InlineData(3, 3)]
    [InlineData(5, 4)]
    [InlineData(0, 4)]
    public void LevelCapsStopUpgradesAndZeroMeansNone(int cap, int after)
    {
        // Taken by ref so the level edits land in the stored data and the final read sees what the
        // upgrade calls did. Cap 3 stops at 3, cap 5 allows one step to 4, and cap 0 means no cap,
        // also reaching 4.
        ref var d = ref Info.myData.subRotateCannon;
        d.level_fuel = d.level_power = d.level_fireNum = 3;
        d.level_max_fuel = d.level_max_power = d.level_max_fireNum = cap;
        Info.myData.cannonDefault.level_fuel = 3;
        Info.myData.cannonDefault.level_max_fuel = cap;
        Info.UpgradeSubCannonFuel(ESUBCANNON.ROTATE);
        Info.UpgradeSubCannonPower(ESUBCANNON.ROTATE);
        Info.UpgradeSubCannonFireRate(ESUBCANNON.ROTATE);
        Info.UpgradeMainFuel();
        Assert.Equal(new[] { after, after, after, after }, new[] { d.level_fuel, d.level_power, d.level_fireNum, Info.myData.cannonDefault.level_fuel });
    }

    [Theory]
    [InlineData(ESUBCANNON.NORMAL, 16f, 3f)]
    [InlineData(ESUBCANNON.ROTATE, 16f, 6f)]
    [InlineData(ESUBCANNON.V, 16f, 6f)]
    [InlineData(ESUBCANNON.LASER, 16f, 10f)]
    [InlineData(ESUBCANNON.SPLASH, 22f, 10f)]
    [InlineData(ESUBCANNON.SHIELD, 22f, 40f)]
    [InlineData(ESUBCANNON.GUIDE, 22f, 10f)]
    [InlineData(ESUBCANNON.RUSH, 6.4f, 15f)]
    [InlineData(ESUBCANNON.BARRIER, 33f, 70f)]
    [InlineData(ESUBCANNON.SATELLITE, 33f, 9f)]
    [InlineData(ESUBCANNON.STRAIGHT, 33f, 40f)]
    [InlineData(ESUBCANNON.THUNDER, 33f, 30f)]
    public void FuelAndDamageAtLevelThree(ESUBCANNON plane, float fuel, float damage)
    {
        // From the new-save level 1, two rounds of upgrades put fuel and power at level 3; values
        // are compared to three decimals.
        for (int i = 0; i < 2; i++)
        {
            Info.UpgradeSubCannonFuel(plane);
            Info.UpgradeSubCannonPower(plane);
        }
        Assert.Equal(fuel, Info.GetSubCannonFuel(plane), 3);
        Assert.Equal(damage, Info.GetSubCannonDamage(plane), 3);
    }

    [Theory]
    [InlineData(true, true, 1200)]
    [InlineData(true, false, 1100)]
    [InlineData(false, true, 1100)]
    public void CoinsDoubleOnlyWithTheFlagAndThePurchase(bool bought, bool flag, long coins)
    {
        // Starting from 1,000 coins, an add of 100 becomes 200 only when the purchase and the flag
        // are both set.
        Info.myData.isCoinX2 = bought;
        Info.AddCoin(100, flag);
        Assert.Equal(coins, Info.myData.myCoin);
    }

    // The gold unlock is offered only with a best of 1000 and a million coins, and takes the million.
    [Theory]
    [InlineData(999, 1000000, false)]
    [InlineData(1000, 999999, false)]
    [InlineData(1000, 1000000, true)]
    public void GoldSlotUnlockNeedsBestAndCoins(int best, long coins, bool canBuy)
    {
        // The first two cases each fall one short of a threshold: a best of 999, or 999,999 coins.
        Saved(() => { Info.myData.bestScore = best; Info.myData.myCoin = coins; });
        Run("wait 1.5");
        UIManager.Instance.SlotPopupOn();
        Assert.Equal(canBuy, Run("wait 0.5", "show").Contains("SlotUnlockGoldButton"));
        if (!canBuy) return;
        // Buying takes all 1,000,000 coins, and the upgrade screen then shows a fourth equip slot.
        string screen = Run("click SlotUnlockGoldButton", "click TitlePlayButton", "wait 3", "show");
        Assert.Equal(0, Info.myData.myCoin);
        Assert.Contains("button EquipSlot3 ", screen);
        Assert.DoesNotContain("SlotUnlockTitle", screen);
    }

    [Fact]
    public void AnUnknownProductGrantsNothing()
    {
        string known = IapManager.Instance.inapp_coinx2;
        // Renaming the configured id leaves the original product id unknown to the manager, so
        // approving it must change no coins, flags, slot count or owned plane.
        IapManager.Instance.inapp_coinx2 = "com.example.game.renamed";
        string before = Info.myData.myCoin + " " + Info.myData.isCoinX2 + Info.myData.isRemoveAds + Info.myData.subCanEquipCount;

        UnityPurchasing.ApprovePurchase(known);

        Assert.Equal(before, Info.myData.myCoin + " " + Info.myData.isCoinX2 + Info.myData.isRemoveAds + Info.myData.subCanEquipCount);
        foreach (var p in Info.cannonSortList) Assert.False(Info.GetSubCannonHave(p));
    }

    [Fact]
    public void ANewSaveStartsWithTheseValues()
    {
        var d = Info.myData;
        // A fresh save holds 1,000 coins and three equip slots, with NORMAL selected, every equip
        // slot NONE_END and every plane unowned at level 1.
        Assert.Equal((1000L, 0, 3, ESUBCANNON.NORMAL, 0), (d.myCoin, d.bestScore, d.subCanEquipCount, d.equippedSubCannon, Info.gamestartCountForRate));
        Assert.True(d.isSoundOn && d.isMusicOn && !d.isCoinX2 && !d.isRemoveAds && Info.tutorialShow && Info.howToPlayShow);
        Assert.All(d.subEquip, e => Assert.Equal(ESUBCANNON.NONE_END, e));
        foreach (var p in Info.cannonSortList)
        {
            var c = Info.GetSubCannonData(p);
            Assert.Equal((false, 1, 1, 1), (c.cannon_have, c.level_fuel, c.level_power, c.level_fireNum));
        }
    }
}
