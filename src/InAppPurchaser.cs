using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class InAppPurchaser : MonoBehaviour, IStoreListener
{
    public static InAppPurchaser Instance = null;

    /// <summary>
    /// These are static, so every InAppPurchaser shares one initialized store, and later instances
    /// skip setup.
    /// </summary>
    private static IStoreController storeController;
    private static IExtensionProvider extensionProvider;

    private const string ID_GemGoodsA = "pier.calberix.vivabus.gemgoodsa";
    private const string ID_GemGoodsB = "pier.calberix.vivabus.gemgoodsb";
    private const string ID_GemGoodsC = "pier.calberix.vivabus.gemgoodsc";
    private const string ID_GemGoodsD = "pier.calberix.vivabus.gemgoodsd";
    private const string ID_BeginnerPackage = "pier.calberix.vivabus.beginnerpackage";

    private static Action<bool> gk;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        InitializePurchasing();
    }

    private bool IsInitialized()
    {
        // Both fields are set only in OnInitialized, so purchases and restores are refused until
        // that callback has run.
        return (storeController != null && extensionProvider != null);
    }


    public void InitializePurchasing()
    {
        // Once the store is up, a second call adds no products and does not initialize again.
        if (IsInitialized())
        {
            return;
        }

        var module = StandardPurchasingModule.Instance();
        var builder = ConfigurationBuilder.Instance(module);

        // The same product ID is registered for both stores, so ProcessPurchase can match on
        // definition.id on either platform.
        builder.AddProduct(ID_GemGoodsA, ProductType.Consumable,
            new IDs()
            {
                { ID_GemGoodsA, AppleAppStore.Name },
                { ID_GemGoodsA, GooglePlay.Name },
            });

        builder.AddProduct(ID_GemGoodsB, ProductType.Consumable,
            new IDs()
            {
                { ID_GemGoodsB, AppleAppStore.Name },
                { ID_GemGoodsB, GooglePlay.Name },
            });

        builder.AddProduct(ID_GemGoodsC, ProductType.Consumable,
            new IDs()
            {
                { ID_GemGoodsC, AppleAppStore.Name },
                { ID_GemGoodsC, GooglePlay.Name },
            });

        builder.AddProduct(ID_GemGoodsD, ProductType.Consumable,
            new IDs()
            {
                { ID_GemGoodsD, AppleAppStore.Name },
                { ID_GemGoodsD, GooglePlay.Name },
            });

        // Registered as consumable like the gem packs, so every delivery of it runs the beginner
        // branch in ProcessPurchase again.
        builder.AddProduct(ID_BeginnerPackage, ProductType.Consumable,
            new IDs()
            {
                { ID_BeginnerPackage, AppleAppStore.Name },
                { ID_BeginnerPackage, GooglePlay.Name },
            });

        // Setup runs asynchronously, and the outcome arrives in OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyGemGoodsA()
    {
        BuyGemGoods(CommonEnum.CashGoodsType.GemGoodsA);

    }

    public void BuyGemGoodsB()
    {
        BuyGemGoods(CommonEnum.CashGoodsType.GemGoodsB);
    }

    public void BuyGemGoodsC()
    {
        BuyGemGoods(CommonEnum.CashGoodsType.GemGoodsC);
    }

    public void BuyGemGoodsD()
    {
        BuyGemGoods(CommonEnum.CashGoodsType.GemGoodsD);
    }

    public void BuyBeginnerPackage()
    {
        BuyGemGoods(CommonEnum.CashGoodsType.BeginnerPackage);
    }

    private void BuyGemGoods(CommonEnum.CashGoodsType _type)
    {
        string product_id = string.Empty;
        // A type with no mapped product ID returns here without logging or buying.
        switch (_type)
        {
            case CommonEnum.CashGoodsType.GemGoodsA:
                product_id = ID_GemGoodsA;
                break;
            case CommonEnum.CashGoodsType.GemGoodsB:
                product_id = ID_GemGoodsB;
                break;
            case CommonEnum.CashGoodsType.GemGoodsC:
                product_id = ID_GemGoodsC;
                break;
            case CommonEnum.CashGoodsType.GemGoodsD:
                product_id = ID_GemGoodsD;
                break;
            case CommonEnum.CashGoodsType.BeginnerPackage:
                product_id = ID_BeginnerPackage;
                break;
            default:
                return;
        }


        try
        {
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
                Product product = storeController.products.WithID(product_id);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    UILog.AddText(
	                    string.Format(
		                    "Unity InAppPurchase : Purchasing product asychronously: '{0}'",
		                    product.definition.id));                   // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                    storeController.InitiatePurchase(product);
                }
                // Otherwise ...
                else
                {
                    // ... report the product look-up failure situation  
                    UILog.AddText(
                        "Unity InAppPurchase : BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet.
                UILog.AddText("Unity InAppPurchase : BuyProductID FAIL. Not initialized.");
            }
        }
        // Complete the unexpected exception handling ...
        catch (Exception e)
        {
            // ... by reporting any unexpected exception for later diagnosis.
            UILog.AddText("Unity InAppPurchase : BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }


    // Restore purchases previously made by this customer. Only Apple platforms need an explicit restore.
    public void RestorePurchase()
    {
        if (!IsInitialized())
        {
            UILog.AddText("Unity InAppPurchase : RestorePurchases FAIL. Not initialized.");
            return;
        }

        // We are not running on an Apple device. No work is necessary to restore purchases.
        if (Application.platform != RuntimePlatform.IPhonePlayer &&
            Application.platform != RuntimePlatform.OSXPlayer)
        {
            UILog.AddText("Unity InAppPurchase : RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            return;
        }

        UILog.AddText("Unity InAppPurchase : RestorePurchases started ...");

        // Fetch the Apple store-specific subsystem.
        var apple = extensionProvider.GetExtension<IAppleExtensions>();
        // Begin the asynchronous process of restoring purchases. 
        // Expect a confirmation response in the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.

            apple.RestoreTransactions(
                result =>
                {
                    // The result only says whether the restore request finished, and restored
                    // items arrive through ProcessPurchase.
                    UILog.AddText("Unity InAppPurchase : RestorePurchases continuing: " + result +
                                  ". If no further messages, no purchases available to restore.");
                    // no further work needed
                });
    }


    // Invoked once we are finished initializing the Unity IAP system.
    // Here we store our controller and extension provider.
    public void OnInitialized(IStoreController sc, IExtensionProvider ep)
    {
        UILog.AddText("Unity InAppPurchase : OnInitialized : PASS");

        // Store Controller ...
        storeController = sc;

        // Extension Provider ...
        extensionProvider = ep;
    }


    // Invoked when the initialization process has failed.
    public void OnInitializeFailed(InitializationFailureReason reason)
    {
        UILog.AddText("Unity InAppPurchase : OnInitializeFailed InitializationFailureReason:" + reason);
    }


    // Confirm a successful purchase: credit the purchased goods and mark the transaction complete.
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        UILog.AddText(
            string.Format("Unity InAppPurchase : ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));


        // An unmatched ID credits nothing, but it still refreshes the top menu and returns
        // Complete.
        switch (args.purchasedProduct.definition.id)
        {
            case ID_GemGoodsA:
                // Gems are added to LocalInfo before the reward UI is shown, so the UI can already
                // read the new total.
                LocalInfo.myGem += RuleInfo.GEM_GOODSA_COUNT;
                CommonUIRoot.Instance.kReward.GainGemGoodsReward(CommonEnum.CashGoodsType.GemGoodsA, RuleInfo.GEM_GOODSA_COUNT);

                break;
            case ID_GemGoodsB:
                LocalInfo.myGem += RuleInfo.GEM_GOODSB_COUNT;
                CommonUIRoot.Instance.kReward.GainGemGoodsReward(CommonEnum.CashGoodsType.GemGoodsB, RuleInfo.GEM_GOODSB_COUNT);

                break;
            case ID_GemGoodsC:
                LocalInfo.myGem += RuleInfo.GEM_GOODSC_COUNT;
                CommonUIRoot.Instance.kReward.GainGemGoodsReward(CommonEnum.CashGoodsType.GemGoodsC, RuleInfo.GEM_GOODSC_COUNT);
                break;
            case ID_GemGoodsD:
                LocalInfo.myGem += RuleInfo.GEM_GOODSD_COUNT;
                CommonUIRoot.Instance.kReward.GainGemGoodsReward(CommonEnum.CashGoodsType.GemGoodsD, RuleInfo.GEM_GOODSD_COUNT);

                break;
            case ID_BeginnerPackage:

                // The beginner package also turns ads off and credits gems through
                // GainFreeRewardGem instead of GainGemGoodsReward.
                LocalInfo.noAd = true;

                LocalInfo.myGem += RuleInfo.BEGINNER_PACKAGE_GEM_REWARD;
                CommonUIRoot.Instance.kReward.GainFreeRewardGem(RuleInfo.BEGINNER_PACKAGE_GEM_REWARD);
                LobbyUIRoot.Instance.kMainMenu.HidePackageButton();
                break;
        }

        // Refreshes the top menu after every purchase so it shows the updated gem count.
        LobbyUIRoot.Instance.kTopMenu.Refresh();

        // Complete tells Unity IAP that the transaction is finished and is not delivered again, so
        // the goods must be credited above first.
        return PurchaseProcessingResult.Complete;
    }


    // Invoked when a purchase has failed.
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        UILog.AddText(
           string.Format(
               "Unity InAppPurchase : OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
               product.definition.storeSpecificId,
               failureReason));
    }
}
