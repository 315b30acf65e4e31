/*
 * Sets up Unity IAP with a fixed catalogue of coin, gem, pet and pack products, starts purchases
 * and grants their rewards. An instance survives scene loads through a static singleton check in
 * Awake. Start then calls Init, which registers each product id and hands this object to
 * UnityPurchasing.Initialize; the OnInitialized callback fills the static controller and extension
 * provider, and every static helper checks these through IsInitialized. Buy and ConsumedProduct
 * start a purchase by id, and the store then calls ProcessPurchase. ProcessPurchase validates the
 * receipt and, when it is valid, passes the product id to BuySuccess, which updates GameManager's
 * static totals and levels before saving.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using DG.Tweening;

public class InappController : MonoBehaviour, IStoreListener
{

    #region Non-Consumable
    /// <summary>
    /// Holds the first instance to reach Awake; any later copy destroys its own GameObject, so one
    /// listener persists across scenes.
    /// </summary>
    private static InappController singleton;
    static bool created = false;
    /// <summary>
    /// Static, and set only in OnInitialized. It stays null until the store finishes initializing,
    /// and Start and IsInitialized both test for that.
    /// </summary>
    public static IStoreController m_StoreController;
    public static IExtensionProvider m_StoreExtensionProvider;


    /// <summary>
    /// Store product ids. Each constant is also a case label in BuySuccess, so the id given to
    /// AddProduct, Buy and BuySuccess must match exactly for a reward to be granted.
    /// </summary>
    public const string
    coin_30000 = "com.mirorex.stickman.ghost2.pay.10000gold",
    coin_180000 = "com.mirorex.stickman.ghost2.pay.60000gold",
    coin_400000 = "com.mirorex.stickman.ghost2.pay.135000gold",
    coin_1000000 = "com.mirorex.stickman.ghost2.pay.300000gold",
    gem_150 = "com.mirorex.stickman.ghost2.pay.100diamond",
    gem_900 = "com.mirorex.stickman.ghost2.pay.600diamond",
    gem_2000 = "com.mirorex.stickman.ghost2.pay.1350diamond",
    gem_4500 = "com.mirorex.stickman.ghost2.pay.3000diamond",
    pet_robo = "com.mirorex.stickman.ghost2.pay.pet",
    pack_1 = "com.mirorex.stickman.ghost2.pay.starterpack",
    pack_2 = "com.mirorex.stickman.ghost2.pay.sniperpack",
    pack_3 = "com.mirorex.stickman.ghost2.pay.ninjapack",
    pack_4 = "com.mirorex.stickman.ghost2.pay.warriorpack",
    pack_5 = "com.mirorex.stickman.ghost2.pay.guitarpack",
    pack_6 = "com.mirorex.stickman.ghost2.pay.hammerpack";
    #endregion

    public const string leaderboardID = "YOUR_LEADERBOARD_ID";

    public static bool _isInit = false;

    private void Awake()
    {
        #region Non-Consumable
        // A copy arriving with a reloaded scene removes itself, keeping the first instance and its
        // store registration.
        if (singleton != null)
        {
            Destroy(gameObject);
        }
        else
        {
            singleton = this;
            DontDestroyOnLoad(gameObject);
        }
        #endregion
    }

    void Start()
    {
        #region Non-Consumable
        // Skips initialization when a controller already exists, since the controller is static
        // and shared by all instances.
        if (m_StoreController == null)
        {
            Init();
        }
        #endregion
    }

    #region Non-Consumable
    public delegate void BuyIAPSuccess(int type);
    public static event BuyIAPSuccess BuySuccessfully;
    #region StoreController
    /// <summary>
    /// Registers every product with its type and starts initialization asynchronously. Completion
    /// arrives later through OnInitialized or OnInitializeFailed on this object, so a purchase
    /// cannot start before then.
    /// </summary>
    public void Init()
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(coin_30000, ProductType.Consumable);
        builder.AddProduct(coin_180000, ProductType.Consumable);
        builder.AddProduct(coin_400000, ProductType.Consumable);
        builder.AddProduct(coin_1000000, ProductType.Consumable);
        builder.AddProduct(gem_150, ProductType.Consumable);
        builder.AddProduct(gem_900, ProductType.Consumable);
        builder.AddProduct(gem_2000, ProductType.Consumable);
        builder.AddProduct(gem_4500, ProductType.Consumable);
        // The pet and the six packs are registered as one-time purchases, while the eight currency
        // products above can be bought repeatedly.
        builder.AddProduct(pet_robo, ProductType.NonConsumable);
        builder.AddProduct(pack_1, ProductType.NonConsumable);
        builder.AddProduct(pack_2, ProductType.NonConsumable);
        builder.AddProduct(pack_3, ProductType.NonConsumable);
        builder.AddProduct(pack_4, ProductType.NonConsumable);
        builder.AddProduct(pack_5, ProductType.NonConsumable);
        builder.AddProduct(pack_6, ProductType.NonConsumable);

        UnityPurchasing.Initialize(this, builder);
    }

    public static bool IsInitialized()
    {
        // Both references are required, because purchases use the controller and restores use the
        // extension provider.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    /// <summary>
    /// Only logs the reason. The controller stays null, so Buy and RestorePurchases keep reporting
    /// that the store is not initialized.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Restore is attempted only on iOS and macOS players, through the Apple extension; every other
    /// platform just logs.
    /// </summary>
    public static void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        if (Application.platform == RuntimePlatform.OSXPlayer ||
            Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // The callback runs once the restore finishes, whatever the result is. Restored items
            // arrive through ProcessPurchase, and this popup only confirms that the restore
            // completed.
            apple.RestoreTransactions((result) =>
            {
                MNPopup popup = new MNPopup("Successful", "Your in-app purchases restore completed!");
                popup.AddAction("Ok", () =>
                {
                });
                popup.AddDismissListener(() =>
                {
                });
                popup.Show();
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        var success = true;

        // Builds a validator from the Google Play and Apple tangle data and the app's bundle
        // identifier; a receipt that fails validation throws IAPSecurityException.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(),
                                                    AppleTangle.Data(),
                                                    Application.identifier);
        try
        {
            var result = validator.Validate(e.purchasedProduct.receipt);
            Debug.Log("Receipt is valid. Contents:");
            // Logs the id, date and transaction of each receipt in the validated result; none of
            // this affects whether content is granted.
            foreach (IPurchaseReceipt productReceipt in result)
            {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
            }
        }
        catch (IAPSecurityException)
        {
            Debug.Log("Invalid receipt, not unlocking content");
            // Marks the purchase invalid, so BuySuccess is skipped and an error popup is shown
            // instead.
            success = false;
        }

        if (success)
        {
            BuySuccess(e.purchasedProduct.definition.id);
        }
        else
        {
            // Picks a Vietnamese or English error popup from the device's system language.
            if (Application.systemLanguage == SystemLanguage.Vietnamese)
            {
                MNPopup popup = new MNPopup("Không thành công!", "Có vẻ bạn đang cố gắng thanh toán bằng một phương thức không hợp lệ!!!");
                popup.AddAction("Ok", () =>
                {
                });
                popup.AddDismissListener(() =>
                {
                });
                popup.Show();
            }
            else
            {
                MNPopup popup = new MNPopup("Error!", "Payment failed!!!");
                popup.AddAction("Ok", () =>
                {
                });
                popup.AddDismissListener(() =>
                {
                });
                popup.Show();
            }
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Logs the store-specific id, which can differ from the definition id that BuySuccess
        // matches on.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    /// <summary>
    /// Looks the id up in the initialized catalogue and starts the purchase only if the product is
    /// found and available. The outcome arrives later through ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    public static void Buy(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    /// <summary>
    /// Follows the same steps as Buy: lookup, availability check, then InitiatePurchase.
    /// </summary>
    public static void ConsumedProduct(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }
    #endregion

    /// <summary>
    /// Grants the reward for one product id by changing GameManager's static fields, then saves. An
    /// id with no matching case changes nothing but still reaches the save call.
    /// </summary>
    public static void BuySuccess(string inAppID)
    {
        switch (inAppID)
        {
            case coin_30000:
                // Example: buying coin_30000 when totalCoin is 5000 leaves 35000.
                GameManager.totalCoin += 30000;
                break;

            case coin_180000:
                GameManager.totalCoin += 180000;
                break;

            case coin_400000:
                GameManager.totalCoin += 400000;
                break;

            case coin_1000000:
                GameManager.totalCoin += 1000000;
                break;

            case gem_150:
                GameManager.totalGem += 150;
                break;

            case gem_900:
                GameManager.totalGem += 900;
                break;

            case gem_2000:
                GameManager.totalGem += 2000;
                break;

            case gem_4500:
                GameManager.totalGem += 4500;
                break;

            case pet_robo:
                // Sets slot 2 of levelPet to 1. The pack_4 case writes the same slot, so owning
                // both products ends in the same state as owning either one.
                GameManager.levelPet[2] = 1;
                break;

            case pack_1:
                {
                    // Weapon and gun levels are capped at 20 and skin levels at 10. For example, a
                    // level of 19 becomes 20, while a level already at 20 is left as is and the
                    // rest of the pack is still granted.
                    if (GameManager.levelWeapon[1] < 20)
                    {
                        GameManager.levelWeapon[1]++;
                    }
                    if (GameManager.levelGun[1] < 20)
                    {
                        GameManager.levelGun[1]++;
                    }
                    if (GameManager.levelSkin[0] < 10)
                    {
                        GameManager.levelSkin[0]++;
                    }
                    // Each pack sets its own packUnlock slot, from pack_1 at slot 0 through pack_6
                    // at slot 5, and each one also sets isShowAds to 1.
                    GameManager.packUnlock[0] = 1;
                    GameManager.isShowAds = 1;
                }
                break;

            case pack_2:
                {
                    if (GameManager.levelGun[3] < 20)
                    {
                        GameManager.levelGun[3]++;
                    }
                    if (GameManager.levelSkin[2] < 10)
                    {
                        GameManager.levelSkin[2]++;
                    }
                    // Besides its level upgrades, pack_2 adds 100000 coins; for example, 20000
                    // becomes 120000.
                    GameManager.totalCoin += 100000;
                    GameManager.packUnlock[1] = 1;
                    GameManager.isShowAds = 1;
                }
                break;

            case pack_3:
                {
                    if (GameManager.levelWeapon[4] < 20)
                    {
                        GameManager.levelWeapon[4]++;
                    }
                    if (GameManager.levelSkin[3] < 10)
                    {
                        GameManager.levelSkin[3]++;
                    }
                    // Also sets levelPet slot 0 to 1, the same value the pet product writes to
                    // slot 2.
                    GameManager.levelPet[0] = 1;
                    GameManager.packUnlock[2] = 1;
                    GameManager.isShowAds = 1;
                }
                break;

            case pack_4:
                {
                    if (GameManager.levelWeapon[5] < 20)
                    {
                        GameManager.levelWeapon[5]++;
                    }
                    if (GameManager.levelSkin[6] < 10)
                    {
                        GameManager.levelSkin[6]++;
                    }
                    GameManager.levelPet[2] = 1;
                    GameManager.packUnlock[3] = 1;
                    GameManager.isShowAds = 1;
                }
                break;

            case pack_5:
                {
                    if (GameManager.levelGun[6] < 20)
                    {
                        GameManager.levelGun[6]++;
                    }
                    if (GameManager.levelSkin[8] < 10)
                    {
                        GameManager.levelSkin[8]++;
                    }
                    // Adds 1000 gems, while pack_6 below adds 1500.
                    GameManager.totalGem += 1000;
                    GameManager.packUnlock[4] = 1;
                    GameManager.isShowAds = 1;
                }
                break;

            case pack_6:
                {
                    if (GameManager.levelWeapon[7] < 20)
                    {
                        GameManager.levelWeapon[7]++;
                    }
                    if (GameManager.levelSkin[9] < 10)
                    {
                        GameManager.levelSkin[9]++;
                    }
                    GameManager.totalGem += 1500;
                    GameManager.packUnlock[5] = 1;
                    GameManager.isShowAds = 1;
                }
                break;

            default:
                break;
        }
        // Runs after every case, including default, so each grant is followed by
        // SaveGameController.SaveAllGame.
        SaveGameController.SaveAllGame();
    }
    #endregion

}
