/*
 * Sells and restores the game's in-app products through Unity IAP, and writes what each purchase
 * unlocks into the player's saved data. One instance survives scene loads. Its Start registers
 * thirteen non-consumable products, and UnityPurchasing's callbacks then fill the two static store
 * handles that IsInitialized checks. The Buy methods map a button or cannon type to a product ID,
 * BuyProductID starts the purchase, and the store answers through ProcessPurchase or
 * OnPurchaseFailed. The loadingBlockOn and loadingBlockOff actions bracket each request, so a
 * caller can block input until an answer, a restore callback or a timer arrives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using System;

public class IapManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Product IDs are set in the Inspector. Each string serves as both the generic ID and the
    /// Google Play ID, and it must equal the purchased ID exactly, because ProcessPurchase compares
    /// them ordinally and case-sensitively.
    /// </summary>
    [Header("etc")]
    public string inapp_coinx2;
    public string inapp_no_ads;
    public string inapp_slot_unlock;

    [Header("get Plane")]
    public string inapp_get_splash   ;
    public string inapp_get_shield   ;
    public string inapp_get_guide    ;
    public string inapp_get_dash     ;
    public string inapp_get_barrier  ;
    public string inapp_get_satellite ;
    public string inapp_get_straight  ;
    public string inapp_get_lightning  ;

    [Header("package")]
    public string inapp_package_01  ;
    public string inapp_package_02  ;

    /// <summary>
    /// Both store handles are static, so they outlive this component and any duplicate of it. They
    /// stay null until OnInitialized runs and are cleared again in OnApplicationQuit.
    /// </summary>
    private static IStoreController m_StoreController;          // 구매과정을 제어하는 함수를 제공합니다.
    private static IExtensionProvider m_StoreExtensionProvider; // 구입과정을 제어하는 플랫폼 전용 기능을 제공합니다.

    /// <summary>
    /// Singleton reference, set by the first instance to run Awake.
    /// </summary>
    private static IapManager sInstance = null;

    public static IapManager Instance
    {
        get
        {
            return sInstance;
        }

        private set
        {
        }
    }

    /// <summary>
    /// Optional callbacks a UI can assign to show and hide a blocking overlay. Every call site
    /// null-checks them, so leaving either one unset only skips the overlay.
    /// </summary>
    public Action loadingBlockOn;
    public Action loadingBlockOff;

    private void Awake()
    {
        // The first instance keeps itself across scene loads. Any later copy, such as one placed
        // in a reloaded scene, destroys its own GameObject, so only one listener handles the store
        // callbacks.
        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void Start()
    {
        // This checks the static controller, so an instance created after the first one was
        // destroyed does not initialize again while the store is already running.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            Debug.Log("init return");
            return;
        }

        // Every product is NonConsumable, so the store records ownership and it can be restored.
        // Each product maps the same string to the GooglePlay store.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(inapp_coinx2, ProductType.NonConsumable, new IDs{
            {inapp_coinx2, GooglePlay.Name},
        });
        builder.AddProduct(inapp_no_ads, ProductType.NonConsumable, new IDs{
            {inapp_no_ads, GooglePlay.Name},
        });
        builder.AddProduct(inapp_slot_unlock, ProductType.NonConsumable, new IDs{
            {inapp_slot_unlock, GooglePlay.Name},
        });
        builder.AddProduct(inapp_get_splash, ProductType.NonConsumable, new IDs{
            {inapp_get_splash, GooglePlay.Name},
        });
        builder.AddProduct(inapp_get_shield, ProductType.NonConsumable, new IDs{
            {inapp_get_shield, GooglePlay.Name},
        });
        builder.AddProduct(inapp_get_guide, ProductType.NonConsumable, new IDs{
            {inapp_get_guide, GooglePlay.Name},
        });
        builder.AddProduct(inapp_get_dash, ProductType.NonConsumable, new IDs{
            {inapp_get_dash, GooglePlay.Name},
        });
        builder.AddProduct(inapp_get_barrier, ProductType.NonConsumable, new IDs{
            {inapp_get_barrier, GooglePlay.Name},
        });
        builder.AddProduct(inapp_get_satellite, ProductType.NonConsumable, new IDs{
            {inapp_get_satellite, GooglePlay.Name},
        });
        builder.AddProduct(inapp_get_straight, ProductType.NonConsumable, new IDs{
            {inapp_get_straight, GooglePlay.Name},
        });
        builder.AddProduct(inapp_get_lightning, ProductType.NonConsumable, new IDs{
            {inapp_get_lightning, GooglePlay.Name},
        });
        builder.AddProduct(inapp_package_01, ProductType.NonConsumable, new IDs{
            {inapp_package_01, GooglePlay.Name},
        });
        builder.AddProduct(inapp_package_02, ProductType.NonConsumable, new IDs{
            {inapp_package_02, GooglePlay.Name},
        });

        builder.Configure<IGooglePlayConfiguration>().SetPublicKey(
            "YOUR_GOOGLE_PLAY_PUBLIC_KEY");
        // Initialization is asynchronous: the call returns at once, and the store later calls
        // OnInitialized or OnInitializeFailed on this listener. A purchase requested before then
        // fails in BuyProductID with the not-initialized message.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Both handles are required; OnInitialized sets them together.
    /// </summary>
    private bool IsInitialized()
    {
        Debug.Log("m_StoreExtensionProvider : " + (m_StoreController != null));
        Debug.Log("m_StoreExtensionProvider : " + (m_StoreExtensionProvider != null));
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    // 상품 구매
    public void BuyCoinx2()
    {
        BuyProductID(inapp_coinx2);
    }

    public void BuyNoADS()
    {
        BuyProductID(inapp_no_ads);
    }

    public void BuySlotUnLock()
    {
        BuyProductID(inapp_slot_unlock);
    }

    public void BuyPackage01(){
        BuyProductID(inapp_package_01);
    }

    public void BuyPackage02(){
        BuyProductID(inapp_package_02);
    }

    /// <summary>
    /// Maps the cannon enum to its product, with RUSH buying the dash product and THUNDER the
    /// lightning one. An enum value without a case does nothing, and it does not even show the
    /// loading block.
    /// </summary>
    public void BuyPlane(ESUBCANNON turretType)
    {

        switch (turretType)
        {
            case ESUBCANNON.SPLASH:
                BuyProductID(inapp_get_splash);
                break;
            case ESUBCANNON.SHIELD:
                BuyProductID(inapp_get_shield);
                break;
            case ESUBCANNON.GUIDE:
                BuyProductID(inapp_get_guide);
                break;
            case ESUBCANNON.RUSH:
                BuyProductID(inapp_get_dash);
                break;
            case ESUBCANNON.BARRIER:
                BuyProductID(inapp_get_barrier);
                break;
            case ESUBCANNON.SATELLITE:
                BuyProductID(inapp_get_satellite);
                break;
            case ESUBCANNON.STRAIGHT:
                BuyProductID(inapp_get_straight);
                break;
            case ESUBCANNON.THUNDER:
                BuyProductID(inapp_get_lightning);
                break;
        }
    }

    /// <summary>
    /// Shows the loading block first and hides it again on each early failure. When a purchase
    /// actually starts, the block stays up until the store calls ProcessPurchase or
    /// OnPurchaseFailed.
    /// </summary>
    void BuyProductID(string productId)
    {
        if (loadingBlockOn != null)
            loadingBlockOn();

        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);
            // Guards against a product missing from the configured catalog or one the store does
            // not offer for sale.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                if (loadingBlockOff != null)
                    loadingBlockOff();

                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");

            if (loadingBlockOff != null)
                loadingBlockOff();
        }
    }

    // 구입 내역 복원
    public void RestorePurchases()
    {
        if (loadingBlockOn != null)
            loadingBlockOn();

        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");

            if (loadingBlockOff != null)
                loadingBlockOff();

            return;
        }

        // Only Apple platforms restore here, through RestoreTransactions; other platforms hide the
        // block and log. In Unity IAP, restored products arrive through ProcessPurchase like new
        // purchases, and that path re-grants them, while this callback only reports whether the
        // request finished.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                // A true result plays the purchase sound and refreshes the in-app UI even when
                // nothing was restored, as the log above says. Both outcomes hide the block.
                if (result)
                {

                    AudioManager.Instance.PlaySFX("ui_inapp_buy");
                    Debug.Log("****************\t\t\tRestore Successsss\t\t\t****************");
                    UIManager.Instance.CheckInapp();

                    if (loadingBlockOff != null)
                        loadingBlockOff();
                }
                else
                {
                    Debug.Log("****************\t\t\tRestore Failedddddd\t\t\t****************");

                    if (loadingBlockOff != null)
                        loadingBlockOff();

                }
            });
        }
        else
        {
            if (loadingBlockOff != null)
                loadingBlockOff();

            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    /// <summary>
    /// Restores nothing. It shows the block, starts the coroutine that hides it after one second,
    /// and returns whether the store is initialized. The timer hides the block whatever value is
    /// returned.
    /// </summary>
    public bool RestoreCheck(){
        
        if (loadingBlockOn != null)
            loadingBlockOn();

        StartCoroutine(RestoreCheckDirection());
        
        bool returnValue = false;

        if (IsInitialized())
            returnValue = true;

        return returnValue;
    }

    IEnumerator RestoreCheckDirection(){
        // WaitForSeconds counts scaled time, so a timeScale of 0 keeps the block up until time
        // runs again.
        yield return new WaitForSeconds(1f);
        if (loadingBlockOff != null)
            loadingBlockOff();
    }

    //  구입 초기화에 성공
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Stores the handles that the Buy and Restore methods need, which makes IsInitialized
        // return true.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    // 구입 초기화에 실패
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Hides any block a caller left up. The store stays uninitialized, so later purchase
        // attempts fail in BuyProductID.
        if (loadingBlockOff != null)
            loadingBlockOff();

        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    // 상품 구매시
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Matches the purchased ID against each configured ID in turn, and the first match wins.
        // If two Inspector fields held the same ID, only the earlier branch would grant. Each
        // branch sets its flag and calls SaveData straight away.
        bool isBuySuccess = true;

        if (String.Equals(args.purchasedProduct.definition.id, inapp_coinx2, StringComparison.Ordinal))
        {
            PlayerInfo.Instance.myData.isCoinX2 = true;
            PlayerInfo.Instance.SaveData();
            Debug.Log(args.purchasedProduct.definition.id + " Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, inapp_no_ads, StringComparison.Ordinal))
        {
            PlayerInfo.Instance.myData.isRemoveAds = true;
            PlayerInfo.Instance.SaveData();
            Debug.Log(args.purchasedProduct.definition.id + " Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, inapp_slot_unlock, StringComparison.Ordinal))
        {
            // Sets the equip count to 4 rather than adding to it, so a repeated or restored
            // purchase still leaves it at 4. SlotPopupOff then closes the slot popup.
            PlayerInfo.Instance.myData.subCanEquipCount = 4;
            PlayerInfo.Instance.SaveData();
            UIManager.Instance.SlotPopupOff();
            Debug.Log(args.purchasedProduct.definition.id + " Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, inapp_get_splash, StringComparison.Ordinal))
        {
            PlayerInfo.Instance.myData.subSplashCannon.cannon_have = true;
            PlayerInfo.Instance.SaveData();
            Debug.Log(args.purchasedProduct.definition.id + " Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, inapp_get_shield, StringComparison.Ordinal))
        {
            PlayerInfo.Instance.myData.subShieldCannon.cannon_have = true;
            PlayerInfo.Instance.SaveData();
            Debug.Log(args.purchasedProduct.definition.id + " Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, inapp_get_guide, StringComparison.Ordinal))
        {
            PlayerInfo.Instance.myData.subGuideCannon.cannon_have = true;
            PlayerInfo.Instance.SaveData();
            Debug.Log(args.purchasedProduct.definition.id + " Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, inapp_get_dash, StringComparison.Ordinal))
        {
            PlayerInfo.Instance.myData.subRushCannon.cannon_have = true;
            PlayerInfo.Instance.SaveData();
            Debug.Log(args.purchasedProduct.definition.id + " Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, inapp_get_barrier, StringComparison.Ordinal))
        {
            PlayerInfo.Instance.myData.subBarrierCannon.cannon_have = true;
            PlayerInfo.Instance.SaveData();
            Debug.Log(args.purchasedProduct.definition.id + " Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, inapp_get_satellite, StringComparison.Ordinal))
        {
            PlayerInfo.Instance.myData.subSatelliteCannon.cannon_have = true;
            PlayerInfo.Instance.SaveData();
            Debug.Log(args.purchasedProduct.definition.id + " Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, inapp_get_straight, StringComparison.Ordinal))
        {
            PlayerInfo.Instance.myData.subStraightCannon.cannon_have = true;
            PlayerInfo.Instance.SaveData();
            Debug.Log(args.purchasedProduct.definition.id + " Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, inapp_get_lightning, StringComparison.Ordinal))
        {
            PlayerInfo.Instance.myData.subThunderCannon.cannon_have = true;
            PlayerInfo.Instance.SaveData();
            Debug.Log(args.purchasedProduct.definition.id + " Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, inapp_package_01, StringComparison.Ordinal))
        {
            // The first package grants the splash, shield, guide and rush cannons, the same flags
            // the four single products set. Setting an already owned flag to true again changes
            // nothing.
            PlayerInfo.Instance.myData.subSplashCannon.cannon_have = true;
            PlayerInfo.Instance.myData.subShieldCannon.cannon_have = true;
            PlayerInfo.Instance.myData.subGuideCannon.cannon_have = true;
            PlayerInfo.Instance.myData.subRushCannon.cannon_have = true;
            PlayerInfo.Instance.SaveData();
            Debug.Log(args.purchasedProduct.definition.id + " Buy Success");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, inapp_package_02, StringComparison.Ordinal))
        {
            // The second package grants the other four cannons: barrier, satellite, straight and
            // thunder.
            PlayerInfo.Instance.myData.subBarrierCannon.cannon_have = true;
            PlayerInfo.Instance.myData.subSatelliteCannon.cannon_have = true;
            PlayerInfo.Instance.myData.subStraightCannon.cannon_have = true;
            PlayerInfo.Instance.myData.subThunderCannon.cannon_have = true;
            PlayerInfo.Instance.SaveData();
            Debug.Log(args.purchasedProduct.definition.id + " Buy Success");
        }
        else
        {
            // An ID that matches no field grants nothing and skips the sound, but it still reaches
            // the Complete return below.
            isBuySuccess = false;
            Debug.Log("PURCHASE FAILED");
        }

        if (loadingBlockOff != null)
            loadingBlockOff();

        if (isBuySuccess)
            AudioManager.Instance.PlaySFX("ui_inapp_purchase");

        // CheckInapp runs after every purchase callback, whether it succeeded or not, so the UI
        // can refresh from the saved flags.
        UIManager.Instance.CheckInapp();

        // The only return value is Complete, which tells the store the transaction is finished.
        // The grants and SaveData above must therefore have run before this line.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Only hides the block. The product and reason are not used, and unlike ProcessPurchase it
    /// does not refresh the UI.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("OnPurchaseFailed");
        if (loadingBlockOff != null)
            loadingBlockOff();

    }

    void OnApplicationQuit()
    {
        // Clears the static handles so the next session has to initialize again. This matters in
        // the editor, where statics can persist between play sessions.
        m_StoreController = null;
        m_StoreExtensionProvider = null;
    }
}
