/*
 * Runs the game's screen flow (main menu, upgrade screen, in-game HUD and score screen), showing
 * and hiding each with DOTween slide, scale and fade tweens. Transitions chain together: the exit
 * tween of one screen starts the next screen's entrance in its OnComplete. A full-screen touch
 * block goes on when a transition starts and comes off when its last tween or coroutine ends. The
 * backButton delegate is reassigned on each screen change, so Escape runs the action for the
 * current screen. The class also mirrors saved player data onto the sound, music and purchase
 * objects, and forwards purchase, ad and leaderboard requests to their managers. During play it
 * updates the fuel gauge, the score text and the height arrow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TheNextFlow.UnityPlugins;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SceneManagement;
using Unity.Lang;
using Percent;

public class UIManager : MonoBehaviour
{
    #region Ref
    /// <summary>
    /// Assigned only in Awake, so Instance returns null until this component has awoken, and
    /// afterwards it returns the instance that woke last.
    /// </summary>
    private static UIManager sInstance = null;
    public static UIManager Instance
    {
        get { return sInstance; }
        private set { }
    }

    [Header("Main")]
    [SerializeField] GameObject mainSceneObj = null;
    [SerializeField] CanvasGroup mainSceneCanvas = null;
    [SerializeField] RectTransform mainDownButtonRateTrans = null;
    [SerializeField] RectTransform mainDownButtonPlayTrans = null;
    [SerializeField] RectTransform mainDownButtonFacebookTrans = null;
    [SerializeField] RectTransform mainPlayerTrans = null;
    [SerializeField] RectTransform mainTitleTrans = null;
    [SerializeField] RectTransform mainBestTrans = null;
    [SerializeField] Text mainBestText = null;
    [SerializeField] RectTransform mainNoADSButtonTrans = null;
    [SerializeField] RectTransform mainRestoreTrans = null;
    [SerializeField] RectTransform mainRatePopupTrans = null;

    [Header("Upgrade")]
    [SerializeField] UpgradeScene upgradeScene = null;
    [SerializeField] GameObject upgradeSceneObj = null;
    [SerializeField] CanvasGroup upgradeSceneCanvas = null;
    [SerializeField] GameObject subCannonSelcterObj = null;
    [SerializeField] UI_SubCannonSelecter subCannonSelecter = null;
    [SerializeField] UI_SubCannonSlot[] slots = null;
    [SerializeField] CanvasGroup subSlotCanvas = null;
    [SerializeField] GridLayoutGroup subSlotGrid = null;
    [SerializeField] RectTransform upgradeDownButtonHomeTrans = null;
    [SerializeField] RectTransform upgradeDownButtonPlayTrans = null;
    [SerializeField] RectTransform upgradeDownButtonInappTrans = null;
    [SerializeField] CanvasGroup playerState = null;
    [SerializeField] CanvasGroup[] upgradeSquareButtons = null;
    [SerializeField] Button upgradePlayButton = null;
    [SerializeField] Image upgradePlayImage = null;
    [SerializeField] Image upgradePlayBtnImage = null;
    /// <summary>
    /// Public so other scripts can reach it directly; nothing in this class reads or writes it.
    /// </summary>
    public Image dragSlot = null;

    [Header("MainGame")]
    [SerializeField] GameObject mainGameSceneObj = null;
    [SerializeField] CanvasGroup mainGameSceneCanvas = null;
    [SerializeField] Image fuelGaugeTopImage = null;
    /// <summary>
    /// Moved along the bar by SetFuelGaugeFillAmount so it tracks the end of the fill.
    /// </summary>
    [SerializeField] public RectTransform fuelPos = null;
    [SerializeField] Image bloodScreen = null;
    [SerializeField] Text scoreText = null;
    [SerializeField] RectTransform fuelBarEffectTrans = null;
    [SerializeField] ParticleSystem fuelParticle = null;
    [SerializeField] GameObject pausedPopup = null;
    /// <summary>
    /// TouchUp is called on it before game over and pause, so a held touch is released when play
    /// stops.
    /// </summary>
    public TouchPanel touchPanel = null;
    [SerializeField] GameObject howToPlayObj = null;
    [SerializeField] RectTransform topUITrans = null;
    [SerializeField] GameObject guideArrow = null;
    /// <summary>
    /// Placed at x = 846 × EnemySpawnManager's myHeightRatio, both in LateUpdate and in
    /// RainbowArrowPositionSet.
    /// </summary>
    [SerializeField] RectTransform rainbowArrowTrans = null;
    [SerializeField] GameObject warningObj = null;
    public ParticleSystem fuelParticleSystem = null;
    #endregion

    #region ScoreScene
    [Header("ScoreScene")]
    [SerializeField] ScoreScene scoreScene = null;
    [SerializeField] GameObject scoreSceneObj = null;
    [SerializeField] CanvasGroup scoreSceneCanvas = null;
    [SerializeField] RectTransform scoreDownButtonHomeTrans = null;
    [SerializeField] RectTransform scoreDownButtonPlayTrans = null;
    [SerializeField] RectTransform scoreDownButtonLeaderTrans = null;
    [SerializeField] RectTransform scoreGetCoinADSButtonTrans = null;
    [SerializeField] RectTransform scoreScoreTextTrans = null;
    #endregion

    #region ETC
    [Header("ETC")]
    public GameObject touchBlockObj = null;
    public GameObject fuelEffectSrc = null;
    public RectTransform CanvasRect = null;
    public GameObject backGroundImageObj = null;
    public GameObject loadingTouchBlockObj = null;
    /// <summary>
    /// Run by Update when Escape is pressed: AskQuit on the main screen, UpgradeToMain on the
    /// upgrade screen, GamePaused in game, and null on the score screen so Escape does nothing
    /// there.
    /// </summary>
    private System.Action backButton = null;

    public UI_TutorialsManager tutorialsManager = null;

    /// <summary>
    /// Repositioned in GameStart; its y depends on Utils.isC4Mod().
    /// </summary>
    public RectTransform target = null;
    #endregion

    /// <summary>
    /// Starts at -1, so the first LateUpdate rewrites the score text for any score other than -1.
    /// </summary>
    private int prevScore = -1;
    /// <summary>
    /// Last ratio given to SetFuelGaugeFillAmount, kept to detect the moment the fuel crosses down
    /// through 0.15.
    /// </summary>
    private float prevRatio = 0f;

    #region Sound
    [SerializeField] GameObject soundOn = null;
    [SerializeField] GameObject soundOff = null;
    [SerializeField] GameObject musicOn = null;
    [SerializeField] GameObject musicOff = null;
    /// <summary>
    /// Stays true until the first SoundOn call, which Awake makes when sound is saved as on, so
    /// startup makes no click sound while later toggles do.
    /// </summary>
    private bool soundFirst = true;
    #endregion

    #region In App
    [SerializeField] RectTransform inappRestoreTrans = null;
    [Header("InApp")]
    [SerializeField] Transform slotUnLockTrans = null;
    [SerializeField] GameObject slotUnLockBuyObj = null;
    [SerializeField] GameObject slotUnLockCantBuyObj = null;
    [SerializeField] Transform showPopupTrans = null;

    [SerializeField] GameObject coinBuyObj = null;
    [SerializeField] GameObject coinBoughtObj = null;

    [SerializeField] GameObject slotBuyObj = null;
    [SerializeField] GameObject slotBoughtObj = null;

    [SerializeField] GameObject package01BuyObj = null;
    [SerializeField] GameObject package01BoughtObj = null;
    [SerializeField] GameObject package02BuyObj = null;
    [SerializeField] GameObject package02BoughtObj = null;

    /// <summary>
    /// SoldCheck is called on each of these by CheckInapp.
    /// </summary>
    [SerializeField] PlaneSoldoutCheck[] planeSoldoutChecks = null;

    [SerializeField] GameObject mainRemoveObj = null;

    public UI_AllPlaneGrid planeGrid = null;

    #endregion

    #region ADS
    [Header("ADS")]
    // 코인획득 AD
    public GameObject getCoinADSButton = null;
    public GameObject gotCoinADSButton = null;
    public Animator getCoinAnim = null;
    #endregion

    private void Awake()
    {
        // Registered before the sound and music calls below, which may run code that reaches
        // UIManager.Instance.
        sInstance = this;

        // Applying the saved flags through SoundOn/SoundOff and MusicOn/MusicOff sets the toggle
        // objects and starts or stops audio in one step.
        if (PlayerInfo.Instance.myData.isSoundOn)
        {
            SoundOn();
        }
        else
        {
            SoundOff();
        }

        if (PlayerInfo.Instance.myData.isMusicOn)
        {
            MusicOn();
        }
        else
        {
            MusicOff();
        }

        // Both restore buttons start hidden; nothing in this class shows them again.
        mainRestoreTrans.gameObject.SetActive(false);
        inappRestoreTrans.gameObject.SetActive(false);
    }

    private void Start()
    {
        // Start runs after every Awake, so the purchase objects are first set here from player
        // data.
        CheckInapp();        
        // Hands IapManager the loading-block switches, so it can cover the screen while a purchase
        // is running.
        IapManager.Instance.loadingBlockOn = LoadingTouchBlockOn;
        IapManager.Instance.loadingBlockOff = LoadingTouchBlockOff;

        // Cross-marketing ads are shown only when Utils.isC4Mod() is false; otherwise they are
        // hidden and deleted.
        if (!Utils.isC4Mod())
        {
            CrossMarketingManager.showAds();
        }

        else
        {
            CrossMarketingManager.hideAndDelete();
        }
    }

    private void Update()
    {
        // Unity reports the Android back key as KeyCode.Escape, so this single check covers the
        // hardware back button.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (backButton != null)
            {
                backButton();
            }
        }
    }

    void AskQuit()
    {
        // The title and message passed to the dialog are empty, so only the two buttons carry
        // text.
        AudioManager.PlayButtonClick();

        // "Yes" quits the application; "No" only closes the dialog.
        MobileNativePopups.OpenAlertDialog(string.Empty, string.Empty, "Yes", "No", () => { Application.Quit(); }, () => { });
    }

    private void OnEnable()
    {
        // A ratio of exactly 1 also stops any running fuel blink and restores the green colour,
        // and it sets prevRatio to 1.
        SetFuelGaugeFillAmount(1f);

        {
            bloodScreen.gameObject.SetActive(false);
            TouchBlockOff();

            // Only the main screen is left active; the other screens are turned on later by their
            // direction methods.
            mainSceneObj.SetActive(true);
            mainGameSceneObj.SetActive(false);
            upgradeSceneObj.SetActive(false);
            subCannonSelecter.gameObject.SetActive(false);
            scoreSceneObj.SetActive(false);

        }
        // Starts the main menu entrance, which turns the touch block back on until its tweens
        // finish.
        MainSceneDirection();
    }

    private void LateUpdate()
    {
        // The text is rebuilt only when the score changes; for example, a score of 120 gives "120
        // M".
        if (prevScore != GameManager.Instance.score)
        {
            scoreText.text = GameManager.Instance.score + " M";
        }

        prevScore = GameManager.Instance.score;

        {
            if (GameManager.Instance.isGameStart)
            {
                // Example: a myHeightRatio of 0.5 puts the arrow at x = 423.
                // RainbowArrowPositionSet writes the same value every 0.3 s.
                rainbowArrowTrans.anchoredPosition3D = new Vector3(846f * EnemySpawnManager.Instance.myHeightRatio, 0f, 0f);
            }
        }
    }

    /// <summary>
    /// Loops until it is stopped. GameStart starts it by its string name because Unity's
    /// StopCoroutine(string), used in GameOver and MainGameToHome, only stops coroutines that were
    /// started by name.
    /// </summary>
    IEnumerator RainbowArrowPositionSet()
    {
        var wait = new WaitForSeconds(0.3f);

        while(true)
        {
            rainbowArrowTrans.anchoredPosition3D = new Vector3(846f * EnemySpawnManager.Instance.myHeightRatio, 0f, 0f);
            yield return wait;
        }
    }

    #region Main
    void MainSceneDirection()
    {
        // Escape on the main screen asks whether to quit.
        backButton = AskQuit;

        // The block is lifted when the player icon's pop-in ends: 0.7 s delay plus 0.3 s, so at
        // 1.0 s.
        TouchBlockOn();
        mainSceneObj.SetActive(true);
        mainSceneCanvas.alpha = 1f;

        // Title
        mainTitleTrans.anchoredPosition3D = new Vector3(0, 1415, 0);
        // The title drops from y 1415, above the screen, to y 633 in 0.4 s.
        mainTitleTrans.DOAnchorPosY(633, 0.4f);

        // downbuttons
        mainDownButtonRateTrans.anchoredPosition3D = new Vector3(-440, -200, 0f);
        mainDownButtonPlayTrans.anchoredPosition3D = new Vector3(0, -200, 0f);
        mainDownButtonFacebookTrans.anchoredPosition3D = new Vector3(440, -200, 0f);

        // The three buttons rise from y -200 to y 214, starting 0.2 s apart, so the last one
        // settles at 1.1 s.
        mainDownButtonRateTrans.DOAnchorPosY(214.0f, 0.5f).SetDelay(0.2f);
        mainDownButtonPlayTrans.DOAnchorPosY(214.0f, 0.5f).SetDelay(0.4f);
        mainDownButtonFacebookTrans.DOAnchorPosY(214.0f, 0.5f).SetDelay(0.6f);

        mainPlayerTrans.localScale = Vector3.zero;
        mainPlayerTrans.DOScale(1f, 0.3f).SetDelay(0.7f).SetEase(Ease.OutBack).OnComplete(() => TouchBlockOff());

        // Best
        mainBestTrans.anchoredPosition3D = new Vector3(1242, 391, 0);
        // The best-score panel slides in from x 1242 to the centre.
        mainBestTrans.DOAnchorPosX(0, 0.6f).SetEase(Ease.OutBack);
        mainBestText.text = "BEST " + PlayerInfo.Instance.myData.bestScore + "M";

        // Rate
        if (PlayerInfo.Instance.watchRatePopup == false)
            if (PlayerInfo.Instance.gamestartCountForRate >= 5)
            {
                // Shown only when the rate popup has not been watched and the game-start count is
                // at least 5; for example, a count of 4 keeps it hidden. Every other case hides
                // it.
                mainRatePopupTrans.gameObject.SetActive(true);
                mainRatePopupTrans.localScale = Vector3.one * 0.6f;
                mainRatePopupTrans.DOScale(1f, 0.2f).SetDelay(0.2f);
                PlayerInfo.Instance.ShowRatePopup();
            }
            else
            {
                mainRatePopupTrans.gameObject.SetActive(false);
            }
        else
        {
            mainRatePopupTrans.gameObject.SetActive(false);
        }
    }

    public void RatePopupOff()
    {
        // Shrinks the popup to 0.6 over 0.2 s, then deactivates it.
        mainRatePopupTrans.DOScale(0.6f, 0.2f).SetEase(Ease.Linear).OnComplete(() => mainRatePopupTrans.gameObject.SetActive(false));
    }

    public void MainToUpgrade()
    {
        AudioManager.Instance.PlaySFX("ui_btn_play");

        TouchBlockOn();

        // downbuttons
        mainDownButtonRateTrans.DOKill();
        mainDownButtonRateTrans.DOAnchorPosY(-200.0f, 0.5f).SetDelay(0f).SetEase(Ease.InBack);
        mainDownButtonPlayTrans.DOKill();
        // When the play button's exit ends (0.2 s delay plus 0.5 s, so at 0.7 s), it starts the
        // upgrade entrance. That entrance lifts the touch block when its grid animation finishes.
        mainDownButtonPlayTrans.DOAnchorPosY(-200.0f, 0.5f).SetDelay(0.2f).SetEase(Ease.InBack).OnComplete(() => UpgradeSceneDirection());
        mainDownButtonFacebookTrans.DOKill();
        mainDownButtonFacebookTrans.DOAnchorPosY(-200.0f, 0.5f).SetDelay(0.4f).SetEase(Ease.InBack);

        // Main Player Trans
        mainPlayerTrans.DOKill();
        mainPlayerTrans.DOScale(0f, 0.4f).SetDelay(0.4f).SetEase(Ease.InBack);

        // Title
        mainTitleTrans.DOKill();
        mainTitleTrans.DOAnchorPosY(1415, 0.4f).SetEase(Ease.InBack);

        // Canvas
        mainSceneCanvas.DOKill();
        // The canvas fades from 0.7 s to 1.0 s, then the main screen is deactivated.
        mainSceneCanvas.DOFade(0f, 0.3f).SetDelay(0.7f).OnComplete(() => mainSceneObj.SetActive(false));

        mainBestTrans.DOAnchorPosX(-1242, 0.6f).SetEase(Ease.InBack);
    }

    public void OpenRate()
    {
        AudioManager.PlayButtonClick();
        // Opens the app's store page through a market URI.
        Application.OpenURL("market://details?id=com.example.game");
    }
    public void OpenFaceBook()
    {
        AudioManager.PlayButtonClick();
        // Opens the game's social page in the browser.
        Application.OpenURL("https://www.facebook.com/examplestudio");
    }
    #endregion


    #region Upgrade

    public void UpgradeSceneDirection()
    {
        // This method does not turn the touch block on itself; it relies on the caller having done
        // so. SubSlotGridSpacing lifts the block at 0.9 s + 0.7 s = 1.6 s.
        backButton = UpgradeToMain;


        upgradeSceneObj.SetActive(true);
        upgradeSceneCanvas.alpha = 0f;
        upgradeSceneCanvas.DOFade(1f, 0.2f);

        // Down buttons 

        upgradeDownButtonHomeTrans.anchoredPosition3D = new Vector3(-440, -200, 0f);
        upgradeDownButtonPlayTrans.anchoredPosition3D = new Vector3(0, -200, 0f);
        upgradeDownButtonInappTrans.anchoredPosition3D = new Vector3(440, -200, 0f);

        upgradeDownButtonHomeTrans.DOAnchorPosY(214.0f, 0.5f).SetDelay(0.2f);
        upgradeDownButtonPlayTrans.DOAnchorPosY(214.0f, 0.5f).SetDelay(0.4f);
        upgradeDownButtonInappTrans.DOAnchorPosY(214.0f, 0.5f).SetDelay(0.6f);

        // Player state 
        playerState.alpha = 0f;
        playerState.DOFade(1.0f, 0.3f).SetDelay(0.6f);

        // Sub cannon Grids
        foreach (var sq in upgradeSquareButtons)
        {
            sq.alpha = 0f;
            // All square buttons fade in together after 0.8 s.
            sq.DOFade(1.0f, 0.3f).SetDelay(0.8f);
        }

        subSlotCanvas.alpha = 0f;
        subSlotCanvas.DOFade(1.0f, 0.5f).SetDelay(1.1f);

        // At -192 spacing the slot rows start pressed together; the coroutine eases the spacing
        // out to 20.
        subSlotGrid.spacing = new Vector2(0, -192);
        StartCoroutine(SubSlotGridSpacing(0.7f, 0.9f, false));

        // The tutorial layer is shown only while the player's tutorialShow flag is set, and
        // ShowTutorial is called on PlayerInfo each time it appears.
        if (PlayerInfo.Instance.tutorialShow == true)
        {
            PlayerInfo.Instance.ShowTutorial();
            tutorialsManager.gameObject.SetActive(true);
        }
        else
        {
            tutorialsManager.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Animates the grid's vertical spacing between -192 and 20 (or back when reverse is true)
    /// along the outQuad curve, after the given delay. The local target hides the RectTransform
    /// field of the same name inside this method.
    /// </summary>
    IEnumerator SubSlotGridSpacing(float duration, float delay, bool reverse)
    {
        float fromY = -192f;
        float target = 20f;

        if (reverse)
        {
            fromY = 20f;
            target = -192f;
        }

        float totalTime = 0f;

        yield return new WaitForSeconds(delay);

        while (true)
        {
            totalTime += Time.deltaTime;
            // Example: with a duration of 0.7, after 0.35 s the ratio is 0.5, and the spacing is
            // the curve's value at 0.5 placed between fromY and target.
            float ratio = totalTime / duration;
            var realRatio = MyAnimationCurve.Instance.outQuad.Evaluate(ratio);

            subSlotGrid.spacing = new Vector2(0, Mathf.Lerp(fromY, target, realRatio));

            // The value for a ratio of 1 or more is applied before the loop exits, so the last
            // frame lands at the curve's end value.
            if (ratio >= 1f)
            {
                break;
            }

            yield return null;
        }

        // Always lifts the touch block. When UpgradeToMain calls this in reverse, that happens at
        // 0.15 s + 0.4 s = 0.55 s into the exit.
        TouchBlockOff();
    }


    public void UpgradeToMain()
    {
        TouchBlockOn();

        // Down buttons 
        upgradeDownButtonHomeTrans.DOAnchorPosY(-200.0f, 0.5f).SetDelay(0.2f).SetEase(Ease.InBack);
        upgradeDownButtonPlayTrans.DOAnchorPosY(-200.0f, 0.5f).SetDelay(0.4f).SetEase(Ease.InBack);
        upgradeDownButtonInappTrans.DOAnchorPosY(-200.0f, 0.5f).SetDelay(0.6f).SetEase(Ease.InBack);

        AudioManager.PlayButtonClick();

        // Sub cannon Grids
        subSlotCanvas.DOFade(0f, 0.4f).SetDelay(0.1f);

        StartCoroutine(SubSlotGridSpacing(0.4f, 0.15f, true));

        foreach (var sq in upgradeSquareButtons)
            sq.DOFade(0f, 0.3f).SetDelay(0.6f);
        // Player Stat
        playerState.DOFade(0f, 0.3f).SetDelay(0.8f).OnComplete(() => MainSceneDirection());

        // Canvas
        upgradeSceneCanvas.DOFade(0f, 0.2f).SetDelay(0.9f).OnComplete(() => upgradeSceneObj.SetActive(false));
    }

    public void GameStart()
    {
        // In game, Escape toggles pause.
        backButton = GamePaused;

        TouchBlockOn();

        AudioManager.Instance.PlaySFX("ui_btn_play");

        // The upgrade screen is deactivated and the touch block lifted only after this 0.4 s fade
        // ends.
        upgradeSceneCanvas.DOFade(0f, 0.4f).OnComplete(() => GameStartAfterDiretion());
        mainGameSceneObj.SetActive(true);
        mainGameSceneCanvas.DOFade(1f, 0.2f);
        // The game session starts right away, while the upgrade screen is still fading out.
        GameManager.Instance.GameStart();

        backGroundImageObj.SetActive(false);

        guideArrow.SetActive(true);

        if (PlayerInfo.Instance.myData.isMusicOn)
        {
            BGMManager.Instance.CrossFadeBGM("bgm_ingame_normal", 0.3f);
        }

        // The how-to-play layer appears only while the player's howToPlayShow flag is set, and
        // ShowHowToPlay is called when it does.
        if (PlayerInfo.Instance.howToPlayShow)
        {
            this.howToPlayObj.SetActive(true);
            PlayerInfo.Instance.ShowHowToPlay();
        }
        else
        {
            this.howToPlayObj.SetActive(false);
        }

        // When Utils.isC4Mod() is true, the top UI sits at y 0 and target at y 851.4. Otherwise
        // the top UI moves down 180 and target sits 200 lower, at y 651.4.
        if (Utils.isC4Mod())
        {
            topUITrans.anchoredPosition3D = new Vector3(0, 0, 0f);
            target.anchoredPosition3D = new Vector3(-326, 851.4f, 0);
        }

        else
        {
            topUITrans.anchoredPosition3D = new Vector3(0, -180f, 0f);
            target.anchoredPosition3D = new Vector3(-326, 651.4f, 0);
        }


        // Started by name so the StopCoroutine("RainbowArrowPositionSet") calls can end it.
        StartCoroutine("RainbowArrowPositionSet");

        // Counts this start toward the threshold of 5 that MainSceneDirection checks before
        // showing the rate popup.
        PlayerInfo.Instance.GameStartCountForRate();
    }

    void GameStartAfterDiretion()
    {
        upgradeSceneObj.SetActive(false);

        TouchBlockOff();
        // The line banner is shown in game only when Utils.isC4Mod() is false.
        if (!Utils.isC4Mod())
            ADSManager.Instance.LineBannerOn();
        else
            ADSManager.Instance.LineBannerOff();
    }

    public void UpgradeScenePlayButtonOn()
    {
        // Enabling the Button and restoring white undoes UpgradeScenePlayButtonOff.
        upgradePlayButton.enabled = true;
        upgradePlayImage.color = Color.white;
        upgradePlayBtnImage.color = Color.white;
    }

    public void UpgradeScenePlayButtonOff()
    {
        upgradePlayButton.enabled = false;
        // Disables clicks and dims both images to 30% grey, keeping them fully opaque.
        upgradePlayImage.color = new Color(0.3f, 0.3f, 0.3f, 1f);
        upgradePlayBtnImage.color = new Color(0.3f, 0.3f, 0.3f, 1f);
    }

    public void SubCannonSelecterOff()
    {
        // Shrinks the selector to 0.6 over 0.15 s before hiding it.
        subCannonSelecter.transform.DOScale(0.6f, 0.15f).OnComplete(() => subCannonSelecter.gameObject.SetActive(false));
    }
    #endregion

    #region EtcFunc
    public void SetFuelGaugeFillAmount(float ratio)
    {
        // A completely full gauge (exactly 1) cancels any running blink and sets the bar and its
        // particles back to green.
        if (ratio == 1f)
        {
            var ps = fuelGaugeTopImage.GetComponentInChildren<ParticleSystem>();

            StopCoroutine("BlinkFuelGauge");
            fuelGaugeTopImage.color = myColor.GetColor(0, 255, 137, 255);

            ps.startColor = myColor.GetColor(0, 255, 137, 255);
        }

        // The blink starts only on the downward crossing. For example, 0.16 → 0.14 starts it,
        // while 0.14 → 0.10 does not. Stopping first keeps only one blink running.
        if (ratio <= 0.15f && prevRatio > 0.15f)
        {
            StopCoroutine("BlinkFuelGauge");
            StartCoroutine("BlinkFuelGauge");
        }


        if (fuelGaugeTopImage)
        {
            fuelGaugeTopImage.fillAmount = ratio;
        }

        // The marker x is ratio × 784; for example, 0.5 puts it at 392.
        fuelPos.anchoredPosition3D = new Vector3(ratio * 784f, 0, 0);
        // Stored so the next call can detect the crossing through 0.15.
        prevRatio = ratio;
    }

    /// <summary>
    /// Shows the warning, then switches bar and particles between red and green three times at 0.4
    /// s steps, each colour change tweening over 0.2 s. It ends green and hides the warning after
    /// 2.2 s in total.
    /// </summary>
    IEnumerator BlinkFuelGauge()
    {
        var ps = fuelGaugeTopImage.GetComponentInChildren<ParticleSystem>();
        var wait = new WaitForSeconds(0.4f);
        warningObj.SetActive(true);
        AudioManager.Instance.PlaySFX("ui_warning");

        {
            fuelGaugeTopImage.DOColor(myColor.GetColor(228, 0, 18, 255), 0.2f);

            ps.startColor = myColor.GetColor(228, 0, 18, 255);
        }
        yield return wait;
        {
            fuelGaugeTopImage.DOColor(myColor.GetColor(0, 255, 137, 255), 0.2f);

            ps.startColor = myColor.GetColor(0, 255, 137, 255);
        }
        yield return wait;
        {
            fuelGaugeTopImage.DOColor(myColor.GetColor(228, 0, 18, 255), 0.2f);

            ps.startColor = myColor.GetColor(228, 0, 18, 255);
        }
        yield return wait;
        {
            fuelGaugeTopImage.DOColor(myColor.GetColor(0, 255, 137, 255), 0.2f);

            ps.startColor = myColor.GetColor(0, 255, 137, 255);
        }
        yield return wait;
        {
            fuelGaugeTopImage.DOColor(myColor.GetColor(228, 0, 18, 255), 0.2f);

            ps.startColor = myColor.GetColor(228, 0, 18, 255);
        }
        yield return wait;
        {
            fuelGaugeTopImage.DOColor(myColor.GetColor(0, 255, 137, 255), 0.2f);

            ps.startColor = myColor.GetColor(0, 255, 137, 255);
        }
        yield return new WaitForSeconds(0.2f);
        warningObj.SetActive(false);
    }

    public void Reset()
    {
        // Reloads the scene at build index 0, which discards every object and coroutine in the
        // current scene.
        SceneManager.LoadScene(0);
    }

    public void BloodScreenOn()
    {
        if (!bloodScreen.gameObject.activeSelf)
        {
            bloodScreen.gameObject.SetActive(true);
        }

        // Killing the running fade lets repeated hits restart the flash at full strength.
        bloodScreen.DOKill();
        // Each hit sets the overlay to red at 0.53 alpha, fades it to 0 over 0.3 s, then hides it.
        bloodScreen.color = new Color(1f, 0f, 0f, 0.53f);
        bloodScreen.DOColor(new Color(1f, 0f, 0f, 0f), 0.3f).OnComplete(() => bloodScreen.gameObject.SetActive(false));
    }

    public void GenerationFuelEffect(Vector3 pos)
    {
        if (fuelEffectSrc)
        {
            // Viewport coordinates run from 0 to 1 across the camera. They are turned into offsets
            // from the canvas centre: x = vx × width − width/2. For example, with a width of 1080
            // and vx = 0.75, x is 810 − 540 = 270.
            var screenPos = (Vector2)Camera.main.WorldToViewportPoint(pos);
            var proportionalPos = new Vector2(screenPos.x * CanvasRect.sizeDelta.x - (CanvasRect.sizeDelta.x * 0.5f),
            screenPos.y * CanvasRect.sizeDelta.y - (CanvasRect.sizeDelta.y * 0.5f));

            // Instantiate reads the position argument in world space. The anchored position set
            // below is what places the effect at the computed canvas offset under
            // fuelBarEffectTrans.
            var obj = Instantiate(fuelEffectSrc, proportionalPos, Quaternion.identity, fuelBarEffectTrans);

            if (obj != null)
            {
                (obj.transform as RectTransform).anchoredPosition3D = proportionalPos;
            }
        }
    }

    public void GameOver()
    {
        TouchBlockOn();

        // Releases any active touch before the GameManager ends the run.
        touchPanel.TouchUp();

        GameManager.Instance.GameOver();

        if (PlayerInfo.Instance.myData.isMusicOn)
        {
            BGMManager.Instance.CrossFadeBGM("bgm_main", 0.3f);
        }

        // The arrow coroutine is stopped by name, matching how GameStart started it.
        StartCoroutine(GameOverDirection());
        StopCoroutine("RainbowArrowPositionSet");
    }

    IEnumerator GameOverDirection()
    {
        // WaitForSeconds uses scaled time, so the 4 s pause before the score screen stretches if
        // the time scale is lowered.
        yield return new WaitForSeconds(4f);

        mainGameSceneCanvas.DOFade(0f, 0.2f).OnComplete(() => mainGameSceneObj.SetActive(false));

        // Pooled objects are disabled before the score screen appears, so none remain from the
        // finished run.
        ObjectPoolManager.Instance.AllDisable();

        ScoreSceneDirection();
    }

    public void GamePaused()
    {
        touchPanel.TouchUp();

        // GameManager.GamePause's return value decides whether the pause popup is shown (true) or
        // hidden (false).
        if (GameManager.Instance.GamePause())
        {
            pausedPopup.SetActive(true);
        }
        else
        {
            pausedPopup.SetActive(false);
        }

        AudioManager.PlayButtonClick();
    }

    public void MainGameToHome()
    {
        // Set before MainSceneDirection, which also sets the same handler.
        backButton = AskQuit;

        TouchBlockOn();

        // Pooled objects are cleared and the player hidden before the HUD fades, so nothing from
        // the run is left under the main menu.
        ObjectPoolManager.Instance.AllDisable();
        // Routes through GamePaused so the pause popup's visibility follows
        // GameManager.GamePause's result.
        GamePaused();
        GameManager.Instance.player.gameObject.SetActive(false);

        mainGameSceneCanvas.DOFade(0f, 0.3f).OnComplete(() => mainGameSceneObj.SetActive(false));
        MainSceneDirection();

        if (PlayerInfo.Instance.myData.isMusicOn)
        {
            BGMManager.Instance.CrossFadeBGM("bgm_main", 0.3f);
        }

        AudioManager.Instance.PlaySFX("ui_btn_play");

        ADSManager.Instance.LineBannerOff();

        // Ends the arrow coroutine started by name in GameStart.
        StopCoroutine("RainbowArrowPositionSet");
    }

    public void FuelGaugeParticle()
    {
        // Emits a burst of 8 particles at once, whatever the system's emission rate is.
        fuelParticle.Emit(8);
    }

    #endregion

    #region ScoreScene
    public void ScoreSceneDirection()
    {
        // A null handler makes Escape do nothing on the score screen.
        backButton = null;

        ADSManager.Instance.LineBannerOff();

        scoreSceneObj.SetActive(true);
        scoreSceneCanvas.alpha = 1f;

        scoreDownButtonHomeTrans.anchoredPosition3D = new Vector3(-440, -200, 0f);
        scoreDownButtonPlayTrans.anchoredPosition3D = new Vector3(0, -200, 0f);
        scoreDownButtonLeaderTrans.anchoredPosition3D = new Vector3(440, -200, 0f);

        scoreDownButtonHomeTrans.DOAnchorPosY(214.0f, 0.5f).SetDelay(0.2f);
        scoreDownButtonPlayTrans.DOAnchorPosY(214.0f, 0.5f).SetDelay(0.4f);
        scoreDownButtonLeaderTrans.DOAnchorPosY(214.0f, 0.5f).SetDelay(0.6f);

        // The ad-coin button slides in from x 1400 to the centre over 0.8 s with an overshoot.
        scoreGetCoinADSButtonTrans.anchoredPosition3D = new Vector3(1400, -537, 0f);
        scoreGetCoinADSButtonTrans.DOAnchorPosX(0, 0.8f).SetEase(Ease.OutBack);

        // The scale tween from 1 to 1 changes nothing visually and acts as a 0.6 s timer before
        // the touch block is lifted.
        scoreScoreTextTrans.localScale = Vector3.one;
        scoreScoreTextTrans.DOScale(1f, 0.6f).OnComplete(() => TouchBlockOff());

        backGroundImageObj.SetActive(true);

        if (PlayerInfo.Instance.myData.isMusicOn)
        {
            BGMManager.Instance.CrossFadeBGM("bgm_main", 0.3f);
        }

        // An interstitial ad is requested every time the score screen opens.
        ADSManager.Instance.ShowInterstitial();

        // The reward button is reset to its unclaimed state for each new score screen.
        getCoinADSButton.SetActive(true);
        gotCoinADSButton.SetActive(false);

    }

    public void ScoreToMain()
    {
        AudioManager.Instance.PlaySFX("ui_btn_play");

        // The score screen fades out over 0.2 s while the main menu entrance starts at the same
        // time.
        scoreSceneCanvas.DOFade(0f, 0.2f).OnComplete(() => scoreSceneObj.SetActive(false));

        backButton = AskQuit;

        MainSceneDirection();
    }

    public void ScoreToUpgrade()
    {
        AudioManager.Instance.PlaySFX("ui_btn_play");

        scoreSceneCanvas.DOFade(0f, 0.2f).OnComplete(() => scoreSceneObj.SetActive(false));


        // Set before UpgradeSceneDirection, which also sets the same handler. No touch block is
        // turned on here, but SubSlotGridSpacing still turns it off at the end.
        backButton = UpgradeToMain;

        UpgradeSceneDirection();
    }
    #endregion

    #region TouchBlock
    public void TouchBlockOn()
    {
        // The touch-block switches do nothing when their object is unassigned.
        if (touchBlockObj)
        {
            touchBlockObj.SetActive(true);
        }
    }

    public void TouchBlockOff()
    {
        if (touchBlockObj)
        {
            touchBlockObj.SetActive(false);
        }
    }

    /// <summary>
    /// Driven by IapManager through the delegates set in Start.
    /// </summary>
    public void LoadingTouchBlockOn()
    {
        if (loadingTouchBlockObj)
        {
            loadingTouchBlockObj.SetActive(true);
        }
    }

    public void LoadingTouchBlockOff()
    {
        if (loadingTouchBlockObj)
        {
            loadingTouchBlockObj.SetActive(false);
        }
    }
    #endregion

    #region SOUND

    public void SoundOn()
    {
        // Turns sound on in PlayerInfo first, then updates the visuals.
        PlayerInfo.Instance.SoundOn();

        if (soundOn)
        {
            // While sound is on, soundOn is hidden and soundOff is shown; SoundOff does the
            // reverse.
            soundOn.SetActive(false);

        }

        if (soundOff)
        {
            soundOff.SetActive(true);
        }

        AudioManager.Instance.SFXStart();

        // Skips the click on the first call, which Awake makes at startup.
        if (soundFirst == false)
        {
            AudioManager.PlayButtonClick();
        }
        else
        {
            soundFirst = false;
        }
    }

    public void SoundOff()
    {
        PlayerInfo.Instance.SoundOff();

        if (soundOn)
        {
            soundOn.SetActive(true);
        }

        if (soundOff)
        {
            soundOff.SetActive(false);
        }

        AudioManager.Instance.SFXStop();
    }

    public void MusicOn()
    {
        PlayerInfo.Instance.MusicOn();

        if (musicOn)
        {
            musicOn.SetActive(false);
        }

        if (musicOff)
        {
            musicOff.SetActive(true);
        }

        // Resumes paused music when possible. If UnPauseBGM returns false, it starts "bgm_main"
        // from the beginning instead.
        if (BGMManager.Instance.UnPauseBGM() == false)
        {
            BGMManager.Instance.PlayBGM("bgm_main");
        }

        // The master volume is set back to 0.6 each time music is switched on.
        BGMManager.Instance.masterVolume = 0.6f;
    }

    public void MusicOff()
    {
        PlayerInfo.Instance.MusicOff();

        if (musicOn)
        {
            musicOn.SetActive(true);
        }

        if (musicOff)
        {
            musicOff.SetActive(false);
        }
        // The music is paused, not stopped, so MusicOn can resume it.
        BGMManager.Instance.PauseBGM();
    }

    #endregion

    #region InApp
    public void InAppPopupOn()
    {
        showPopupTrans.gameObject.SetActive(true);
        showPopupTrans.localScale = Vector3.one * 0.6f;
        showPopupTrans.DOScale(1f, 0.2f);

        // Purchase objects are refreshed each time the popup opens, so they match the latest
        // player data.
        CheckInapp();

        AudioManager.PlayButtonClick();
    }

    public void InAppPopupOff()
    {
        showPopupTrans.DOScale(0.6f, 0.2f).OnComplete(() => showPopupTrans.gameObject.SetActive(false));

        AudioManager.PlayButtonClick();
    }

    public void SlotPopupOn()
    {
        slotUnLockTrans.gameObject.SetActive(true);
        slotUnLockTrans.localScale = Vector3.one * 0.6f;
        slotUnLockTrans.DOScale(1f, 0.3f);

        AudioManager.PlayButtonClick();

        // The buy option appears only when bestScore is at least 1000 and myCoin is at least
        // 1,000,000. For example, best 1200 with 900,000 coins shows the can't-buy object.
        if (PlayerInfo.Instance.myData.bestScore >= 1000)
        {
            if (PlayerInfo.Instance.myData.myCoin >= 1000000)
            {
                slotUnLockBuyObj.SetActive(true);
                slotUnLockCantBuyObj.SetActive(false);
            }
            else
            {
                slotUnLockBuyObj.SetActive(false);
                slotUnLockCantBuyObj.SetActive(true);
            }
        }

        else
        {
            slotUnLockBuyObj.SetActive(false);
            slotUnLockCantBuyObj.SetActive(true);

        }
    }

    public void SlotPopupOff()
    {
        slotUnLockTrans.DOScale(0.6f, 0.3f).OnComplete(() => slotUnLockTrans.gameObject.SetActive(false));

        AudioManager.PlayButtonClick();
    }

    public void SlotUnLockBuyGold()
    {
        // There is no coin check here; that check is in SlotPopupOn, which decides whether the buy
        // object is shown. It pays 1,000,000 coins and raises the equip count to 4.
        PlayerInfo.Instance.AddCoin(-1000000, false);
        PlayerInfo.Instance.myData.subCanEquipCount = 4;

        // Saved before the popup closes and the purchase objects refresh.
        PlayerInfo.Instance.SaveData();

        SlotPopupOff();

        CheckInapp();
    }

    public void ReStore()
    {
        AudioManager.PlayButtonClick();
        IapManager.Instance.RestoreCheck();
    }

    /// <summary>
    /// Sets each purchase item to its buy or bought object from player data. Called from Start,
    /// InAppPopupOn and SlotUnLockBuyGold.
    /// </summary>
    public void CheckInapp()
    {
        foreach (var pl in planeSoldoutChecks)
        {
            pl.SoldCheck();
        }

        // The main screen's remove object is shown only when Utils.isC4Mod() is false.
        if (Utils.isC4Mod())
        {
            mainRemoveObj.SetActive(false);
        }
        else
        {
            mainRemoveObj.SetActive(true);
        }

        if (PlayerInfo.Instance.myData.isCoinX2)
        {
            coinBuyObj.SetActive(false);
            coinBoughtObj.SetActive(true);
        }
        else
        {
            coinBuyObj.SetActive(true);
            coinBoughtObj.SetActive(false);
        }

        // The slot item counts as bought once the equip count reaches 4, the value set by
        // SlotUnLockBuyGold.
        if (PlayerInfo.Instance.myData.subCanEquipCount >= 4)
        {
            slotBuyObj.SetActive(false);
            slotBoughtObj.SetActive(true);
        }
        else
        {
            slotBuyObj.SetActive(true);
            slotBoughtObj.SetActive(false);
        }

        // Package 1 counts as bought only when all four of SPLASH, SHIELD, GUIDE and RUSH are
        // owned; if any one is missing, it can still be bought.
        if (PlayerInfo.Instance.GetSubCannonHave(ESUBCANNON.SPLASH)
            && PlayerInfo.Instance.GetSubCannonHave(ESUBCANNON.SHIELD)
            && PlayerInfo.Instance.GetSubCannonHave(ESUBCANNON.GUIDE)
            && PlayerInfo.Instance.GetSubCannonHave(ESUBCANNON.RUSH))
        {
            package01BuyObj.SetActive(false);
            package01BoughtObj.SetActive(true);
        }
        else
        {
            package01BuyObj.SetActive(true);
            package01BoughtObj.SetActive(false);
        }

        // Package 2 follows the same rule with BARRIER, SATELLITE, STRAIGHT and THUNDER.
        if (PlayerInfo.Instance.GetSubCannonHave(ESUBCANNON.BARRIER)
          && PlayerInfo.Instance.GetSubCannonHave(ESUBCANNON.SATELLITE)
          && PlayerInfo.Instance.GetSubCannonHave(ESUBCANNON.STRAIGHT)
          && PlayerInfo.Instance.GetSubCannonHave(ESUBCANNON.THUNDER))
        {
            package02BuyObj.SetActive(false);
            package02BoughtObj.SetActive(true);
        }
        else
        {
            package02BuyObj.SetActive(true);
            package02BoughtObj.SetActive(false);
        }

        if (Utils.isC4Mod())
            ADSManager.Instance.LineBannerOff();

        // Refreshes the upgrade screen and the plane grid last, so they show the ownership just
        // checked.
        upgradeScene.UpgradeModeOff(false);
        planeGrid.SlotRefresh();
    }

    public void BuyPlane(ESUBCANNON planeType)
    {
        // Each Buy method only forwards to IapManager; none of them changes the display here.
        IapManager.Instance.BuyPlane(planeType);
    }

    public void BuyNoADS()
    {
        IapManager.Instance.BuyNoADS();

    }

    public void BuySlotUnLock()
    {
        IapManager.Instance.BuySlotUnLock();
    }

    public void BuyCoinx2()
    {
        IapManager.Instance.BuyCoinx2();
    }

    public void BuyPackage01()
    {
        IapManager.Instance.BuyPackage01();
    }

    public void BuyPackage02()
    {
        IapManager.Instance.BuyPackage02();
    }
    public void NextTutorials()
    {
        // Advancing the tutorial is ignored while the tutorial layer is inactive.
        if (tutorialsManager.gameObject.activeSelf)
        {
            tutorialsManager.NextTutorialOn();
        }
    }

    public void ShowLeaderBoard()
    {
        AudioManager.PlayButtonClick();

        SocialPlatformManager.Instance.ShowLeaderBoard();
    }
    #endregion
    // 코인획득 AD
    #region ADS
    public void RequsetShowCoinAD()
    {
        // Requests a rewarded video. ShowCoinADSuccess handles the reward when the video succeeds.
        ADSManager.Instance.ShowRewardVideo();
    }

    // 광고 시청 성공
    public void ShowCoinADSuccess()
    {
        // The claim button is swapped for the claimed one before the animation, so it cannot be
        // pressed again during it.
        getCoinADSButton.SetActive(false);
        gotCoinADSButton.SetActive(true);
        StartCoroutine(coinAnimSync());
    }


    IEnumerator coinAnimSync()
    {
        // Waits one frame after activation so the Animator reports the new state. It then polls
        // until normalizedTime reaches 1 (the first full play) before adding the coins and hiding
        // the animation.
        getCoinAnim.gameObject.SetActive(true);
        yield return null;
        while (true)
        {
            var anim = getCoinAnim.GetCurrentAnimatorStateInfo(0);

            if (anim.normalizedTime >= 1f)
            {
                break;
            }

            yield return null;
        }

        scoreScene.AddADCoin();
        getCoinAnim.gameObject.SetActive(false);
    }
    #endregion

    #region SOUND
    public void ButtonClickSound()
    {
        AudioManager.PlayButtonClick();
    }
    #endregion

    #region Test

    public void AddCoin(int coin)
    {
        // Passes false as the second argument; SlotUnLockBuyGold pays through the same
        // PlayerInfo.AddCoin call with a negative amount.
        PlayerInfo.Instance.AddCoin(coin, false);
    }

    #endregion
}
