using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

/// <summary>
/// Unity IAP store listener; the controller and extension references are static, so once any
/// instance initializes, later instances skip setup and share them.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    private static IStoreController m_StoreController;        
    private static IExtensionProvider m_StoreExtensionProvider;

	private static Purchaser instance; 
	public static Purchaser Instance{
		get{
			// Lazily finds the first Purchaser in the scene; stays null if none exists.
			return instance ?? (instance = FindObjectOfType<Purchaser>());
		}
	}

    // Product identifiers for all products capable of being purchased: 
    // "convenience" general identifiers for use with Purchasing, and their store-specific identifier 
    // counterparts for use with and outside of Unity Purchasing. Define store-specific identifiers 
    // also on each platform's publisher dashboard (iTunes Connect, Google Play Developer Console, etc.)

    // General product identifiers for the consumable, non-consumable, and subscription products.
    // Use these handles in the code to reference which product to purchase. Also use these values 
    // when defining the Product Identifiers on the store.
    public static string kProductIDConsumable =   "consumable";   
    public static string kProductIDNonConsumable =   "nonconsumable";
    public static string kProductIDSubscription =  "subscription"; 

    // Apple App Store-specific product identifier for the subscription product.
    private static string kProductNameAppleSubscription =  "com.weltarel.subscription.new";

    // Google Play Store-specific product identifier subscription product.
    private static string kProductNameGooglePlaySubscription =  "com.weltarel.subscription.original";

    /// <summary>
    /// Initialization only starts when no controller is cached, so a second Purchaser in a later
    /// scene reuses the first connection.
    /// </summary>
    void Start ()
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
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Every shop item id is registered as consumable, including any ad-removal item, so the
        // store never treats it as owned and restore does not bring it back.
        for(int i = 0; i < ResourcesManager.Instance.shopItems.Length; i++){
            builder.AddProduct(ResourcesManager.Instance.shopItems[i].id, ProductType.Consumable);
        }

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    /// <summary>
    /// Entry point for shop buttons; the id must match a ShopItem id registered during
    /// initialization or the purchase fails.
    /// </summary>
    public void purchase(string id){
        BuyProductID(id);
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


    /// <summary>
    /// Both a missing product and an uninitialized store end in the same "Purchase Failed." alert,
    /// so the user cannot tell them apart.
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
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
				// Reached when the id was not registered or the store reports the product as not
				// available to purchase.
				AlertManager.Instance.Show("Purchase Failed.", 1f);

            }
        }
        // Otherwise ...
        else
        {
			AlertManager.Instance.Show("Purchase Failed.", 1f);

        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... stop restoring.
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer || 
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect ProcessPurchase if there are 
            // previously purchased products to restore.
            apple.RestoreTransactions((result) => {
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
        }
    }


    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded.
    }


    /// <summary>
    /// Returning Complete tells the store the transaction is consumed, so it is not delivered again
    /// even when validation failed here.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Receipts are checked locally against the generated Google Play and Apple tangle data and
        // the app bundle identifier.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);

		// Stays true unless validation throws IAPSecurityException; any other exception escapes
		// this method.
		bool validPurchase = true; 

		try {
			// On Google Play, result will have a single product Id.
			// On Apple stores, receipts contain multiple products.
			IPurchaseReceipt[] result = validator.Validate(args.purchasedProduct.receipt);
		} catch (IAPSecurityException) {
			validPurchase = false;
		}

		if(!validPurchase){				
			AlertManager.Instance.Show("Purchase Failed.", 1f);

			// An invalid receipt still returns Complete, which removes it from the pending queue
			// so it is not retried.
			return PurchaseProcessingResult.Complete;
		} else {
			// The three sample identifiers grant nothing; rewards only come from the ShopItem loop
			// below.
			if(string.Equals(args.purchasedProduct.definition.id, kProductIDConsumable, StringComparison.Ordinal)){
				
			}else if(string.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal)){

			} else if(string.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal)){

			} else {
				// Matches the product against every shop item; duplicate ids would grant the
				// reward once per match.
				for(int i = 0; i < ResourcesManager.Instance.shopItems.Length; i++){
					if(string.Equals(args.purchasedProduct.definition.id, ResourcesManager.Instance.shopItems[i].id, StringComparison.Ordinal)){
						// Any id containing "ads" is treated as ad removal rather than a coin
						// pack.
						if(!args.purchasedProduct.definition.id.Contains("ads")){
							int coin = ResourcesManager.Instance.shopItems[i].value;
							GameManager.Instance.AddCoin(coin, () => {
								
								// The completion effect runs only after AddCoin invokes its
								// callback.
								StartCoroutine(Singleton<ShopPopup>.Instance.ShowCompleteFX());						
							});
						} else {
							// Ad removal is a persisted flag; the Save call below flushes it to
							// disk.
							PlayerPrefs.SetInt(GameManager.ADSREMOVED, 1);
							Immortal.Instance.HideBanner();
						}
					}
				}
			}
		}

		// Saves before reporting success so the granted state survives an immediate quit.
		PlayerPrefs.Save();
		AlertManager.Instance.Show("Purchase Complete.", 1f);

		return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed.
		AlertManager.Instance.Show("Purchase Failed.", 1f);

	}
}
