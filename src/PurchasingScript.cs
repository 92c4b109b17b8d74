using System;
using UnityEngine;
using UnityEngine.Purchasing;
/// <summary>
/// Sets up Unity IAP and grants purchases as PlayerPrefs flags that other scripts read.
/// </summary>
public class PurchasingScript : MonoBehaviour, IStoreListener
{
    // Create Remove Ads paragraph in In-App Product
    // Product id is remove_ads
    public static string MyProduct1 = "remove_ads";

    // Create In-App Product for Vehicles
    // Product id is unlock_all
    public static string MyProduct2 = "unlock_all";

    //Assign product variable for CFA
    public static string kProductIDConsumable = "consumable";

    // Assign product variable for non-consumable product
    public static string kProductIDNonConsumable = "nonconsumable";

    // Assign product variable for subscription product
    public static string kProductIDSubscription = "subscription";
    /// <summary>
    /// These are static, so a new instance after a scene reload finds them set and skips
    /// initialization.
    /// </summary>
    private static IStoreController m_StoreController;          
    private static IExtensionProvider m_StoreExtensionProvider; 
    /// <summary>
    /// Store-specific IDs for the subscription. Code always refers to it by kProductIDSubscription.
    /// </summary>
    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";


    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // Returning here prevents a second UnityPurchasing.Initialize call.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add product variables in builder
        builder.AddProduct(kProductIDConsumable, ProductType.Consumable);
        builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable);
        builder.AddProduct(kProductIDSubscription, ProductType.Subscription, new IDs() {
            { kProductNameAppleSubscription, AppleAppStore.Name },
            { kProductNameGooglePlaySubscription, GooglePlay.Name },
        });
        // remove_ads and unlock_all use the same ID on both stores. Both are registered as
        // consumables.
        builder.AddProduct(MyProduct1, ProductType.Consumable, new IDs() {
            { MyProduct1, AppleAppStore.Name },
            { MyProduct1, GooglePlay.Name },
        });
        builder.AddProduct(MyProduct2, ProductType.Consumable, new IDs() {
            { MyProduct2, AppleAppStore.Name },
            { MyProduct2, GooglePlay.Name },
        });
        
        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class's instance. Expect a response either in OnInitialized or OnInitializeFailed
        UnityPurchasing.Initialize(this, builder);
    }
    
    // confirm whether IAP activate or not
    private bool IsInitialized()
    {
        // Both references are set together in OnInitialized, so either being null means the store
        // is not ready.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    // Create the function used for Pressing Buy Button to start buying process
    public void BuyConsumable()
    {
        BuyProductID(kProductIDConsumable);
    }

    // Create the function used for Pressing Buy Button to start buying process for remove ads product
    public void BuyMyProduct1()
    {
        BuyProductID(MyProduct1);
    }

    // Create the function used for Pressing Buy Button to start buying process for unlock all vehicles and levels product
    public void BuyMyProduct2()
    {
        BuyProductID(MyProduct2);
    }

    // Create the function used for Pressing Buy Button to start buying process for non-consumable product
    public void BuyNonConsumable()
    {
        BuyProductID(kProductIDNonConsumable);
    }

     // Create the function used for Pressing Buy Button to start buying process for subscription product
    public void BuySubscription()
    {
        BuyProductID(kProductIDSubscription);
    }

    /// <summary>
    /// If the store is not ready or the product is unavailable, this only logs. No listener
    /// callback follows.
    /// </summary>
    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);
            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // asynchronously.
                // Notification of the outcome actually occurs when the store calls the IStoreListener method, `ProcessPurchase`.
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
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // ... we are not running on an Apple device. No work is necessary to restore purchases.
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

    // Fire an error function when IAP is failed
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }
    // Grant the purchased product to the player
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable, StringComparison.Ordinal))
        {
            // Consumable, non-consumable and subscription purchases are only logged. IDs are
            // matched ordinally, so case must match exactly.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Or ... a non-consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Or ... a remove ads product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, MyProduct1, StringComparison.Ordinal))
        {
            // MainMenu reads Purchasing = 1 to skip interstitials. isAdsoff is stored alongside
            // it.
            print("my product1 is purchased");
            PlayerPrefs.SetInt("Purchasing", 1);
            PlayerPrefs.SetInt("isAdsoff", 1);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        //or a unlock all product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, MyProduct2, StringComparison.Ordinal))
        {
            print("my product2 is purchased");
            // Writes fixed flags, so buying again just sets the same values.
            PlayerPrefs.SetInt("Vehicle1", 1);
            PlayerPrefs.SetInt("Vehicle2", 1);
            PlayerPrefs.SetInt("Vehicle3", 1);
            PlayerPrefs.SetInt("Vehicle4", 1);
            PlayerPrefs.SetInt("Vehicle5", 1);
            // LevelSelection opens this many buttons, so levelButton needs at least 10 entries.
            PlayerPrefs.SetInt("UnlockedLevel", 10);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Or ... a subscription product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Or ... an unknown product has been purchased by this user. Fill in additional products here....
        else 
        {
            // Unknown IDs are only logged, yet they still return Complete below and are not
            // replayed.
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }
   // Return a failure situation
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
