/*
 * Sells three consumable gold packs and one non-consumable coin car through Unity IAP from one
 * object kept across scenes. Init starts store setup, and OnInitialized stores the controller and
 * extension provider in static fields that later calls check. Each Buy method first calls the
 * matching _UIManager callback with true, records in isCoinCar whether the coin car was chosen,
 * then starts the purchase; every shown way an attempt ends, from an unavailable product to
 * ProcessPurchase or OnPurchaseFailed, calls that callback with false.
 */
using System;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class IapManager : MonoBehaviour, IStoreListener
{
    public const string PRODUCT_5000_CRYSTAL = "roadstar_1";
    public const string PRODUCT_15000_CRYSTAL = "roadstar_2";
    public const string PRODUCT_33000_CRYSTAL = "roadstar_3";
    public const string PRODUCT_COIN_CAR = "roadstar_4";

   /// <summary>
   /// Google Play IDs bound to the product IDs in InitializePurchasing; each equals its product ID
   /// here.
   /// </summary>
   public const string GOOGLE_5000_CRYSTAL = "roadstar_1";
   public const string GOOGLE_15000_CRYSTAL = "roadstar_2";
   public const string GOOGLE_33000_CRYSTAL = "roadstar_3";
   public const string GOOGLE_COIN_CAR = "roadstar_4";

   /// <summary>
   /// Static, so the store references outlive this object and are shared by the one kept instance.
   /// </summary>
   private static IStoreController m_StoreController;
   private static IExtensionProvider m_StoreExtensionProvider;
   /// <summary>
   /// Set by the first Awake so any later copy destroys itself.
   /// </summary>
   private static bool created = false;
   /// <summary>
   /// Set by the last Buy call and read by every failure path to choose between the coin and coin
   /// car callbacks.
   /// </summary>
   private bool isCoinCar;
   private Text restoreTxt;
    public static IapManager Instance
    {
        get; set;
    }
   void Awake () 
	{
		if (!created)
		{
			DontDestroyOnLoad (this.gameObject);
            created = true;
        }
        else {
            Destroy (this.gameObject);
            return;
        }
       // Only the kept object reaches here, so Instance always refers to it.
       Instance = GetComponent<IapManager>();
   }

    public void Init()
    {
        // Only the controller is checked here; InitializePurchasing also checks the extension
        // provider before configuring.
        if (m_StoreController == null)
        {
             InitializePurchasing();
        }
    }

    public void InitializePurchasing()
   {
        if (IsInitialized())
       {
          return;
       }
       ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(PRODUCT_5000_CRYSTAL, ProductType.Consumable, new IDs
        {
            {GOOGLE_5000_CRYSTAL,GooglePlay.Name},
        });
        builder.AddProduct(PRODUCT_15000_CRYSTAL, ProductType.Consumable, new IDs
        {
            {GOOGLE_15000_CRYSTAL,GooglePlay.Name},
        });
        builder.AddProduct(PRODUCT_33000_CRYSTAL, ProductType.Consumable, new IDs
        {
            {GOOGLE_33000_CRYSTAL,GooglePlay.Name},
        });
                // NonConsumable, unlike the gold packs, so the store keeps ownership of the coin
                // car and it can be restored.
                builder.AddProduct(PRODUCT_COIN_CAR, ProductType.NonConsumable, new IDs
        {
            {GOOGLE_COIN_CAR,GooglePlay.Name},
        });
        // Initialization is asynchronous; the result arrives later in OnInitialized or
        // OnInitializeFailed, and buying before then takes the not-initialized path.
        UnityPurchasing.Initialize(this, builder);
    }

   private bool IsInitialized()
   {
        return m_StoreController != null && m_StoreExtensionProvider != null;
   }

    public void Buy5000CRYSTAL()
  {
        _UIManager.Instance.InappCallBackCoins(true);
        // isCoinCar is set before BuyProductID so its failure branches pick the coins callback.
        isCoinCar = false;
        SoundManager.SoundInstance.ButtonRinging();
        BuyProductID(PRODUCT_5000_CRYSTAL);
  }
   public void Buy15000CRYSTAL()
  {
        _UIManager.Instance.InappCallBackCoins(true);
        isCoinCar = false;
        SoundManager.SoundInstance.ButtonRinging();
        BuyProductID(PRODUCT_15000_CRYSTAL);
  }

   public void Buy33000CRYSTAL()
    {
        _UIManager.Instance.InappCallBackCoins(true);
        isCoinCar = false;
        SoundManager.SoundInstance.ButtonRinging();
        BuyProductID(PRODUCT_33000_CRYSTAL);
   }

    public void BuyCoinCAR()
    {
        _UIManager.Instance.InappCallBackCoinCar(true);
        // Marks the coin car attempt so every failure path reports through InappCallBackCoinCar.
        isCoinCar = true;
        SoundManager.SoundInstance.ButtonRinging();
        BuyProductID(PRODUCT_COIN_CAR);
    }
    void BuyProductID(string productId)
    {

        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            // A null product means the ID is not in the configured catalog; either case ends the
            // attempt here.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                if (isCoinCar)
                {
                    _UIManager.Instance.InappCallBackCoinCar(false);
                }
                else
                {
                    _UIManager.Instance.InappCallBackCoins(false);
                }
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
            if (isCoinCar)
            {
                _UIManager.Instance.InappCallBackCoinCar(false);
            }
            else
            {
                _UIManager.Instance.InappCallBackCoins(false);
            }
        }
    }

    public void RestorePurchases()
    {
        // The callback is called with true first and with false on every branch below.
        _UIManager.Instance.InappCallBackCoinCar(true);
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            _UIManager.Instance.InappCallBackCoinCar(false);
            return;
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // The result lambda only logs the outcome.
            apple.RestoreTransactions((result) =>
            {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                if (result == true)
                {
                    Debug.Log("****************\t\t\tRestore Successsss\t\t\t****************");
                }
                else
                {
                    Debug.Log("****************\t\t\tRestore Failedddddd\t\t\t****************");
                }
            });
            // Called right after starting the restore, without waiting for its result.
            _UIManager.Instance.InappCallBackCoinCar(false);
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            _UIManager.Instance.InappCallBackCoinCar(false);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// Failure is only logged; m_StoreController stays null, so a later Init call tries again.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Matches the purchased ID ordinally against the four products: 5000, 15000 or 33000 gold for
    /// the packs, or the purchaseInAppCar coroutine for the coin car. Any other ID is logged and
    /// reported through the callback chosen by isCoinCar. Every branch returns Complete, so the
    /// store treats even an unknown ID as finished.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_5000_CRYSTAL, StringComparison.Ordinal))
        {
            SoundManager.SoundInstance.UseCoin();
            GameManager.Gold += 5000;
            _UIManager.Instance.SuccessInAppPurchase();
            _UIManager.Instance.InappCallBackCoins(false);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_15000_CRYSTAL, StringComparison.Ordinal))
        {
            SoundManager.SoundInstance.UseCoin();
            GameManager.Gold += 15000;
            _UIManager.Instance.SuccessInAppPurchase();
            _UIManager.Instance.InappCallBackCoins(false);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_33000_CRYSTAL, StringComparison.Ordinal))
        {
            SoundManager.SoundInstance.UseCoin();
            GameManager.Gold += 33000;
            _UIManager.Instance.SuccessInAppPurchase();
            _UIManager.Instance.InappCallBackCoins(false);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_COIN_CAR, StringComparison.Ordinal))
        {
            // The coroutine is started by name, so the name must match a coroutine method on
            // ScrollRectSnap.
            ScrollRectSnap.Instance.StartCoroutine("purchaseInAppCar");
            _UIManager.Instance.InappCallBackCoinCar(false);
        }
        else
        {
            Debug.Log("PURCHASE FAILED");
            if (isCoinCar)
            {
                _UIManager.Instance.InappCallBackCoinCar(false);
            }
            else
            {
                _UIManager.Instance.InappCallBackCoins(false);
            }
        }
        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. 

       Debug.Log("OnPurchaseFailed");
        // The failure reason is not used; only isCoinCar decides which callback is told the
        // attempt ended.
        if (isCoinCar)
        {
            _UIManager.Instance.InappCallBackCoinCar(false);
        }
        else
        {
            _UIManager.Instance.InappCallBackCoins(false);
        }
    }

    void OnApplicationQuit()
    {
        // Clears the shared store references so IsInitialized reports false after quit.
        m_StoreController = null;
        m_StoreExtensionProvider = null;
    }
}
