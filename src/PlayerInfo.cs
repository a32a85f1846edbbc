/*
 * Holds the player's persistent progress in one MySaveData object and serves it through a
 * singleton that is created lazily and survives scene loads. On Awake the component loads that
 * object from an ObscuredPrefs string, or builds and saves a default one on first launch. It then
 * reads a few flags kept under their own keys, fills the cannon order list and rewrites every sub
 * cannon's price fields. Each public method that changes myData, except BuySubCannonHave, ends by
 * calling SaveData, which re-serializes the whole object. Getters turn stored upgrade levels into
 * fuel and damage figures with per-type linear formulas, and ShowCoin gives a coin total that
 * animates toward the stored amount.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;

using System.Collections.Generic;

using CodeStage.AntiCheat.ObscuredTypes;

//SECURITY PlayerPrefs 방식 -> CodeStage.AntiCheat

public class PlayerInfo : MonoBehaviour
{
    #region SINGLETON

    /// <summary>
    /// Backing field for Instance; it is set either by the first Awake to run or by the getter when
    /// it builds a fresh object.
    /// </summary>
    static PlayerInfo sInstance = null;

    /// <summary>
    /// Lazy accessor: with no instance yet, it builds a GameObject and adds this component. Awake
    /// runs during AddComponent, claims sInstance, marks the object DontDestroyOnLoad and loads the
    /// saved data before the getter returns. An instance made this way keeps its serialized Sprite
    /// fields null, since nothing in code assigns them.
    /// </summary>
    public static PlayerInfo Instance
    {
        get
        {
            // UnityEngine.Object overloads ==, so an instance whose object was destroyed also
            // compares equal to null and causes a new one to be built.
            if (sInstance == null)
            {
                GameObject singleton = new GameObject("_PlayerInfo");
                // Awake has already stored this same component in sInstance during AddComponent,
                // so this assignment writes the same reference again.
                sInstance     = singleton.AddComponent<PlayerInfo>();
            }
            return sInstance;
        }
        // The setter body is empty, so assigning through Instance changes nothing.
        private set { }
    }

    #endregion SINGLETON

    /// <summary>
    /// Icons returned by GetSubCannonIconSprite, one per sub cannon type; they are assigned in the
    /// Inspector and stay null on any instance created by the Instance getter.
    /// </summary>
    [Header("Sprites")]
    [SerializeField] private Sprite subNormalSprite  = null;
    [SerializeField] private Sprite subSplashSprite  = null;
    [SerializeField] private Sprite subGuideSprite   = null;
    [SerializeField] private Sprite subRotateSprite  = null;
    [SerializeField] private Sprite subStraightSprite  = null;
    [SerializeField] private Sprite subRushSprite    = null;
    [SerializeField] private Sprite subVSprite       = null;
    [SerializeField] private Sprite subShieldSprite  = null;
    [SerializeField] private Sprite subBarrierSprite = null;
    [SerializeField] private Sprite subDrillSprite      = null;
    [SerializeField] private Sprite subSatelliteSprite  = null;
    [SerializeField] private Sprite subLaserSprite      = null;
    [SerializeField] private Sprite subThunderSprite    = null;


    /// <summary>
    /// Coin figure for display: it trails myData.myCoin while AddCoinCorotine runs and equals it
    /// once the animation finishes. Awake seeds it with the stored total.
    /// </summary>
    public int ShowCoin { get; private set; }

    /// <summary>
    /// ObscuredPrefs key under which the serialized MySaveData is kept as a Base64 string.
    /// </summary>
    private const string MYDATA = "MyData";
    /// <summary>
    /// All persistent progress lives in this one object: sound and music settings, best score,
    /// coins, equip slots and each cannon's levels and prices. After Awake it is never null,
    /// because LoadData either deserializes it or creates a default.
    /// </summary>
    public  MySaveData myData;

    /// <summary>
    /// Kept outside myData under its own ObscuredPrefs key; once true, it stops
    /// GameStartCountForRate from counting.
    /// </summary>
    public bool                watchRatePopup;
    /// <summary>
    /// Number of counted game starts while the rate popup has not been shown, stored under the
    /// GAMESTARTCOUNT key.
    /// </summary>
    public int                 gamestartCountForRate;
    private const string       WATCHRATEPOPUP = "WATCHRATEPOPUP";
    /// <summary>
    /// Awake appends the twelve sub cannon types here in a fixed order; NONE_END is not among them.
    /// </summary>
    public List<ESUBCANNON>    cannonSortList = new List<ESUBCANNON>();
    /// <summary>
    /// Both flags default to true on a fresh install and are read from ObscuredPrefs in Awake;
    /// ShowTutorial and ShowHowToPlay set them to false and store that.
    /// </summary>
    public bool                tutorialShow = true;
    public bool                howToPlayShow = true;

    private void Awake()
    {
        // Caps rendering at 60 frames per second for the whole application; this runs on every
        // Awake, including one on a duplicate that is about to be destroyed.
        Application.targetFrameRate = 60;

        // The first instance to wake claims the singleton and survives scene loads, and any later
        // copy destroys its own GameObject. Destroy takes effect at the end of the frame, so the
        // copy still runs the rest of this method.
        if(sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        // LoadData has to come before SetPriceETC and the ShowCoin line, because both dereference
        // myData; it always leaves myData non-null.
        LoadData();

        // Each read falls back to the default given here when its key was never written: popup not
        // seen, zero starts, tutorial and how-to-play still pending.
        watchRatePopup        = ObscuredPrefs.GetBool(WATCHRATEPOPUP, false);
        gamestartCountForRate = ObscuredPrefs.GetInt("GAMESTARTCOUNT", 0);
        tutorialShow          = ObscuredPrefs.GetBool("TUTORIAL", true);
        howToPlayShow         = ObscuredPrefs.GetBool("HOWTOPLAY", true);

        // The list starts empty for every instance, so after these twelve calls each instance
        // holds exactly these entries in this order.
        cannonSortList.Add(ESUBCANNON.NORMAL);
        cannonSortList.Add(ESUBCANNON.ROTATE);
        cannonSortList.Add(ESUBCANNON.V);
        cannonSortList.Add(ESUBCANNON.LASER);
        cannonSortList.Add(ESUBCANNON.SPLASH);
        cannonSortList.Add(ESUBCANNON.SHIELD);

        cannonSortList.Add(ESUBCANNON.GUIDE);
        cannonSortList.Add(ESUBCANNON.RUSH);
        cannonSortList.Add(ESUBCANNON.BARRIER);
        cannonSortList.Add(ESUBCANNON.SATELLITE);
        cannonSortList.Add(ESUBCANNON.STRAIGHT);
        cannonSortList.Add(ESUBCANNON.THUNDER);

        // Prices are rewritten after loading on every launch, so the values set in SetPriceETC
        // replace whatever the saved data carried; they reach storage with the next SaveData.
        SetPriceETC();

        // Starting the display at the stored total means no count-up animation plays at launch.
        ShowCoin = (int)myData.myCoin;
    }

    /// <summary>
    /// Records that the rate popup was shown, both in memory and in ObscuredPrefs; from then on
    /// GameStartCountForRate leaves the counter alone.
    /// </summary>
    public void ShowRatePopup()
    {
        watchRatePopup = true;
        ObscuredPrefs.SetBool(WATCHRATEPOPUP, watchRatePopup);
    }
    /// <summary>
    /// Adds one to the stored start counter, but only while the rate popup has not been shown.
    /// Example: with the counter at 3 and watchRatePopup false it becomes 4 and is written at once;
    /// with watchRatePopup true it stays 3.
    /// </summary>
    public void GameStartCountForRate()
    {
        if(watchRatePopup == true)
        {
            return;
        }

        // The counter is stored under its own key, separate from myData.
        gamestartCountForRate++;
        ObscuredPrefs.SetInt("GAMESTARTCOUNT", gamestartCountForRate);
    }

    /// <summary>
    /// Clears the tutorial flag and stores it, so the next Awake reads false and the default of
    /// true no longer applies.
    /// </summary>
    public void ShowTutorial()
    {
        tutorialShow = false;
        ObscuredPrefs.SetBool("TUTORIAL", tutorialShow);
    }
    /// <summary>
    /// Same pattern as ShowTutorial, applied to the how-to-play flag under the HOWTOPLAY key.
    /// </summary>
    public void ShowHowToPlay()
    {
        howToPlayShow = false;
        ObscuredPrefs.SetBool("HOWTOPLAY", howToPlayShow);
    }

    /// <summary>
    /// Serializes the whole myData graph with BinaryFormatter into memory, encodes the bytes as
    /// Base64, stores the text under MYDATA and calls ObscuredPrefs.Save. Because each mutator ends
    /// here, every change rewrites the entire object rather than one field.
    /// </summary>
    public void SaveData()
    {
        BinaryFormatter formatter = new BinaryFormatter();
        MemoryStream    stream    = new MemoryStream();
        
        formatter.Serialize(stream, myData);
        // Base64 turns the binary bytes into text, because the value is stored as a string;
        // LoadData reverses it with FromBase64String before deserializing.
        ObscuredPrefs.SetString(MYDATA, Convert.ToBase64String(stream.GetBuffer()));
        ObscuredPrefs.Save();
    }
    /// <summary>
    /// Restores myData from the MYDATA string. On first launch, when no text is stored, it builds a
    /// default save and writes it at once, so later launches take the deserialize path.
    /// </summary>
    private void LoadData()
    {
        string rawData = ObscuredPrefs.GetString(MYDATA);

        // An empty or missing value counts as a first launch. Any other text must be Base64 of a
        // serialized MySaveData; otherwise FromBase64String or Deserialize throws and Awake stops
        // here.
        if(!string.IsNullOrEmpty(rawData))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream    stream    = new MemoryStream(Convert.FromBase64String(rawData));
            // The cast assumes the root of the stored graph is a MySaveData; any other root type
            // throws InvalidCastException.
            myData = (MySaveData)formatter.Deserialize(stream);
        }
        else
        {
            // A new save is built with the MySaveData(0) constructor, then given explicit
            // defaults: all five equip slots and a starting balance of 1000 coins.
            myData = new MySaveData(0);

            // Every one of the five equip slots gets NONE_END; subEquip needs at least five
            // entries or these writes throw.
            myData.subEquip[0]   = ESUBCANNON.NONE_END;
            myData.subEquip[1]   = ESUBCANNON.NONE_END;
            myData.subEquip[2]   = ESUBCANNON.NONE_END;
            myData.subEquip[3]   = ESUBCANNON.NONE_END;
            myData.subEquip[4]   = ESUBCANNON.NONE_END;
            myData.myCoin        = 1000;

            // This write happens before Awake calls SetPriceETC, so the first stored copy holds
            // whatever price fields the constructor left; the next SaveData stores the prices from
            // SetPriceETC.
            SaveData();
        }
    }

    /// <summary>
    /// Each of these four toggles sets one setting in myData and saves at once, so the choice
    /// survives a restart.
    /// </summary>
    public void SoundOn()
    {
        myData.isSoundOn = true;
        SaveData();
    }
    public void SoundOff()
    {
        myData.isSoundOn = false;
        SaveData();
    }
    public void MusicOn()
    {
        myData.isMusicOn = true;
        SaveData();
    }
    public void MusicOff()
    {
        myData.isMusicOn = false;
        SaveData();
    }

    /// <summary>
    /// Keeps the higher of the stored best score and GameManager's current score, then saves
    /// whether or not anything changed. Example: with a best of 120, a score of 95 leaves 120 and a
    /// score of 130 replaces it. A tie keeps the old value because the test is strictly greater.
    /// </summary>
    public void ScoreSave()
    {
        if(GameManager.Instance.score > myData.bestScore)
        {
            myData.bestScore = GameManager.Instance.score;
        }

        SaveData();
    }
    /// <summary>
    /// Adds coins to the stored total, optionally doubled, saves, and restarts the count-up
    /// animation. ShowCoin is first snapped to the old total, so the animation starts from the
    /// value before the addition even if an earlier animation was halfway. Example: myCoin 1000,
    /// isCoinX2 true and AddCoin(150, true) add 300 and store 1300, and ShowCoin runs from 1000 to
    /// 1300 over 0.4 seconds.
    /// </summary>
    public void AddCoin(int coin, bool isActiveX2 = false)
    {
        ShowCoin = (int)myData.myCoin;

        // Doubling needs both the caller's request and the stored isCoinX2 flag; if either is
        // false, the amount is added as given. A negative coin value is not rejected and lowers
        // the total.
        if(isActiveX2 && myData.isCoinX2)
        {
            coin *= 2;
        }

        myData.myCoin += coin;
        SaveData();

        // Stopping by name before starting cancels any animation already running, so only one
        // coroutine writes ShowCoin at a time; the string must match the one passed to
        // StartCoroutine.
        StopCoroutine("AddCoinCorotine");
        StartCoroutine("AddCoinCorotine");
    }

    /// <summary>
    /// Each frame, moves ShowCoin from its value at the start toward the current myData.myCoin,
    /// spread over 0.4 seconds of frame time. Mathf.Lerp clamps the ratio, so the last pass sets
    /// ShowCoin to the full stored total before the loop exits. Example: after 0.1 seconds the
    /// ratio is 0.25, so an animation from 1000 to 1300 shows 1075.
    /// </summary>
    private IEnumerator AddCoinCorotine()
    {
        // startCoin is captured once, so the start point stays fixed while the end point is read
        // again every frame.
        int   startCoin = ShowCoin;
        float totalTime = 0;
        float duration  = 0.4f;
        while(true)
        {
            totalTime += Time.deltaTime;
            float ratio = totalTime / duration;

            // myCoin is read each frame, so if the total changes during the animation, ShowCoin
            // heads for the new value.
            ShowCoin = (int)Mathf.Lerp(startCoin, myData.myCoin, ratio);

            // The break comes after the assignment, so the final frame always writes the exact end
            // value.
            if(ratio >= 1)
            {
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Maps each type to its display label, and several labels differ from the enum name: STRAIGHT
    /// shows GHOST, RUSH shows DASH, SHIELD shows BOMB and THUNDER shows LIGHTNING. Any type
    /// without a case, such as NONE_END, yields an empty string.
    /// </summary>
    public string GetSubCannonName(ESUBCANNON subType)
    {
        string returnText = string.Empty;

        switch(subType)
        {
            case ESUBCANNON.NORMAL:   returnText = "NORMAL"; break;
            case ESUBCANNON.SPLASH:   returnText = "SPLASH"; break;
            case ESUBCANNON.GUIDE:    returnText = "GUIDE";  break;
            case ESUBCANNON.STRAIGHT: returnText = "GHOST" ; break;
            case ESUBCANNON.ROTATE:   returnText = "ROTATE"; break;
            case ESUBCANNON.RUSH:     returnText = "DASH";   break;
            case ESUBCANNON.V:        returnText = "V";      break;
            case ESUBCANNON.SHIELD:   returnText = "BOMB";   break;
            case ESUBCANNON.BARRIER:  returnText = "BARRIER";break;
            case ESUBCANNON.LASER:    returnText = "LASER";  break;
            case ESUBCANNON.SATELLITE:returnText = "SATELLITE";  break;
            case ESUBCANNON.THUNDER:  returnText = "LIGHTNING";  break;
        }

        return returnText;
    }

    /// <summary>
    /// Raises one sub cannon's fuel level by one and saves; the power, life-time and fire-rate
    /// upgrades below repeat this shape. The level is capped at level_max_fuel, except that a
    /// maximum of 0 means no cap. Example: with max 5, level 5 goes to 6 and is clamped back to 5;
    /// with max 0, level 5 simply becomes 6. A type outside the twelve changes nothing but still
    /// triggers a save.
    /// </summary>
    public void UpgradeSubCannonFuel(ESUBCANNON subType)
    {
        switch(subType)
        {
            // The NORMAL type is stored in subDefaultCannon, which is separate from the main
            // cannon's cannonDefault used by the main upgrades further down.
            case ESUBCANNON.NORMAL:
                myData.subDefaultCannon.level_fuel++;
                if(myData.subDefaultCannon.level_max_fuel <= myData.subDefaultCannon.level_fuel && myData.subDefaultCannon.level_max_fuel != 0)
                {
                    myData.subDefaultCannon.level_fuel = myData.subDefaultCannon.level_max_fuel;
                }
                break;
            case ESUBCANNON.SPLASH:
                myData.subSplashCannon.level_fuel++;
                if(myData.subSplashCannon.level_max_fuel <= myData.subSplashCannon.level_fuel && myData.subSplashCannon.level_max_fuel != 0)
                {
                    myData.subSplashCannon.level_fuel = myData.subSplashCannon.level_max_fuel;
                }
                break;
            case ESUBCANNON.GUIDE:
                myData.subGuideCannon.level_fuel++;
                if(myData.subGuideCannon.level_max_fuel <= myData.subGuideCannon.level_fuel && myData.subGuideCannon.level_max_fuel != 0)
                {
                    myData.subGuideCannon.level_fuel = myData.subGuideCannon.level_max_fuel;
                }
                break;
            case ESUBCANNON.STRAIGHT:
                myData.subStraightCannon.level_fuel++;
                if(myData.subStraightCannon.level_max_fuel <= myData.subStraightCannon.level_fuel && myData.subStraightCannon.level_max_fuel != 0)
                {
                    myData.subStraightCannon.level_fuel = myData.subStraightCannon.level_max_fuel;
                }
                break;
            case ESUBCANNON.ROTATE:
                myData.subRotateCannon.level_fuel++;
                if(myData.subRotateCannon.level_max_fuel <= myData.subRotateCannon.level_fuel && myData.subRotateCannon.level_max_fuel != 0)
                {
                    myData.subRotateCannon.level_fuel = myData.subRotateCannon.level_max_fuel;
                }
                break;
            case ESUBCANNON.RUSH:
                myData.subRushCannon.level_fuel++;
                if(myData.subRushCannon.level_max_fuel <= myData.subRushCannon.level_fuel && myData.subRushCannon.level_max_fuel != 0)
                {
                    myData.subRushCannon.level_fuel = myData.subRushCannon.level_max_fuel;
                }
                break;
            case ESUBCANNON.V:
                myData.subVCannon.level_fuel++;
                if(myData.subVCannon.level_max_fuel <= myData.subVCannon.level_fuel && myData.subVCannon.level_max_fuel != 0)
                {
                    myData.subVCannon.level_fuel = myData.subVCannon.level_max_fuel;
                }
                break;
            case ESUBCANNON.SHIELD:
                myData.subShieldCannon.level_fuel++;
                if(myData.subShieldCannon.level_max_fuel <= myData.subShieldCannon.level_fuel && myData.subShieldCannon.level_max_fuel != 0)
                {
                    myData.subShieldCannon.level_fuel = myData.subShieldCannon.level_max_fuel;
                }
                break;
            case ESUBCANNON.BARRIER:
                myData.subBarrierCannon.level_fuel++;
                if(myData.subBarrierCannon.level_max_fuel <= myData.subBarrierCannon.level_fuel && myData.subBarrierCannon.level_max_fuel != 0)
                {
                    myData.subBarrierCannon.level_fuel = myData.subBarrierCannon.level_max_fuel;
                }
                break;
            case ESUBCANNON.LASER:
                myData.subLaserCannon.level_fuel++;
                if(myData.subLaserCannon.level_max_fuel <= myData.subLaserCannon.level_fuel && myData.subLaserCannon.level_max_fuel != 0)
                {
                    myData.subLaserCannon.level_fuel = myData.subLaserCannon.level_max_fuel;
                }
                break;
            case ESUBCANNON.SATELLITE:
                myData.subSatelliteCannon.level_fuel++;
                if(myData.subSatelliteCannon.level_max_fuel <= myData.subSatelliteCannon.level_fuel && myData.subSatelliteCannon.level_max_fuel != 0)
                {
                    myData.subSatelliteCannon.level_fuel = myData.subSatelliteCannon.level_max_fuel;
                }
                break;
            case ESUBCANNON.THUNDER:
                myData.subThunderCannon.level_fuel++;
                if(myData.subThunderCannon.level_max_fuel <= myData.subThunderCannon.level_fuel && myData.subThunderCannon.level_max_fuel != 0)
                {
                    myData.subThunderCannon.level_fuel = myData.subThunderCannon.level_max_fuel;
                }
                break;
        }

        SaveData();
    }
    /// <summary>
    /// Power version of UpgradeSubCannonFuel, with the same increment, cap-unless-zero and save
    /// steps applied to level_power; GetSubCannonDamage turns this level into a damage figure.
    /// </summary>
    public void UpgradeSubCannonPower(ESUBCANNON subType)
    {
        switch(subType)
        {
            case ESUBCANNON.NORMAL:
                myData.subDefaultCannon.level_power++;
                if(myData.subDefaultCannon.level_max_power <= myData.subDefaultCannon.level_power && myData.subDefaultCannon.level_max_power != 0)
                {
                    myData.subDefaultCannon.level_power = myData.subDefaultCannon.level_max_power;
                }
                break;
            case ESUBCANNON.SPLASH:
                myData.subSplashCannon.level_power++;
                if(myData.subSplashCannon.level_max_power <= myData.subSplashCannon.level_power && myData.subSplashCannon.level_max_power != 0)
                {
                    myData.subSplashCannon.level_power = myData.subSplashCannon.level_max_power;
                }
                break;
            case ESUBCANNON.GUIDE:
                myData.subGuideCannon.level_power++;
                if(myData.subGuideCannon.level_max_power <= myData.subGuideCannon.level_power && myData.subGuideCannon.level_max_power != 0)
                {
                    myData.subGuideCannon.level_power = myData.subGuideCannon.level_max_power;
                }
                break;
            case ESUBCANNON.STRAIGHT:
                myData.subStraightCannon.level_power++;
                if(myData.subStraightCannon.level_max_power <= myData.subStraightCannon.level_power && myData.subStraightCannon.level_max_power != 0)
                {
                    myData.subStraightCannon.level_power = myData.subStraightCannon.level_max_power;
                }
                break;
            case ESUBCANNON.ROTATE:
                myData.subRotateCannon.level_power++;
                if(myData.subRotateCannon.level_max_power <= myData.subRotateCannon.level_power && myData.subRotateCannon.level_max_power != 0)
                {
                    myData.subRotateCannon.level_power = myData.subRotateCannon.level_max_power;
                }
                break;
            case ESUBCANNON.RUSH:
                myData.subRushCannon.level_power++;
                if(myData.subRushCannon.level_max_power <= myData.subRushCannon.level_power && myData.subRushCannon.level_max_power != 0)
                {
                    myData.subRushCannon.level_power = myData.subRushCannon.level_max_power;
                }
                break;
            case ESUBCANNON.V:
                myData.subVCannon.level_power++;
                if(myData.subVCannon.level_max_power <= myData.subVCannon.level_power && myData.subVCannon.level_max_power != 0)
                {
                    myData.subVCannon.level_power = myData.subVCannon.level_max_power;
                }
                break;
            case ESUBCANNON.SHIELD:
                myData.subShieldCannon.level_power++;
                if(myData.subShieldCannon.level_max_power <= myData.subShieldCannon.level_power && myData.subShieldCannon.level_max_power != 0)
                {
                    myData.subShieldCannon.level_power = myData.subShieldCannon.level_max_power;
                }
                break;
            case ESUBCANNON.BARRIER:
                myData.subBarrierCannon.level_power++;
                if(myData.subBarrierCannon.level_max_power <= myData.subBarrierCannon.level_power && myData.subBarrierCannon.level_max_power != 0)
                {
                    myData.subBarrierCannon.level_power = myData.subBarrierCannon.level_max_power;
                }
                break;
            case ESUBCANNON.SATELLITE:
                myData.subSatelliteCannon.level_power++;
                if(myData.subSatelliteCannon.level_max_power <= myData.subSatelliteCannon.level_power && myData.subSatelliteCannon.level_max_power != 0)
                {
                    myData.subSatelliteCannon.level_power = myData.subSatelliteCannon.level_max_power;
                }
                break;
            case ESUBCANNON.LASER:
                myData.subLaserCannon.level_power++;
                if(myData.subLaserCannon.level_max_power <= myData.subLaserCannon.level_power && myData.subLaserCannon.level_max_power != 0)
                {
                    myData.subLaserCannon.level_power = myData.subLaserCannon.level_max_power;
                }
                break;
            case ESUBCANNON.THUNDER:
                myData.subThunderCannon.level_power++;
                if(myData.subThunderCannon.level_max_power <= myData.subThunderCannon.level_power && myData.subThunderCannon.level_max_power != 0)
                {
                    myData.subThunderCannon.level_power = myData.subThunderCannon.level_max_power;
                }
                break;
        }
        SaveData();
    }
    /// <summary>
    /// Same increment, cap-unless-zero and save steps, applied to level_liveTime against
    /// level_max_liveTime.
    /// </summary>
    public void UpgradeSubCannonLifeTime(ESUBCANNON subType)
    {
        switch(subType)
        {
            case ESUBCANNON.NORMAL:
                myData.subDefaultCannon.level_liveTime++;
                if(myData.subDefaultCannon.level_max_liveTime <= myData.subDefaultCannon.level_liveTime && myData.subDefaultCannon.level_max_liveTime != 0)
                {
                    myData.subDefaultCannon.level_liveTime = myData.subDefaultCannon.level_max_liveTime;
                }
                break;
            case ESUBCANNON.SPLASH:
                myData.subSplashCannon.level_liveTime++;
                if(myData.subSplashCannon.level_max_liveTime <= myData.subSplashCannon.level_liveTime && myData.subSplashCannon.level_max_liveTime != 0)
                {
                    myData.subSplashCannon.level_liveTime = myData.subSplashCannon.level_max_liveTime;
                }
                break;
            case ESUBCANNON.GUIDE:
                myData.subGuideCannon.level_liveTime++;
                if(myData.subGuideCannon.level_max_liveTime <= myData.subGuideCannon.level_liveTime && myData.subGuideCannon.level_max_liveTime != 0)
                {
                    myData.subGuideCannon.level_liveTime = myData.subGuideCannon.level_max_liveTime;
                }
                break;
            case ESUBCANNON.STRAIGHT:
                myData.subStraightCannon.level_liveTime++;
                if(myData.subStraightCannon.level_max_liveTime <= myData.subStraightCannon.level_liveTime && myData.subStraightCannon.level_max_liveTime != 0)
                {
                    myData.subStraightCannon.level_liveTime = myData.subStraightCannon.level_max_liveTime;
                }
                break;
            case ESUBCANNON.ROTATE:
                myData.subRotateCannon.level_liveTime++;
                if(myData.subRotateCannon.level_max_liveTime <= myData.subRotateCannon.level_liveTime && myData.subRotateCannon.level_max_liveTime != 0)
                {
                    myData.subRotateCannon.level_liveTime = myData.subRotateCannon.level_max_liveTime;
                }
                break;
            case ESUBCANNON.RUSH:
                myData.subRushCannon.level_liveTime++;
                if(myData.subRushCannon.level_max_liveTime <= myData.subRushCannon.level_liveTime && myData.subRushCannon.level_max_liveTime != 0)
                {
                    myData.subRushCannon.level_liveTime = myData.subRushCannon.level_max_liveTime;
                }
                break;
            case ESUBCANNON.V:
                myData.subVCannon.level_liveTime++;
                if(myData.subVCannon.level_max_liveTime <= myData.subVCannon.level_liveTime && myData.subVCannon.level_max_liveTime != 0)
                {
                    myData.subVCannon.level_liveTime = myData.subVCannon.level_max_liveTime;
                }
                break;
            case ESUBCANNON.SHIELD:
                myData.subShieldCannon.level_liveTime++;
                if(myData.subShieldCannon.level_max_liveTime <= myData.subShieldCannon.level_liveTime && myData.subShieldCannon.level_max_liveTime != 0)
                {
                    myData.subShieldCannon.level_liveTime = myData.subShieldCannon.level_max_liveTime;
                }
                break;
            case ESUBCANNON.BARRIER:
                myData.subBarrierCannon.level_liveTime++;
                if(myData.subBarrierCannon.level_max_liveTime <= myData.subBarrierCannon.level_liveTime && myData.subBarrierCannon.level_max_liveTime != 0)
                {
                    myData.subBarrierCannon.level_liveTime = myData.subBarrierCannon.level_max_liveTime;
                }
                break;
            case ESUBCANNON.LASER:
                myData.subLaserCannon.level_liveTime++;
                if(myData.subLaserCannon.level_max_liveTime <= myData.subLaserCannon.level_liveTime && myData.subLaserCannon.level_max_liveTime != 0)
                {
                    myData.subLaserCannon.level_liveTime = myData.subLaserCannon.level_max_liveTime;
                }
                break;
            case ESUBCANNON.SATELLITE:
                myData.subSatelliteCannon.level_liveTime++;
                if(myData.subSatelliteCannon.level_max_liveTime <= myData.subSatelliteCannon.level_liveTime && myData.subSatelliteCannon.level_max_liveTime != 0)
                {
                    myData.subSatelliteCannon.level_liveTime = myData.subSatelliteCannon.level_max_liveTime;
                }
                break;
            case ESUBCANNON.THUNDER:
                myData.subThunderCannon.level_liveTime++;
                if(myData.subThunderCannon.level_max_liveTime <= myData.subThunderCannon.level_liveTime && myData.subThunderCannon.level_max_liveTime != 0)
                {
                    myData.subThunderCannon.level_liveTime = myData.subThunderCannon.level_max_liveTime;
                }
                break;
        }
        SaveData();
    }
    /// <summary>
    /// Same pattern once more, applied to level_fireNum and its cap level_max_fireNum.
    /// </summary>
    public void UpgradeSubCannonFireRate(ESUBCANNON subType)
    {
        switch(subType)
        {
            case ESUBCANNON.NORMAL:
                myData.subDefaultCannon.level_fireNum++;
                if(myData.subDefaultCannon.level_max_fireNum <= myData.subDefaultCannon.level_fireNum && myData.subDefaultCannon.level_max_fireNum != 0)
                {
                    myData.subDefaultCannon.level_fireNum = myData.subDefaultCannon.level_max_fireNum;
                }
                break;
            case ESUBCANNON.SPLASH:
                myData.subSplashCannon.level_fireNum++;
                if(myData.subSplashCannon.level_max_fireNum <= myData.subSplashCannon.level_fireNum && myData.subSplashCannon.level_max_fireNum != 0)
                {
                    myData.subSplashCannon.level_fireNum = myData.subSplashCannon.level_max_fireNum;
                }
                break;
            case ESUBCANNON.GUIDE:
                myData.subGuideCannon.level_fireNum++;
                if(myData.subGuideCannon.level_max_fireNum <= myData.subGuideCannon.level_fireNum && myData.subGuideCannon.level_max_fireNum != 0)
                {
                    myData.subGuideCannon.level_fireNum = myData.subGuideCannon.level_max_fireNum;
                }
                break;
            case ESUBCANNON.STRAIGHT:
                myData.subStraightCannon.level_fireNum++;
                if(myData.subStraightCannon.level_max_fireNum <= myData.subStraightCannon.level_fireNum && myData.subStraightCannon.level_max_fireNum != 0)
                {
                    myData.subStraightCannon.level_fireNum = myData.subStraightCannon.level_max_fireNum;
                }
                break;
            case ESUBCANNON.ROTATE:
                myData.subRotateCannon.level_fireNum++;
                if(myData.subRotateCannon.level_max_fireNum <= myData.subRotateCannon.level_fireNum && myData.subRotateCannon.level_max_fireNum != 0)
                {
                    myData.subRotateCannon.level_fireNum = myData.subRotateCannon.level_max_fireNum;
                }
                break;
            case ESUBCANNON.RUSH:
                myData.subRushCannon.level_fireNum++;
                if(myData.subRushCannon.level_max_fireNum <= myData.subRushCannon.level_fireNum && myData.subRushCannon.level_max_fireNum != 0)
                {
                    myData.subRushCannon.level_fireNum = myData.subRushCannon.level_max_fireNum;
                }
                break;
            case ESUBCANNON.V:
                myData.subVCannon.level_fireNum++;
                if(myData.subVCannon.level_max_fireNum <= myData.subVCannon.level_fireNum && myData.subVCannon.level_max_fireNum != 0)
                {
                    myData.subVCannon.level_fireNum = myData.subVCannon.level_max_fireNum;
                }
                break;
            case ESUBCANNON.SHIELD:
                myData.subShieldCannon.level_fireNum++;
                if(myData.subShieldCannon.level_max_fireNum <= myData.subShieldCannon.level_fireNum && myData.subShieldCannon.level_max_fireNum != 0)
                {
                    myData.subShieldCannon.level_fireNum = myData.subShieldCannon.level_max_fireNum;
                }
                break;
            case ESUBCANNON.BARRIER:
                myData.subBarrierCannon.level_fireNum++;
                if(myData.subBarrierCannon.level_max_fireNum <= myData.subBarrierCannon.level_fireNum && myData.subBarrierCannon.level_max_fireNum != 0)
                {
                    myData.subBarrierCannon.level_fireNum = myData.subBarrierCannon.level_max_fireNum;
                }
                break;
            case ESUBCANNON.SATELLITE:
                myData.subSatelliteCannon.level_fireNum++;
                if(myData.subSatelliteCannon.level_max_fireNum <= myData.subSatelliteCannon.level_fireNum && myData.subSatelliteCannon.level_max_fireNum != 0)
                {
                    myData.subSatelliteCannon.level_fireNum = myData.subSatelliteCannon.level_max_fireNum;
                }
                break;
            case ESUBCANNON.LASER:
                myData.subLaserCannon.level_fireNum++;
                if(myData.subLaserCannon.level_max_fireNum <= myData.subLaserCannon.level_fireNum && myData.subLaserCannon.level_max_fireNum != 0)
                {
                    myData.subLaserCannon.level_fireNum = myData.subLaserCannon.level_max_fireNum;
                }
                break;
            case ESUBCANNON.THUNDER:
                myData.subThunderCannon.level_fireNum++;
                if(myData.subThunderCannon.level_max_fireNum <= myData.subThunderCannon.level_fireNum && myData.subThunderCannon.level_max_fireNum != 0)
                {
                    myData.subThunderCannon.level_fireNum = myData.subThunderCannon.level_max_fireNum;
                }
                break;
        }
        SaveData();
    }

    /// <summary>
    /// Turns a sub cannon's fuel level into a figure made of a base value at level 1 plus a fixed
    /// step for each further level. The pairs are 15 + 0.5 for NORMAL, ROTATE, V and LASER; 20 + 1
    /// for SPLASH, GUIDE and SHIELD; 6 + 0.2 for RUSH; and 30 + 1.5 for BARRIER, SATELLITE, THUNDER
    /// and STRAIGHT. Example: BARRIER at fuel level 5 gives 30 + 4 * 1.5 = 36. A type with no case
    /// returns 0.
    /// </summary>
    public float GetSubCannonFuel(ESUBCANNON subType)
    {
        float returnValue = 0;
        int levelValue = -1;

        switch(subType)
        {
            case ESUBCANNON.NORMAL:
                // Subtracting one makes level 1 return the base exactly; a stored level of 0 would
                // give one step below the base, 14.5 here.
                levelValue = myData.subDefaultCannon.level_fuel - 1;
                returnValue = 15 + (levelValue * 0.5f);
                break;
            case ESUBCANNON.ROTATE:
                levelValue = myData.subRotateCannon.level_fuel - 1;
                returnValue = 15 + (levelValue * 0.5f);
                break;
            case ESUBCANNON.V:
                levelValue = myData.subVCannon.level_fuel - 1;
                returnValue = 15 + (levelValue * 0.5f);
                break;
            case ESUBCANNON.LASER:
                levelValue = myData.subLaserCannon.level_fuel - 1;
                returnValue = 15 + (levelValue * 0.5f);
                break;

            case ESUBCANNON.SPLASH:
                levelValue = myData.subSplashCannon.level_fuel - 1;
                returnValue = 20 + (levelValue * 1f);
                break;
            case ESUBCANNON.GUIDE:
                levelValue = myData.subGuideCannon.level_fuel - 1;
                returnValue = 20 + (levelValue * 1f);
                break;
            case ESUBCANNON.RUSH:
                levelValue = myData.subRushCannon.level_fuel - 1;
                // RUSH has the smallest base and step: level 6 gives 6 + 5 * 0.2 = 7.
                returnValue = 6 + (levelValue * 0.2f);
                break;
            case ESUBCANNON.SHIELD:
                levelValue = myData.subShieldCannon.level_fuel - 1;
                returnValue = 20 + (levelValue * 1f);
                break;
            case ESUBCANNON.BARRIER:
                levelValue = myData.subBarrierCannon.level_fuel - 1;
                returnValue = 30 + (levelValue * 1.5f);
                break;
            case ESUBCANNON.SATELLITE:
                levelValue = myData.subSatelliteCannon.level_fuel - 1;
                returnValue = 30 + (levelValue * 1.5f);
                break;
            case ESUBCANNON.THUNDER:
                levelValue = myData.subThunderCannon.level_fuel - 1;
                returnValue = 30 + (levelValue * 1.5f);
                break;
            case ESUBCANNON.STRAIGHT:
                levelValue = myData.subStraightCannon.level_fuel - 1;
                returnValue = 30 + (levelValue * 1.5f);
                break;
        }

        return returnValue;
    }
    /// <summary>
    /// Damage follows the same base-plus-step shape, driven by level_power, with its own pair for
    /// each type. For instance, SHIELD at level 3 gives 20 + 2 * 10 = 40, and NORMAL at level 1
    /// gives 1. Types without a case return 0.
    /// </summary>
    public float GetSubCannonDamage(ESUBCANNON subType)
    {
        float returnValue = 0;
        int levelValue = -1;

        switch(subType)
        {
            case ESUBCANNON.NORMAL:
                // For NORMAL, a stored level of 0 would give 1 + (-1) * 1 = 0 damage.
                levelValue = myData.subDefaultCannon.level_power - 1;
                returnValue = 1 + (levelValue * 1f);
                break;

            case ESUBCANNON.ROTATE:
                levelValue = myData.subRotateCannon.level_power - 1;
                returnValue = 3 + (levelValue * 1.5f);
                break;
            case ESUBCANNON.LASER:
                levelValue = myData.subLaserCannon.level_power - 1;
                returnValue = 5 + (levelValue * 2.5f);
                break;
            case ESUBCANNON.V:
                levelValue = myData.subVCannon.level_power - 1;
                returnValue = 3 + (levelValue * 1.5f);
                break;

            case ESUBCANNON.SPLASH:
                levelValue = myData.subSplashCannon.level_power - 1;
                returnValue = 5 + (levelValue * 2.5f);
                break;
            case ESUBCANNON.SHIELD:
                levelValue = myData.subShieldCannon.level_power - 1;
                returnValue = 20 + (levelValue * 10f);
                break;
            case ESUBCANNON.GUIDE:
                levelValue = myData.subGuideCannon.level_power - 1;
                returnValue = 5 + (levelValue * 2.5f);
                break;
            case ESUBCANNON.RUSH:
                levelValue = myData.subRushCannon.level_power - 1;
                returnValue = 10 + (levelValue * 2.5f);
                break;
            case ESUBCANNON.BARRIER:
                levelValue = myData.subBarrierCannon.level_power - 1;
                // Example: BARRIER at level 4 gives 40 + 3 * 15 = 85, the steepest growth of any
                // type.
                returnValue = 40 + (levelValue * 15f);
                break;
            case ESUBCANNON.SATELLITE:
                levelValue = myData.subSatelliteCannon.level_power - 1;
                returnValue = 5 + (levelValue * 2f);
                break;
            case ESUBCANNON.STRAIGHT:
                levelValue = myData.subStraightCannon.level_power - 1;
                returnValue = 25 + (levelValue * 7.5f);
                break;
            case ESUBCANNON.THUNDER:
                levelValue = myData.subThunderCannon.level_power - 1;
                returnValue = 15 + (levelValue * 7.5f);
                break;
        }

        return returnValue;
    }
    
    /// <summary>
    /// Main cannon upgrades work on cannonDefault with the same increment, cap-unless-zero and save
    /// steps as the sub cannon upgrades. Example: level_power 2 with level_max_power 10 becomes 3
    /// and is saved.
    /// </summary>
    public void UpgradeMainCannonPower()
    {
        myData.cannonDefault.level_power++;
        if(myData.cannonDefault.level_max_power <= myData.cannonDefault.level_power && myData.cannonDefault.level_max_power != 0)
        {
            myData.cannonDefault.level_power = myData.cannonDefault.level_max_power;
        }
        SaveData();
    }
    /// <summary>
    /// Raises the main cannon's fuel level, capped by level_max_fuel whenever that maximum is
    /// non-zero.
    /// </summary>
    public void UpgradeMainFuel()
    {
        myData.cannonDefault.level_fuel++;
        if(myData.cannonDefault.level_max_fuel <= myData.cannonDefault.level_fuel && myData.cannonDefault.level_max_fuel != 0)
        {
            myData.cannonDefault.level_fuel = myData.cannonDefault.level_max_fuel;
        }
        SaveData();
    }
    /// <summary>
    /// Raises the main cannon's life-time level, capped by level_max_liveTime whenever that maximum
    /// is non-zero.
    /// </summary>
    public void UpgradeMainCannonLifeTime()
    {
        myData.cannonDefault.level_liveTime++;
        if(myData.cannonDefault.level_max_liveTime <= myData.cannonDefault.level_liveTime && myData.cannonDefault.level_max_liveTime != 0)
        {
            myData.cannonDefault.level_liveTime = myData.cannonDefault.level_max_liveTime;
        }
        SaveData();
    }
    /// <summary>
    /// Raises the main cannon's fire level field, capped by level_max_fireNum whenever that maximum
    /// is non-zero.
    /// </summary>
    public void UpgradeMainCannonFireRate()
    {
        myData.cannonDefault.level_fireNum++;
        if(myData.cannonDefault.level_max_fireNum <= myData.cannonDefault.level_fireNum && myData.cannonDefault.level_max_fireNum != 0)
        {
            myData.cannonDefault.level_fireNum = myData.cannonDefault.level_max_fireNum;
        }
        SaveData();
    }

    /// <summary>
    /// Marks a sub cannon as owned and returns true for the twelve known types, false for any
    /// other. No coins are deducted and SaveData is not called here, so ownership stays in memory
    /// only until some later method saves myData.
    /// </summary>
    public bool BuySubCannonHave(ESUBCANNON subType)
    {
        switch(subType)
        {
            case ESUBCANNON.NORMAL:
                myData.subDefaultCannon.cannon_have = true;
                return true;
            case ESUBCANNON.SPLASH:
                myData.subSplashCannon.cannon_have = true;
                return true;
            case ESUBCANNON.GUIDE:
                myData.subGuideCannon.cannon_have = true;
                return true;
            case ESUBCANNON.STRAIGHT:
                myData.subStraightCannon.cannon_have = true;
                return true;
            case ESUBCANNON.ROTATE:
                myData.subRotateCannon.cannon_have = true;
                return true;
            case ESUBCANNON.RUSH:
                myData.subRushCannon.cannon_have = true;
                return true;
            case ESUBCANNON.V:
                myData.subVCannon.cannon_have = true;
                return true;
            case ESUBCANNON.SHIELD:
                myData.subShieldCannon.cannon_have = true;
                return true;
            case ESUBCANNON.BARRIER:
                myData.subBarrierCannon.cannon_have = true;
                return true;
            case ESUBCANNON.SATELLITE:
                myData.subSatelliteCannon.cannon_have = true;
                return true;
            case ESUBCANNON.LASER:
                myData.subLaserCannon.cannon_have = true;
                return true;
            case ESUBCANNON.THUNDER:
                myData.subThunderCannon.cannon_have = true;
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Reads the owned flag for a type. Because the result starts as true, any type without a case,
    /// such as NONE_END, reports as owned.
    /// </summary>
    public bool GetSubCannonHave(ESUBCANNON subType)
    {
        bool returnValue = true;

        switch(subType)
        {
            case ESUBCANNON.NORMAL:
                returnValue = myData.subDefaultCannon.cannon_have;
                break; 
            case ESUBCANNON.SPLASH:
                returnValue = myData.subSplashCannon.cannon_have;
                break;
            case ESUBCANNON.GUIDE:
                returnValue = myData.subGuideCannon.cannon_have;
                break;
            case ESUBCANNON.STRAIGHT:
                returnValue = myData.subStraightCannon.cannon_have;
                break;
            case ESUBCANNON.ROTATE:
                returnValue = myData.subRotateCannon.cannon_have;
                break;
            case ESUBCANNON.RUSH:
                returnValue = myData.subRushCannon.cannon_have;
                break;
            case ESUBCANNON.V:
                returnValue = myData.subVCannon.cannon_have;
                break;
            case ESUBCANNON.SHIELD:
                returnValue = myData.subShieldCannon.cannon_have;
                break;
            case ESUBCANNON.BARRIER:
                returnValue = myData.subBarrierCannon.cannon_have;
                break;
            case ESUBCANNON.SATELLITE:
                returnValue = myData.subSatelliteCannon.cannon_have;
                break;
            case ESUBCANNON.LASER:
                returnValue = myData.subLaserCannon.cannon_have;
                break;
            case ESUBCANNON.THUNDER:
                returnValue = myData.subThunderCannon.cannon_have;
                break;
        }

        return returnValue;
    }

    /// <summary>
    /// Returns the Inspector-assigned icon for a type, or null for a type without a case or a field
    /// that was never assigned.
    /// </summary>
    public Sprite GetSubCannonIconSprite(ESUBCANNON subType)
    {
        Sprite returnValue = null;

        switch(subType)
        {
            case ESUBCANNON.NORMAL:     returnValue = subNormalSprite; break;
            case ESUBCANNON.SPLASH:     returnValue = subSplashSprite; break;
            case ESUBCANNON.GUIDE:      returnValue = subGuideSprite; break;
            case ESUBCANNON.STRAIGHT:   returnValue = subStraightSprite; break;
            case ESUBCANNON.ROTATE:     returnValue = subRotateSprite; break;
            case ESUBCANNON.RUSH:       returnValue = subRushSprite; break;
            case ESUBCANNON.V:          returnValue = subVSprite; break;
            case ESUBCANNON.SHIELD:     returnValue = subShieldSprite; break;
            case ESUBCANNON.BARRIER:    returnValue = subBarrierSprite; break;
            case ESUBCANNON.SATELLITE:  returnValue = subSatelliteSprite; break;
            case ESUBCANNON.LASER:      returnValue = subLaserSprite; break;
            case ESUBCANNON.THUNDER:    returnValue = subThunderSprite; break;
        }

        return returnValue;
    }

    /// <summary>
    /// Returns the stored CannonData for a type. A type without a case gets a new CannonData(0)
    /// that is not part of myData, so changes made to it are never saved.
    /// </summary>
    public CannonData GetSubCannonData(ESUBCANNON subType)
    {
        CannonData returnvalue;

        switch(subType)
        {
            case ESUBCANNON.NORMAL:     returnvalue = myData.subDefaultCannon; break;
            case ESUBCANNON.SPLASH:     returnvalue = myData.subSplashCannon; break;
            case ESUBCANNON.GUIDE:      returnvalue = myData.subGuideCannon; break;
            case ESUBCANNON.STRAIGHT:   returnvalue = myData.subStraightCannon; break;
            case ESUBCANNON.ROTATE:     returnvalue = myData.subRotateCannon; break;
            case ESUBCANNON.RUSH:       returnvalue = myData.subRushCannon; break;
            case ESUBCANNON.V:          returnvalue = myData.subVCannon; break;
            case ESUBCANNON.SHIELD:     returnvalue = myData.subShieldCannon; break;
            case ESUBCANNON.BARRIER:    returnvalue = myData.subBarrierCannon; break;
            case ESUBCANNON.SATELLITE:  returnvalue = myData.subSatelliteCannon; break;
            case ESUBCANNON.LASER:      returnvalue = myData.subLaserCannon; break;
            case ESUBCANNON.THUNDER:    returnvalue = myData.subThunderCannon; break;
            default: returnvalue = new CannonData(0); break;
        }

        return returnvalue;
    }

    /// <summary>
    /// Writes the price fields of all twelve sub cannons on every Awake, replacing loaded values;
    /// nothing is saved here. Each type gets buyPrice, startPrice, intervalPrice,
    /// intervalPricePlusNum and intervalPriceMultiple, and eight of them also get an in-app flag
    /// and price.
    /// </summary>
    private void SetPriceETC()
    {
        // The first four blocks, for NORMAL, ROTATE, V and LASER, set coin prices only and leave
        // isInappCannon as loaded; they use a step count of 5, with a multiple of 4 for NORMAL and
        // 3 for the other three.
        myData.subDefaultCannon.buyPrice = 1000;
        myData.subDefaultCannon.startPrice = 400;
        myData.subDefaultCannon.intervalPrice = 100;
        myData.subDefaultCannon.intervalPricePlusNum = 5;
        myData.subDefaultCannon.intervalPriceMultiple = 4;

        myData.subRotateCannon.buyPrice = 5000;
        myData.subRotateCannon.startPrice = 2000;
        myData.subRotateCannon.intervalPrice = 500;
        myData.subRotateCannon.intervalPricePlusNum = 5;
        myData.subRotateCannon.intervalPriceMultiple = 3;

        myData.subVCannon.buyPrice = 8000;
        myData.subVCannon.startPrice = 3200;
        myData.subVCannon.intervalPrice = 800;
        myData.subVCannon.intervalPricePlusNum = 5;
        myData.subVCannon.intervalPriceMultiple = 3;

        myData.subLaserCannon.buyPrice = 15000;
        myData.subLaserCannon.startPrice = 4000;
        myData.subLaserCannon.intervalPrice = 1000;
        myData.subLaserCannon.intervalPricePlusNum = 5;
        myData.subLaserCannon.intervalPriceMultiple = 3;

        // From SPLASH on, every type also gets isInappCannon set to true and an inappPrice, and
        // intervalPriceMultiple drops to 2.
        myData.subSplashCannon.buyPrice = 80000;
        myData.subSplashCannon.startPrice = 15000;
        myData.subSplashCannon.intervalPrice = 5000;
        myData.subSplashCannon.intervalPricePlusNum = 5;
        myData.subSplashCannon.intervalPriceMultiple = 2;
        
        myData.subSplashCannon.isInappCannon = true;
        myData.subSplashCannon.inappPrice = 0.99f;

        // SHIELD and every type after it use an intervalPricePlusNum of 10 instead of 5.
        myData.subShieldCannon.buyPrice = 150000;
        myData.subShieldCannon.startPrice = 30000;
        myData.subShieldCannon.intervalPrice = 10000;
        myData.subShieldCannon.intervalPricePlusNum = 10;
        myData.subShieldCannon.intervalPriceMultiple = 2;

        myData.subShieldCannon.isInappCannon = true;
        myData.subShieldCannon.inappPrice = 0.99f;

        myData.subGuideCannon.buyPrice = 250000;
        myData.subGuideCannon.startPrice = 40000;
        myData.subGuideCannon.intervalPrice = 15000;
        myData.subGuideCannon.intervalPricePlusNum = 10;
        myData.subGuideCannon.intervalPriceMultiple = 2;
        
        myData.subGuideCannon.isInappCannon = true;
        myData.subGuideCannon.inappPrice = 0.99f;

        myData.subRushCannon.buyPrice = 350000;
        myData.subRushCannon.startPrice = 50000;
        myData.subRushCannon.intervalPrice = 20000;
        myData.subRushCannon.intervalPricePlusNum = 10;
        myData.subRushCannon.intervalPriceMultiple = 2;
        
        myData.subRushCannon.isInappCannon = true;
        myData.subRushCannon.inappPrice = 0.99f;

        // The last four types share startPrice 150000, intervalPrice 50000 and an in-app price of
        // 1.99, and differ only in buyPrice, where SATELLITE and STRAIGHT are equal.
        myData.subBarrierCannon.buyPrice = 1000000;
        myData.subBarrierCannon.startPrice = 150000;
        myData.subBarrierCannon.intervalPrice = 50000;
        myData.subBarrierCannon.intervalPricePlusNum = 10;
        myData.subBarrierCannon.intervalPriceMultiple = 2;
        
        myData.subBarrierCannon.isInappCannon = true;
        myData.subBarrierCannon.inappPrice = 1.99f;

        myData.subSatelliteCannon.buyPrice = 1100000;
        myData.subSatelliteCannon.startPrice = 150000;
        myData.subSatelliteCannon.intervalPrice = 50000;
        myData.subSatelliteCannon.intervalPricePlusNum = 10;
        myData.subSatelliteCannon.intervalPriceMultiple = 2;
        
        myData.subSatelliteCannon.isInappCannon = true;
        myData.subSatelliteCannon.inappPrice = 1.99f;

        myData.subStraightCannon.buyPrice = 1100000;
        myData.subStraightCannon.startPrice = 150000;
        myData.subStraightCannon.intervalPrice = 50000;
        myData.subStraightCannon.intervalPricePlusNum = 10;
        myData.subStraightCannon.intervalPriceMultiple = 2;
        
        myData.subStraightCannon.isInappCannon = true;
        myData.subStraightCannon.inappPrice = 1.99f;

        myData.subThunderCannon.buyPrice = 1200000;
        myData.subThunderCannon.startPrice = 150000;
        myData.subThunderCannon.intervalPrice = 50000;
        myData.subThunderCannon.intervalPricePlusNum = 10;
        myData.subThunderCannon.intervalPriceMultiple = 2;
        
        myData.subThunderCannon.isInappCannon = true;
        myData.subThunderCannon.inappPrice = 1.99f;
    }
}
