using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static so the store connection outlives this component and is reused when another instance
    /// starts. Both fields are set only in OnInitialized.
    /// </summary>
    private static IStoreController m_StoreController; // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    // Product identifiers for all products capable of being purchased
    public static string kProductIDConsumable = "consumable";
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription = "subscription";

    public ScoreTracker scoreTracker;
    private string str_no_popup_ads = "no_popup_ads";

    public bool noAdsBought;
    public GameObject NoAdsObj;
    /// <summary>
    /// Consumable ids must start with the coin amount followed by an underscore, because
    /// ProcessPurchase parses that prefix as the number of coins to add.
    /// </summary>
    private string str_100Coins = "100_coins";
    private string str_250Coins = "250_coins";
    private string str_500Coins = "500_coins";
    private string str_1000Coins = "1000_coins";
    private string str_2500Coins = "2500_coins";

    private void Start()
    {
        noAdsBought = false;
        // UnityPurchasing.Initialize is asynchronous, so right after InitializePurchasing the
        // controller can still be null. The catch covers that case, and Update keeps checking for
        // the receipt.
        if (m_StoreController == null)
        {
            // ... we are not initialized; begin IAP Service Initialization
            InitializePurchasing();
            try
            {
                var noAds = m_StoreController.products.WithID(str_no_popup_ads);
                if (noAds != null && noAds.hasReceipt)
                {
                    noAdsBought = true;
                }
            }
            catch
            {
                Debug.Log("not bought");
            }
        }

        // The no-ads offer stays visible until a receipt for the no-ads product has been seen.
        if (!noAdsBought)
        {
            NoAdsObj.SetActive(true);
        }
        else
        {
            if (noAdsBought)
            {
                NoAdsObj.SetActive(false);
            }
        }
    }

    private void Update()
    {
        // Polls every frame until the no-ads product reports a receipt, since initialization and
        // restores finish later. Once the flag is true the polling stops, and only Start clears it
        // again.
        if (!noAdsBought)
        {
            try
            {
                var noAds = m_StoreController.products.WithID(str_no_popup_ads);
                if (noAds != null && noAds.hasReceipt)
                {
                    noAdsBought = true;
                }
            }
            catch
            {
            }
        }

        if (!noAdsBought)
        {
            NoAdsObj.SetActive(true);
        }
        else
        {
            if (noAdsBought)
            {
                NoAdsObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns early once set up. No-ads is registered as non-consumable so the store keeps its
    /// receipt for hasReceipt checks; coin packs are consumable so they can be bought repeatedly.
    /// </summary>
    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
            // ... we are already initialized
            return;

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        builder.AddProduct(str_no_popup_ads, ProductType.NonConsumable);

        // Each id here must keep the "<number>_" form that ProcessPurchase parses.
        builder.AddProduct(str_100Coins, ProductType.Consumable);
        builder.AddProduct(str_250Coins, ProductType.Consumable);
        builder.AddProduct(str_500Coins, ProductType.Consumable);
        builder.AddProduct(str_1000Coins, ProductType.Consumable);
        builder.AddProduct(str_2500Coins, ProductType.Consumable);

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    /// <summary>
    /// Both references are assigned together in OnInitialized, so until that callback runs this is
    /// false.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void BuyConsumable()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDConsumable);
    }


    public void BuyNonConsumable()
    {
        // Buy the non-consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDNonConsumable);
    }


    public void BuySubscription()
    {
        // Buy the subscription product using its the general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDSubscription);
    }

    public void BuyNoAds()
    {
        BuyProductID(str_no_popup_ads);
    }

    public void Buy100Coins()
    {
        BuyProductID(str_100Coins);
    }

    public void Buy250Coins()
    {
        BuyProductID(str_250Coins);
    }

    public void Buy500Coins()
    {
        BuyProductID(str_500Coins);
    }

    public void Buy1000Coins()
    {
        BuyProductID(str_1000Coins);
    }

    public void Buy2500Coins()
    {
        BuyProductID(str_2500Coins);
    }

    /// <summary>
    /// Only starts a purchase when the store is ready and the id is registered and available;
    /// otherwise it just logs. The outcome arrives later through ProcessPurchase or
    /// OnPurchaseFailed, never through a return value.
    /// </summary>
    private void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            var product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result +
                          ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// After a failure both references stay null, so every buy and restore logs "Not initialized".
    /// Start in a later instance calls InitializePurchasing again because the controller is still
    /// null.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check InitializationFailureReason for more information.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log(args.purchasedProduct.definition.id);
        // A consumable product has been purchased by this user.
        if (args.purchasedProduct.definition.type == ProductType.Consumable)
        {
            // The coin pack has been purchased, add the coin amount named in its identifier to the player's coins.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // The coin amount is the id text before the first underscore, so "250_coins" adds 250
            // to the stored balance, whose missing key reads as 0. A prefix that is not an integer
            // makes Int32.Parse throw. The coins are stored before Complete is returned, and
            // Complete tells the store not to deliver this purchase again at the next launch.
            PlayerPrefs.SetInt(scoreTracker.stringCoin,
                PlayerPrefs.GetInt(scoreTracker.stringCoin) +
                Int32.Parse(args.purchasedProduct.definition.id.Split('_')[0]));
        }
        // Or ... a non-consumable product has been purchased by this user.
        else if (args.purchasedProduct.definition.type == ProductType.NonConsumable)
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // Any non-consumable sets the no-ads flag; no-ads is the only non-consumable
            // registered in InitializePurchasing.
            noAdsBought = true;
        }
        // Or ... a subscription product has been purchased by this user.
        else if (args.purchasedProduct.definition.type == ProductType.Subscription)
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Or ... an unknown product has been purchased by this user.
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'",
                args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check PurchaseFailureReason for more information.
        // Consider the sale did not complete.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }
}
