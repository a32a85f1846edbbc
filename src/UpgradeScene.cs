/*
 * Runs the upgrade screen's two slide-in popups: one for a selected side cannon and one for the
 * main cannon. It moves RectTransforms with DOTween and reads and writes player data through
 * PlayerInfo.Instance. Opening a popup records which cannon is targeted (selectedSubCannon and
 * isSubCannon), fills the level, next-level and price labels, and fades out the player-state
 * buttons; closing slides the popup back off-screen and restores them. Price labels are filled
 * from PriceCalculate, and the resulting prices are cached in fields that the upgrade handlers
 * later deduct, so a refresh has to run before a handler can charge the right amount. The previous
 * and next buttons cycle selectedSubCannon through PlayerInfo's cannonSortList and animate the
 * name swap while touch is blocked; on arrival they either equip an owned cannon or show the lock
 * with the gold and in-app purchase buttons.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeScene : MonoBehaviour
{
    //---------인스펙터 작업---------
    [Header("RectTransform")]
    public RectTransform upgradePopupTrans; //무기 강화창 레트로
    [SerializeField] private RectTransform submarineStateTrans; //무기 강화 => 잠수함 스탯 (레벨)
    [SerializeField] private RectTransform subCannonNameTrans;//무기 강화 => MAIN CANNON
    [SerializeField] private RectTransform subCannonNameNextTrans; //무기 강화 => 다음 서브캐논 이름
    [SerializeField] private RectTransform subCannonNamePrevTrans; //무기 강화 => 이전 서브캐논 이름
    [SerializeField] private RectTransform downButtonTrans; //무기강화 => 밑에 버튼들 + BUY
    public RectTransform upgradeTitleTrans;
    [SerializeField] private RectTransform buttonGridTrans; //무기 강화 => 무기이미지

    [SerializeField, Header("RectFuel")]
    private RectTransform fuelPopupTrans; //연료 강화창 레트로

    [SerializeField] private Transform playerStateTrans;



    const int submarineUpgradeMoveY = 530;
    const int submarineDefaultY = 135;

    /// <summary>
    /// On-screen x for both popups. While closed, the popups are parked at upgradePopupDefaultX
    /// (1242) to the right and the title slides to its negative (-1242) to the left. The same value
    /// is the slide distance for the cannon name labels.
    /// </summary>
    const int upgradePopupUpgradeMoveX = 0;
    public const int upgradePopupDefaultX = 1242;


    [Header("Text")]

    [SerializeField]
    private Text fuelLevelText; //현재레벨
    [SerializeField]
    private Text fuelLevelNextText; //다음레벨
    [SerializeField]
    private Text fuelPriceText; //연료강화 변하는 가격
    [SerializeField]
    private Image fuelArrowObj;

    [SerializeField]
    private Text powerLevelText;
    [SerializeField]
    private Text powerLevelNextText;
    [SerializeField]
    private Text powerPriceText;
    [SerializeField]
    private Image powerArrowObj;

    [SerializeField]
    private Text fireNumLevelText;
    [SerializeField]
    private Text fireNumLevelNextText;
    [SerializeField]
    private Text fireNumPriceText;
    [SerializeField]
    private Image fireNumArrowObj;

    [SerializeField]
    private Text subCannonNameText; //캐논 이름
    [SerializeField]
    private Text subCannonNameNextText; //캐논 이름 (옆에 생겨남)
    [SerializeField]
    private Text subCannonNamePrevText; //캐논 이름 (전에 생겨남)

    [SerializeField]
    private Text fuelContentText; //강화 깊이x, 길이 변하지 않는 스테이터스 표시
    [SerializeField]
    private Text powerContentText; //강화 데미지, 캐논 길이 변하지 않는 스테이터스 표시
    [SerializeField]
    private Text buyInappPriceText; //인앱 가격
    [SerializeField]
    private Text buyGoldPriceText; //골드 가격
    [SerializeField]
    private Button buyGoldPriceButton; //골드 구매 버튼



    [Header("Submarine")]
    [SerializeField] private UI_Submarine uiSubmarine; //유아이 잠수함



    /// <summary>
    /// Canvas groups faded out by PlayerStateButtonOff while a popup is open, and faded back in by
    /// PlayerStateButtonOn after it closes.
    /// </summary>
    [SerializeField]
    private CanvasGroup[] mainUpgradeButtonList;


    [Header("Object")]
    [SerializeField] private GameObject rockObj; //자물쇠
    [SerializeField] private GameObject quadImagesObj; //무기 이미지 4개 오브젝트
    [SerializeField] private GameObject upgradeEffectObj; //무기 강화 후 이펙트
    [SerializeField] private GameObject inappButton;
    [SerializeField] private GameObject goldButton;


    [Header("Image")]
    [SerializeField] private Transform quadImagesTrans;
    /// <summary>
    /// Filled in Awake from quadImagesTrans's children, replacing whatever the Inspector held;
    /// index i is matched to cannonSortList[i] in ImageGridOn.
    /// </summary>
    [SerializeField] private Image[] quadImages; //무기 4개

    //-------------------------------

    [Header("Button")]
    [SerializeField, Header("ETC")] private Button powerButton; //공격력 업그레이드, 공격력 시전 움직임
    [SerializeField] private Button firerateButton; //공격 속도 업그레이드, 공격 속도 시전 움직임
    [SerializeField] private Button subfuelButton; //서브 연료 강화
    [SerializeField] private UI_AllPlaneGrid planeGrid;

    /// <summary>
    /// Cached prices written by the refresh methods and charged by the matching upgrade handlers;
    /// -1 means no price has been computed yet, and the handlers test for it before deducting.
    /// </summary>
    private int subFuelPrice = -1;
    private int mainFuelPrice = -1;
    private int powerPrice = -1;
    private int durationPrice = -1;
    private int firenumPrice = -1;
    /// <summary>
    /// True while the side-cannon popup is the last one opened, false after MainFuelUpgradeOn.
    /// UpgradePower, UpgradeLiveTime and UpgradeFireRateTime use it to pick the cannon data they
    /// check and upgrade.
    /// </summary>
    private bool isSubCannon;



    //--------------무기 강화-----------------

    public ESUBCANNON selectedSubCannon;    //현재 클릭된 서브캐논.




    void Awake()
    {
        // GetComponentsInChildren also returns an Image on quadImagesTrans itself if it has one,
        // and without the includeInactive argument it skips inactive children, so the array's
        // length and order follow the active hierarchy at Awake.
        quadImages = quadImagesTrans.GetComponentsInChildren<Image>();//자식 Image
    }



    void OnEnable()
    {
        // Each time the screen is enabled, the weapon popup is put back off-screen at x 1242 and
        // both popups are hidden, so the screen starts with both popups closed however it was
        // left.
        upgradePopupTrans.anchoredPosition3D = new Vector3(upgradePopupDefaultX, 0, 0);
        upgradePopupTrans.gameObject.SetActive(false);
        fuelPopupTrans.gameObject.SetActive(false);
        // Starting from the equipped cannon means the previous and next buttons cycle from it and
        // ImageGridOn highlights it.
        selectedSubCannon = PlayerInfo.Instance.myData.equippedSubCannon;
    }




    #region 무기 강화

    /// <summary>
    /// Opens the side-cannon popup for selectCannon: it slides in from x 1242 to 0 over 0.6 s while
    /// the title slides out to -1242 and is deactivated on arrival. The target must be stored
    /// before BuyPriceTextRefresh, SetUpgradeInfomation and ImageGridOn run, since all three read
    /// selectedSubCannon.
    /// </summary>
    public void UpgradeModeOn(bool isSubCannon, ESUBCANNON selectCannon)//무기 강화창 팝업
    {
        upgradePopupTrans.gameObject.SetActive(true);
        upgradePopupTrans.DOAnchorPosX(upgradePopupUpgradeMoveX, 0.6f);
        AudioManager.PlayButtonClick();
        selectedSubCannon = selectCannon;
        this.isSubCannon = isSubCannon;
        // An owned cannon only loses the lock. An unowned one shows the lock and the purchase
        // buttons, and the tutorial advances only on this branch.
        if (PlayerInfo.Instance.GetSubCannonHave(selectCannon))
        {
            rockObj.SetActive(false);
        }
        else
        {
            // In-app cannons show both buttons, with the gold button raised to y 272 so both fit;
            // gold-only cannons show just the gold button at y 197.
            if (PlayerInfo.Instance.GetSubCannonData(selectedSubCannon).isInappCannon)
            {
                inappButton.SetActive(true);
                goldButton.SetActive(true);
                (goldButton.transform as RectTransform).anchoredPosition3D = new Vector3(0, 272, 0);
            }
            else
            {
                goldButton.SetActive(true);
                inappButton.SetActive(false);
                (goldButton.transform as RectTransform).anchoredPosition3D = new Vector3(0, 197, 0);
            }
            rockObj.SetActive(true);
            //무기강화=> 구매버튼 클릭 => 선택된 무기가 보유중이면, 잠금장치 삭제
            // => 선택된 무기, 현재 적용무기와 같아짐 스크립트에서 수행
            //무기강화 => 이전, 이후 버튼 클릭 => 그 무기의 보유 유무에 따라, 잠금장치 생성, 삭제 판별
            UIManager.Instance.NextTutorials();
        }
        // Buy prices, level and price labels, and the grid highlight are all filled from the
        // stored target before the name label is set.
        BuyPriceTextRefresh();
        SetUpgradeInfomation(selectedSubCannon);
        ImageGridOn();

        subCannonNameText.text = PlayerInfo.Instance.GetSubCannonName(selectedSubCannon);

        uiSubmarine.RefreshSubCannon();


        upgradeTitleTrans.DOAnchorPosX(-upgradePopupDefaultX, 0.6f).OnComplete(() =>
        {
            upgradeTitleTrans.gameObject.SetActive(false);
        });


        // The player-state buttons stay hidden until UpgradeModeOffDirection runs after the
        // closing slide.
        PlayerStateButtonOff();
    }

    /// <summary>
    /// Closes the side-cannon popup: it slides back to 1242 over 0.4 s and is deactivated, with the
    /// player-state buttons restored, only when that tween completes. Meanwhile the title is
    /// reactivated and slides to 0 over 0.6 s. Passing tuto false closes without advancing the
    /// tutorial.
    /// </summary>
    public void UpgradeModeOff(bool tuto = true)
    {
        AudioManager.PlayButtonClick();

        if (tuto)
        {
            UIManager.Instance.NextTutorials();
        }
        //접혔던 타이틀 화면도 가운데에 오게
        upgradePopupTrans.DOAnchorPosX(upgradePopupDefaultX, 0.4f).OnComplete(() =>
        {
            UpgradeModeOffDirection();
        });
        // The title must be activated before its tween starts, because the completion callback in
        // UpgradeModeOn deactivated it.
        upgradeTitleTrans.gameObject.SetActive(true);
        upgradeTitleTrans.DOAnchorPosX(0, 0.6f);
    }
    private void UpgradeModeOffDirection()
    {
        PlayerStateButtonOn();
        upgradePopupTrans.gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the main-cannon popup. Clearing isSubCannon first makes the shared power, life-time
    /// and fire-rate handlers act on myData.cannonDefault until the side-cannon popup is opened
    /// again. The weapon image grid is hidden because it only applies to side cannons.
    /// </summary>
    public void MainFuelUpgradeOn()//연료 강화창 팝업
    {
        isSubCannon = false;
        SetUpgradeMainInfomation();
        ImageGridOff();
        subCannonNameText.text = "MAIN CANNON";
        fuelPopupTrans.gameObject.SetActive(true);
        fuelPopupTrans.DOAnchorPosX(upgradePopupUpgradeMoveX, 0.6f);
        // Runs after SetUpgradeMainInfomation, so fuelPriceText and mainFuelPrice end with the
        // main cannon's fuel values.
        RefreshUpgradeMainFuelText();

        upgradeTitleTrans.DOAnchorPosX(-upgradePopupDefaultX, 0.6f).OnComplete(() =>
        {
            upgradeTitleTrans.gameObject.SetActive(false);
        });

        PlayerStateButtonOff();
    }

    private void MainFuelUpgradeOnDirection()
    {
        downButtonTrans.gameObject.SetActive(false);
    }


    /// <summary>
    /// Mirror of UpgradeModeOff for the fuel popup, without the click sound or the tutorial step:
    /// it slides out to 1242 over 0.4 s, then deactivates and restores the player-state buttons.
    /// </summary>
    public void MainFuelUpgradeOff()
    {
        fuelPopupTrans.DOAnchorPosX(upgradePopupDefaultX, 0.4f).OnComplete(() =>
        {
            MainFuelUpgradeOffDirection();
        });
        upgradeTitleTrans.gameObject.SetActive(true);
        upgradeTitleTrans.DOAnchorPosX(0, 0.6f);
    }
    private void MainFuelUpgradeOffDirection()
    {
        PlayerStateButtonOn();
        fuelPopupTrans.gameObject.SetActive(false);
    }


    public void UpgradeMainFuel() //UPGRADE (연료강화버튼 누를 때)
    {
        // The cached price is taken only when it has been computed (it is not -1) and is
        // affordable; otherwise nothing is upgraded. The level is raised before the labels
        // refresh so that they show the new level.
        if (mainFuelPrice != -1 && mainFuelPrice <= PlayerInfo.Instance.myData.myCoin)
        {
            PlayerInfo.Instance.AddCoin(-mainFuelPrice);
        }
        else
        {
            return;
        }


        PlayerInfo.Instance.UpgradeMainFuel();

        RefreshUpgradeMainFuelText();
        // The effect plays only after an upgrade went through, since the unaffordable case
        // returned above.
        UpgradePartice();
    }

    /// <summary>
    /// Recomputes mainFuelPrice from cannonDefault's fuel level and refreshes the level labels. The
    /// price label shows MAX once level_fuel equals a nonzero level_max_fuel, and otherwise shows
    /// the price with group separators (12345 shows as 12,345 under an English culture). A cap of 0
    /// never counts as reached.
    /// </summary>
    private void RefreshUpgradeMainFuelText()
    {
        var data = PlayerInfo.Instance.myData.cannonDefault;
        mainFuelPrice = PriceCalculate(data.level_fuel, data.intervalPricePlusNum, data.intervalPrice, data.intervalPriceMultiple, data.startPrice);
        SetSubCannonUpgradeText(data);
        SetSubCannonUpgradeNextText(data);
        fuelPriceText.text = (data.level_max_fuel == data.level_fuel && data.level_max_fuel != 0) ? "MAX" : mainFuelPrice.ToString("N0");
    }


    /// <summary>
    /// Each group fades to alpha 0 over 0.3 s and is deactivated only in the tween's completion
    /// callback, so the fade stays visible.
    /// </summary>
    private void PlayerStateButtonOff()
    {
        //player 강화 가능 가격 이펙트 + 버튼 off
        foreach (var obj in mainUpgradeButtonList)
        {
            obj.DOFade(0f, 0.3f).OnComplete(() =>
            {
                obj.gameObject.SetActive(false);
            });
        }
    }


    /// <summary>
    /// Reactivation comes before the fade, because an inactive object shows nothing while it fades
    /// back to alpha 1.
    /// </summary>
    private void PlayerStateButtonOn()
    {
        foreach (var obj in mainUpgradeButtonList)
        {
            obj.gameObject.SetActive(true);
            obj.DOFade(1f, 0.3f);
        }
    }

    /// <summary>
    /// Raises fuel on the selected side cannon regardless of isSubCannon. At a nonzero cap it
    /// returns before any sound, charge or upgrade.
    /// </summary>
    public void UpgradeFuel()//연료 강화
    {
        var cannonData = PlayerInfo.Instance.GetSubCannonData(selectedSubCannon);
        if (cannonData.level_fuel >= cannonData.level_max_fuel && cannonData.level_max_fuel != 0)
        {
            return;
        }

        AudioManager.Instance.PlaySFX("ui_upgrade");

        if (subFuelPrice != -1 && subFuelPrice <= PlayerInfo.Instance.myData.myCoin)
        {
            PlayerInfo.Instance.AddCoin(-subFuelPrice);
        }


        PlayerInfo.Instance.UpgradeSubCannonFuel(selectedSubCannon);

        // Refreshing after the upgrade recomputes the labels and cached prices from the new level,
        // so the next tap is priced for the next level.
        SetUpgradeInfomation(selectedSubCannon);
        UpgradePartice();


        // Killing the running punch and resetting scale to one keeps rapid taps from starting a
        // new punch on an already enlarged scale, since DOPunchScale oscillates around the scale
        // it starts from.
        submarineStateTrans.DOKill();
        submarineStateTrans.localScale = Vector3.one;
        submarineStateTrans.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 0.2f, 2);

        fuelLevelText.transform.DOKill();
        fuelLevelText.transform.localScale = Vector3.one;
        fuelLevelText.transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 0.2f, 2);
    }

    public void UpgradePower()//공격 력 강화
    {
        // The cap check reads the same cannon data that the upgrade below writes, chosen by
        // isSubCannon.
        var cannonData = isSubCannon ? PlayerInfo.Instance.GetSubCannonData(selectedSubCannon) : PlayerInfo.Instance.myData.cannonDefault;
        if (cannonData.level_power >= cannonData.level_max_power && cannonData.level_max_power != 0)
        {
            return;
        }

        AudioManager.Instance.PlaySFX("ui_upgrade");

        if (powerPrice != -1 && powerPrice <= PlayerInfo.Instance.myData.myCoin)
        {
            PlayerInfo.Instance.AddCoin(-powerPrice);
        }


        // isSubCannon is set when a popup opens, so power goes to the main cannon or to the
        // selected side cannon depending on which popup was opened last.
        if (isSubCannon)
        {
            PlayerInfo.Instance.UpgradeSubCannonPower(selectedSubCannon);
            SetUpgradeInfomation(selectedSubCannon);
        }
        else
        {
            PlayerInfo.Instance.UpgradeMainCannonPower();
            SetUpgradeMainInfomation();
        }

        // Same kill, reset and punch sequence as in UpgradeFuel, applied to the state panel and
        // the power level label.
        submarineStateTrans.DOKill();
        submarineStateTrans.localScale = Vector3.one;
        submarineStateTrans.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 0.2f, 2);

        powerLevelText.transform.DOKill();
        powerLevelText.transform.localScale = Vector3.one;
        powerLevelText.transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 0.2f, 2);

        UpgradePartice();
    }

    /// <summary>
    /// Follows the same pattern as UpgradePower but plays no sound and no punch. No label in this
    /// class shows the life-time level; only durationPrice is cached for it.
    /// </summary>
    public void UpgradeLiveTime()//공격 지속 시간 강화
    {
        var cannonData = isSubCannon ? PlayerInfo.Instance.GetSubCannonData(selectedSubCannon) : PlayerInfo.Instance.myData.cannonDefault;
        if (cannonData.level_liveTime >= cannonData.level_max_liveTime && cannonData.level_max_liveTime != 0)
        {
            return;
        }

        if (durationPrice != -1 && durationPrice <= PlayerInfo.Instance.myData.myCoin)
        {
            PlayerInfo.Instance.AddCoin(-durationPrice);
        }


        if (isSubCannon)
        {
            PlayerInfo.Instance.UpgradeSubCannonLifeTime(selectedSubCannon);
            SetUpgradeInfomation(selectedSubCannon);
        }
        else
        {
            PlayerInfo.Instance.UpgradeMainCannonLifeTime();
            SetUpgradeMainInfomation();
        }

        UpgradePartice();
    }

    /// <summary>
    /// Fire rate is stored as level_fireNum and priced from it; only the fire-rate label punches
    /// here, not the state panel.
    /// </summary>
    public void UpgradeFireRateTime()//공격 시전 세기
    {
        var cannonData = isSubCannon ? PlayerInfo.Instance.GetSubCannonData(selectedSubCannon) : PlayerInfo.Instance.myData.cannonDefault;
        if (cannonData.level_fireNum >= cannonData.level_max_fireNum && cannonData.level_max_fireNum != 0)
        {
            return;
        }

        if (firenumPrice != -1 && firenumPrice <= PlayerInfo.Instance.myData.myCoin)
        {
            PlayerInfo.Instance.AddCoin(-firenumPrice);
        }

        if (isSubCannon)
        {
            PlayerInfo.Instance.UpgradeSubCannonFireRate(selectedSubCannon);
            SetUpgradeInfomation(selectedSubCannon);
        }
        else
        {
            PlayerInfo.Instance.UpgradeMainCannonFireRate();
            SetUpgradeMainInfomation();
        }

        fireNumLevelText.transform.DOKill();
        fireNumLevelText.transform.localScale = Vector3.one;
        fireNumLevelText.transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 0.2f, 2);

        UpgradePartice();
    }

    /// <summary>
    /// Spawns a copy of upgradeEffectObj under playerStateTrans at its local origin with unit
    /// scale. SetAsLastSibling puts it last among its siblings, so under a Canvas it draws over the
    /// earlier ones. Does nothing when no effect prefab is assigned.
    /// </summary>
    void UpgradePartice()
    {
        if (upgradeEffectObj != null)
        {
            GameObject newobj = Instantiate(upgradeEffectObj);
            if (newobj != null)
            {
                newobj.transform.SetParent(playerStateTrans);
                newobj.transform.localPosition = Vector3.zero;
                newobj.transform.localScale = Vector3.one;
                newobj.transform.SetAsLastSibling();
            }
        }
    }


    private void ImageGridOff()
    {
        if (quadImagesObj)
        {
            quadImagesObj.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the four-image grid and brightens the image whose cannonSortList entry is the selected
    /// cannon, dimming the rest to 30% gray with full alpha. Expects cannonSortList to have at
    /// least as many entries as quadImages.
    /// </summary>
    private void ImageGridOn()
    {
        if (quadImagesObj)
        {
            quadImagesObj.SetActive(true);
        }

        for (int i = 0; i < quadImages.Length; i++)
        {
            if(PlayerInfo.Instance.cannonSortList[i] == selectedSubCannon)
            {
                quadImages[i].color = Color.white; 
            }else
            {
                quadImages[i].color = new Color(0.3f, 0.3f, 0.3f, 1);
            }
        }
    }
    #endregion

    #region 캐논 이전 다음

    //캐논 이름 바꾸기, 시전 데미지, 가격
    public void SubCannonPrevButton()
    {
        // Blocks touch until AfterPrevDirection unblocks it after the 0.3 s name slide, so a
        // second press cannot start overlapping tweens.
        UIManager.Instance.TouchBlockOn();
        // -9 marks that the linear search did not find the selected cannon.
        int selectedSubCannonIndex = -9;
        //선택된 서브캐논 인덱스 구함
        for (int i = 0; i < PlayerInfo.Instance.cannonSortList.Count; i++)
        {
            if (PlayerInfo.Instance.cannonSortList[i] == selectedSubCannon)
            {
                selectedSubCannonIndex = i;
                break;
            }
        }


        //서브캐논 인덱스 바꿈.
        if (selectedSubCannonIndex <= 0 && selectedSubCannonIndex != -9)
        {
            // Wraps from the first entry to the last: with 12 entries, index 0 becomes 11, while
            // any other found index just steps back by one.
            selectedSubCannonIndex = PlayerInfo.Instance.cannonSortList.Count - 1;
        }
        else
        {
            selectedSubCannonIndex--;
        }

        selectedSubCannon = PlayerInfo.Instance.cannonSortList[selectedSubCannonIndex];




        // SetRelative makes the 1242 a displacement from the current x, pushing the centered name
        // off to the right while the previous cannon's label enters from the left.
        subCannonNameTrans.DOAnchorPosX(upgradePopupDefaultX, 0.3f).SetRelative();//서브캐논 이름 가운데 있는거 옆으로 가도록 함

        //서브캐논 이전 이름 생성.
        string nextName = PlayerInfo.Instance.GetSubCannonName(selectedSubCannon);
        subCannonNamePrevText.text = nextName;

        subCannonNamePrevTrans.gameObject.SetActive(true);
        Vector3 tempPos = subCannonNamePrevTrans.anchoredPosition3D;
        tempPos.x = -upgradePopupDefaultX;
        subCannonNamePrevTrans.anchoredPosition3D = tempPos; //밖에서 가운데로 오는 이유
        // When the incoming label reaches the center, AfterPrevDirection moves its text into the
        // main label and hides it.
        subCannonNamePrevTrans.DOAnchorPosX(0, 0.3f).OnComplete(
           () =>
           {
               AfterPrevDirection(nextName);
           });


        // The submarine preview and the grid highlight update at once; AfterPrevDirection
        // refreshes the preview again after the slide.
        uiSubmarine.RefreshSubCannon();
        ImageGridOn();
    }

    //캐논 이름 바꾸기, 시전 데미지, 가격
    public void SubCannonNextButton()
    {
        // Same flow as SubCannonPrevButton in the other direction: the centered name leaves to the
        // left and the next cannon's label enters from x 1242.
        UIManager.Instance.TouchBlockOn();
        int selectedSubCannonIndex = -9;
        for (int i = 0; i < PlayerInfo.Instance.cannonSortList.Count; i++)
        {
            if (PlayerInfo.Instance.cannonSortList[i] == selectedSubCannon)
            {
                selectedSubCannonIndex = i;
                break;
            }
        }
        Debug.Log(selectedSubCannonIndex);
        Debug.Log(selectedSubCannon);
        // The last index (Count - 1) wraps to 0: with 12 entries, 11 becomes 0 and 3 becomes 4.
        if (selectedSubCannonIndex >= PlayerInfo.Instance.cannonSortList.Count - 1 && selectedSubCannonIndex != -9)
        {
            selectedSubCannonIndex = 0;
        }
        else
        {
            selectedSubCannonIndex++;
        }

        selectedSubCannon = PlayerInfo.Instance.cannonSortList[selectedSubCannonIndex];
        Debug.Log(selectedSubCannon);
        subCannonNameTrans.DOAnchorPosX(-upgradePopupDefaultX, 0.3f).SetRelative();
        string nextName = PlayerInfo.Instance.GetSubCannonName(selectedSubCannon);
        subCannonNameNextText.text = nextName;

        subCannonNameNextTrans.gameObject.SetActive(true);
        Vector3 tempPos = subCannonNameNextTrans.anchoredPosition3D;
        tempPos.x = upgradePopupDefaultX;
        subCannonNameNextTrans.anchoredPosition3D = tempPos; //밖에서 가운데로 오는 이유
        subCannonNameNextTrans.DOAnchorPosX(0, 0.3f).OnComplete(
            () =>
            {
                AfterNextDirection(nextName);
            });

        uiSubmarine.RefreshSubCannon();
        ImageGridOn();
    }

    //무기강화=> 다음을 누름 => 오브젝트 자리 변경 => 세부스펙 변경
    void AfterNextDirection(string nextName)
    {
        // Kills the relative slide and snaps the main name label back to x 0 with the new name, so
        // the next swap starts from the center; the incoming label is then hidden again.
        subCannonNameTrans.DOKill();
        Vector3 tempPos = subCannonNameTrans.anchoredPosition3D;
        tempPos.x = 0;
        subCannonNameTrans.anchoredPosition3D = tempPos;

        subCannonNameText.text = nextName;

        subCannonNameNextTrans.gameObject.SetActive(false);
        // Labels and cached prices are filled only after the slide, so they change when the new
        // name lands.
        SetUpgradeInfomation(selectedSubCannon);
        uiSubmarine.RefreshSubCannon();

        CannonData cannonData = PlayerInfo.Instance.GetSubCannonData(selectedSubCannon);
        // Browsing to an owned cannon equips it immediately by writing myData.equippedSubCannon.
        // An unowned one shows the lock, the purchase buttons laid out as in UpgradeModeOn, and a
        // refreshed gold price.
        if (cannonData.cannon_have)
        {
            rockObj.SetActive(false);
            PlayerInfo.Instance.myData.equippedSubCannon = selectedSubCannon;
            //클릭 무기 바로 적용.그리고 선택된 무기로 적용.
        }
        else
        {
            if (cannonData.isInappCannon)
            {
                inappButton.SetActive(true);
                goldButton.SetActive(true);
                (goldButton.transform as RectTransform).anchoredPosition3D = new Vector3(0, 272, 0);
            }
            else
            {
                goldButton.SetActive(true);
                inappButton.SetActive(false);
                (goldButton.transform as RectTransform).anchoredPosition3D = new Vector3(0, 197, 0);
            }
            rockObj.SetActive(true);
            BuyPriceTextRefresh();
        }

        // Ends the touch block started by SubCannonNextButton.
        UIManager.Instance.TouchBlockOff();
    }


    //강화창 => 이전버튼 => 다음
    void AfterPrevDirection(string nextName)
    {
        // Same steps as AfterNextDirection, for the label that entered from the left.
        subCannonNameTrans.DOKill();
        Vector3 tempPos = subCannonNameTrans.anchoredPosition3D;
        tempPos.x = 0;
        subCannonNameTrans.anchoredPosition3D = tempPos;

        subCannonNameText.text = nextName;

        subCannonNamePrevTrans.gameObject.SetActive(false);
        SetUpgradeInfomation(selectedSubCannon);
        uiSubmarine.RefreshSubCannon();

        CannonData cannonData = PlayerInfo.Instance.GetSubCannonData(selectedSubCannon);
        if (cannonData.cannon_have)
        {
            rockObj.SetActive(false);
            PlayerInfo.Instance.myData.equippedSubCannon = selectedSubCannon;
            //클릭 무기 바로 적용.그리고 선택된 무기로 적용.
        }
        else
        {
            if (cannonData.isInappCannon)
            {
                inappButton.SetActive(true);
                goldButton.SetActive(true);
                (goldButton.transform as RectTransform).anchoredPosition3D = new Vector3(0, 272, 0);
            }
            else
            {
                goldButton.SetActive(true);
                inappButton.SetActive(false);
                (goldButton.transform as RectTransform).anchoredPosition3D = new Vector3(0, 197, 0);
            }
            rockObj.SetActive(true);
            BuyPriceTextRefresh();
        }

        // Ends the touch block started by SubCannonPrevButton.
        UIManager.Instance.TouchBlockOff();
    }


    #endregion
    #region 캐논 구입

    public void BuySubCannonInApp()
    {
        // Hands the purchase to IapManager with the selected cannon; this class changes neither
        // the lock nor the coins for it.
        IapManager.Instance.BuyPlane(selectedSubCannon);
    }

    public void BuySubCannonCoin()
    {
        // The price comes from the cannon's data, and an unaffordable cannon returns before the
        // tutorial advances.
        int buyPrice = PlayerInfo.Instance.GetSubCannonData(selectedSubCannon).buyPrice;
        if (buyPrice > PlayerInfo.Instance.myData.myCoin)
        {
            return;
        }

        UIManager.Instance.NextTutorials();
        // Coins are deducted, the lock hidden and the sound played only when PlayerInfo reports
        // that the purchase succeeded.
        if (PlayerInfo.Instance.BuySubCannonHave(selectedSubCannon))
        {
            PlayerInfo.Instance.AddCoin(-buyPrice);
            rockObj.SetActive(false);

            AudioManager.Instance.PlaySFX("ui_buy");
        }

        // The plane grid slots and this popup's labels are refreshed whether or not the purchase
        // went through.
        planeGrid.SlotRefresh();
        SetUpgradeInfomation(selectedSubCannon);
    }


    private void BuyPriceTextRefresh()
    {
        // A cannon costing more than the current coins gets a disabled gold button and dimmed
        // colors; a disabled Button component ignores clicks.
        var cannonData = PlayerInfo.Instance.GetSubCannonData(selectedSubCannon);
        if (cannonData.buyPrice > PlayerInfo.Instance.myData.myCoin)
        {
            buyGoldPriceButton.enabled = false;
            buyGoldPriceButton.GetComponent<Image>().color = myColor.GetColor(0, 86, 53);
            buyGoldPriceText.color = myColor.GetColor(135, 116, 0);
            // GetComponentInChildren finds the first Image under the price label, which is dimmed
            // along with the rest.
            buyGoldPriceText.GetComponentInChildren<Image>().color = myColor.GetColor(141, 141, 141);
        }
        else
        {
            buyGoldPriceButton.enabled = true;
            buyGoldPriceButton.GetComponent<Image>().color = myColor.GetColor(0, 255, 157);
            buyGoldPriceText.color = myColor.GetColor(255, 219, 0);
            buyGoldPriceText.GetComponentInChildren<Image>().color = Color.white;
        }


        // Gold shows with group separators. The in-app price is prefixed with a dollar sign and
        // always has two decimals, so 0.99 shows as $ 0.99 and 5 as $ 5.00.
        buyGoldPriceText.text = cannonData.buyPrice.ToString("N0");
        buyInappPriceText.text = "$ " + cannonData.inappPrice.ToString("F2");
    }

    #endregion





    #region 무기강화 이미지 부분
    /// <summary>
    /// Fills the level, next-level and price labels from myData.cannonDefault.
    /// RefreshUpgradeMainFuelText runs last, so fuelPriceText ends with its value and mainFuelPrice
    /// is cached.
    /// </summary>
    public void SetUpgradeMainInfomation()
    {
        SetSubCannonUpgradeText(PlayerInfo.Instance.myData.cannonDefault);
        SetSubCannonUpgradeNextText(PlayerInfo.Instance.myData.cannonDefault);
        SetSubCannonPriceText(PlayerInfo.Instance.myData.cannonDefault);
        RefreshUpgradeMainFuelText();
    }

    /// <summary>
    /// Stores cannonType as the selection, then fills the labels and cached prices from the myData
    /// field for that cannon; a value with no case leaves them as they were. The fuel and damage
    /// contents come from PlayerInfo accessors rather than those fields.
    /// </summary>
    public void SetUpgradeInfomation(ESUBCANNON cannonType)
    {
        selectedSubCannon = cannonType;

        switch (selectedSubCannon)
        {
            case ESUBCANNON.NORMAL:
                SetSubCannonUpgradeText(PlayerInfo.Instance.myData.subDefaultCannon);
                SetSubCannonUpgradeNextText(PlayerInfo.Instance.myData.subDefaultCannon);
                SetSubCannonPriceText(PlayerInfo.Instance.myData.subDefaultCannon);
                break;
            case ESUBCANNON.SPLASH:
                SetSubCannonUpgradeText(PlayerInfo.Instance.myData.subSplashCannon);
                SetSubCannonUpgradeNextText(PlayerInfo.Instance.myData.subSplashCannon);
                SetSubCannonPriceText(PlayerInfo.Instance.myData.subSplashCannon);
                break;
            case ESUBCANNON.GUIDE:
                SetSubCannonUpgradeText(PlayerInfo.Instance.myData.subGuideCannon);
                SetSubCannonUpgradeNextText(PlayerInfo.Instance.myData.subGuideCannon);
                SetSubCannonPriceText(PlayerInfo.Instance.myData.subGuideCannon);
                break;
            case ESUBCANNON.STRAIGHT:
                SetSubCannonUpgradeText(PlayerInfo.Instance.myData.subStraightCannon);
                SetSubCannonUpgradeNextText(PlayerInfo.Instance.myData.subStraightCannon);
                SetSubCannonPriceText(PlayerInfo.Instance.myData.subStraightCannon);
                break;
            case ESUBCANNON.ROTATE:
                SetSubCannonUpgradeText(PlayerInfo.Instance.myData.subRotateCannon);
                SetSubCannonUpgradeNextText(PlayerInfo.Instance.myData.subRotateCannon);
                SetSubCannonPriceText(PlayerInfo.Instance.myData.subRotateCannon);
                break;
            case ESUBCANNON.RUSH:
                SetSubCannonUpgradeText(PlayerInfo.Instance.myData.subRushCannon);
                SetSubCannonUpgradeNextText(PlayerInfo.Instance.myData.subRushCannon);
                SetSubCannonPriceText(PlayerInfo.Instance.myData.subRushCannon);
                break;
            case ESUBCANNON.V:
                SetSubCannonUpgradeText(PlayerInfo.Instance.myData.subVCannon);
                SetSubCannonUpgradeNextText(PlayerInfo.Instance.myData.subVCannon);
                SetSubCannonPriceText(PlayerInfo.Instance.myData.subVCannon);
                break;
            case ESUBCANNON.SHIELD:
                SetSubCannonUpgradeText(PlayerInfo.Instance.myData.subShieldCannon);
                SetSubCannonUpgradeNextText(PlayerInfo.Instance.myData.subShieldCannon);
                SetSubCannonPriceText(PlayerInfo.Instance.myData.subShieldCannon);
                break;
            case ESUBCANNON.BARRIER:
                SetSubCannonUpgradeText(PlayerInfo.Instance.myData.subBarrierCannon);
                SetSubCannonUpgradeNextText(PlayerInfo.Instance.myData.subBarrierCannon);
                SetSubCannonPriceText(PlayerInfo.Instance.myData.subBarrierCannon);
                break;
            case ESUBCANNON.SATELLITE:
                SetSubCannonUpgradeText(PlayerInfo.Instance.myData.subSatelliteCannon);
                SetSubCannonUpgradeNextText(PlayerInfo.Instance.myData.subSatelliteCannon);
                SetSubCannonPriceText(PlayerInfo.Instance.myData.subSatelliteCannon);
                break;
            case ESUBCANNON.LASER:
                SetSubCannonUpgradeText(PlayerInfo.Instance.myData.subLaserCannon);
                SetSubCannonUpgradeNextText(PlayerInfo.Instance.myData.subLaserCannon);
                SetSubCannonPriceText(PlayerInfo.Instance.myData.subLaserCannon);
                break;
            case ESUBCANNON.THUNDER:
                SetSubCannonUpgradeText(PlayerInfo.Instance.myData.subThunderCannon);
                SetSubCannonUpgradeNextText(PlayerInfo.Instance.myData.subThunderCannon);
                SetSubCannonPriceText(PlayerInfo.Instance.myData.subThunderCannon);
                break;
        }

        var fuel = PlayerInfo.Instance.GetSubCannonFuel(selectedSubCannon);
        var dmg = PlayerInfo.Instance.GetSubCannonDamage(selectedSubCannon);
        // Both values show one decimal, so a fuel of 12.34 reads 12.3L and a damage of 5 reads ATK
        // 5.0.
        fuelContentText.text = fuel.ToString("F1") + "L";
        powerContentText.text = "ATK " + dmg.ToString("F1");
    }




    /// <summary>
    /// Sums a per-level cost over the first level levels and adds startPrice. Levels are grouped
    /// into blocks of intervalPricePlusNum, and each level in block i costs intervalPrice times
    /// intervalPriceMultiple to the power i. For level 7, block size 3, interval 10, multiple 2 and
    /// start 100: block 0 adds 3*10=30, block 1 adds 3*20=60, and the partial block 2 adds
    /// (7%3=1)*40=40, giving 130+100=230. Level 0 and a block size of 0 both give startPrice.
    /// </summary>
    int PriceCalculate(int level, int intervalPricePlusNum, int intervalPrice, int intervalPriceMultiple, int startPrice)
    {
        int currentPrice = 0;
        if (intervalPricePlusNum != 0)
        {
            // Runs one pass per full block plus a final pass for the partial block, which adds
            // nothing when level is an exact multiple of the block size (level 6, block 3: passes
            // 0 and 1 are full, pass 2 adds 0).
            for (int i = 0; i <= level / intervalPricePlusNum; i++)
            {
                int newInterval = intervalPrice;
                // newInterval is intervalPrice multiplied i times by intervalPriceMultiple.
                for (int j = 0; j < i; j++)
                {
                    newInterval *= intervalPriceMultiple;
                }

                if (i == level / intervalPricePlusNum)
                {
                    currentPrice += (level % intervalPricePlusNum) * newInterval;
                }
                else
                {
                    currentPrice += newInterval * intervalPricePlusNum;
                }
            }
        }

        currentPrice += startPrice;
        return currentPrice;
    }

    /// <summary>
    /// Fuel, power, fire rate and life time all use the same price curve from the same CannonData
    /// and differ only in which level feeds it. The computed prices are cached in subFuelPrice,
    /// powerPrice, firenumPrice and durationPrice, and the upgrade handlers deduct those cached
    /// values. This must run after any level or coin change, or the handlers deduct a stale price.
    /// </summary>
    void SetSubCannonPriceText(CannonData data)
    {
        // Life time has no price label here, so only its cached price is updated.
        durationPrice = PriceCalculate(data.level_liveTime, data.intervalPricePlusNum, data.intervalPrice, data.intervalPriceMultiple, data.startPrice);

        // A reached nonzero cap shows MAX; a cap of 0 means the stat is never capped.
        if (data.level_max_fuel == data.level_fuel && data.level_max_fuel != 0)
        {
            fuelPriceText.text = "MAX";
        }
        else
        {
            int currentFuelPrice = 0;

            currentFuelPrice = PriceCalculate(data.level_fuel, data.intervalPricePlusNum, data.intervalPrice, data.intervalPriceMultiple, data.startPrice);

            subFuelPrice = currentFuelPrice;
            Button button = subfuelButton;
            // FindChild looks up a direct child named Image on the button; when it is absent, only
            // the button and the label are recolored.
            Transform trans = button.transform.FindChild("Image");
            Image image = null;
            if (trans)
            {
                image = trans.GetComponent<Image>();
            }

            // Affordability is judged against the coins at refresh time. Short of the price, the
            // button is disabled and it, the label and the icon are dimmed; otherwise they are
            // re-enabled at full color.
            if (PlayerInfo.Instance.myData.myCoin < currentFuelPrice)
            {
                button.enabled = false;
                button.targetGraphic.color = myColor.GetColor(0, 100, 62);
                fuelPriceText.color = myColor.GetColor(120, 103, 0);
                if (image)
                {
                    image.color = new Color(0.3f, 0.3f, 0.3f, 1);
                }
            }
            else
            {
                button.enabled = true;
                button.targetGraphic.color = myColor.GetColor(0, 255, 157);
                fuelPriceText.color = myColor.GetColor(255, 218, 0);
                if (image)
                {
                    image.color = Color.white;
                }
            }

            fuelPriceText.text = currentFuelPrice.ToString("N0");
        }

        // Power and fire rate repeat the fuel block, each with its own level, cap, button and
        // labels.
        if (data.level_max_power == data.level_power && data.level_max_power != 0)
        {
            powerPriceText.text = "MAX";
        }
        else
        {
            int currentPowerPrice = 0;
            currentPowerPrice = PriceCalculate(data.level_power, data.intervalPricePlusNum, data.intervalPrice, data.intervalPriceMultiple, data.startPrice);
            powerPrice = currentPowerPrice;
            Button button = powerButton;
            Transform trans = button.transform.FindChild("Image");
            Image image = null;
            if (trans)
            {
                image = trans.GetComponent<Image>();
            }

            if (PlayerInfo.Instance.myData.myCoin < currentPowerPrice)
            {
                button.enabled = false;
                button.targetGraphic.color = myColor.GetColor(0, 100, 62);
                powerPriceText.color = myColor.GetColor(120, 103, 0);
                if (image)
                {
                    image.color = new Color(0.3f, 0.3f, 0.3f, 1);
                }
            }
            else
            {
                button.enabled = true;
                button.targetGraphic.color = myColor.GetColor(0, 255, 157);
                powerPriceText.color = myColor.GetColor(255, 218, 0);
                if (image)
                {
                    image.color = Color.white;
                }
            }

            powerPriceText.text = currentPowerPrice.ToString("N0");
        }

        if (data.level_max_fireNum == data.level_fireNum && data.level_max_fireNum != 0)
        {
            fireNumPriceText.text = "MAX";
        }
        else
        {
            int currentfireNumPrice = 0;
            currentfireNumPrice = PriceCalculate(data.level_fireNum, data.intervalPricePlusNum, data.intervalPrice, data.intervalPriceMultiple, data.startPrice);
            firenumPrice = currentfireNumPrice;
            Button button = firerateButton;
            Transform trans = button.transform.FindChild("Image");
            Image image = null;
            if (trans)
            {
                image = trans.GetComponent<Image>();
            }

            if (PlayerInfo.Instance.myData.myCoin < currentfireNumPrice)
            {
                button.enabled = false;
                button.targetGraphic.color = myColor.GetColor(0, 100, 62);
                fireNumPriceText.color = myColor.GetColor(120, 103, 0);
                if (image)
                {
                    image.color = new Color(0.3f, 0.3f, 0.3f, 1);
                }
            }
            else
            {
                button.enabled = true;
                button.targetGraphic.color = myColor.GetColor(0, 255, 157);
                fireNumPriceText.color = myColor.GetColor(255, 218, 0);
                if (image)
                {
                    image.color = Color.white;
                }
            }

            fireNumPriceText.text = currentfireNumPrice.ToString("N0");
        }
    }

    /// <summary>
    /// Each stat label reads Lv. MAX when its level equals a nonzero cap, and the level number
    /// otherwise: level_fuel 5 with level_max_fuel 5 gives Lv. MAX, and with level_max_fuel 0 gives
    /// Lv. 5.
    /// </summary>
    void SetSubCannonUpgradeText(CannonData data)
    {
        if (data.level_max_fuel == data.level_fuel && data.level_max_fuel != 0)
        {
            fuelLevelText.text = "Lv. MAX";
        }
        else
        {
            fuelLevelText.text = "Lv. " + data.level_fuel.ToString();
        }

        if (data.level_max_power == data.level_power && data.level_max_power != 0)
        {
            powerLevelText.text = "Lv. MAX";
        }
        else
        {
            powerLevelText.text = "Lv. " + data.level_power.ToString();
        }

        if (data.level_max_fireNum == data.level_fireNum && data.level_max_fireNum != 0)
        {
            fireNumLevelText.text = "Lv. MAX";
        }
        else
        {
            fireNumLevelText.text = "Lv. " + data.level_fireNum.ToString();
        }
    }

    void SetSubCannonUpgradeNextText(CannonData data)
    {
        // The level after one more upgrade; "MAX" once that reaches a nonzero cap.
        fuelLevelNextText.text = (data.level_max_fuel != 0 && data.level_fuel + 1 >= data.level_max_fuel) ? "Lv. MAX" : "Lv. " + (data.level_fuel + 1);
        // For example, level_power 4 with level_max_power 5 shows Lv. MAX, and with a cap of 0
        // shows Lv. 5.
        powerLevelNextText.text = (data.level_max_power != 0 && data.level_power + 1 >= data.level_max_power) ? "Lv. MAX" : "Lv. " + (data.level_power + 1);
        fireNumLevelNextText.text = (data.level_max_fireNum != 0 && data.level_fireNum + 1 >= data.level_max_fireNum) ? "Lv. MAX" : "Lv. " + (data.level_fireNum + 1);
    }

    #endregion

}
