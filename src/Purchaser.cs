using System;
using System.Text;
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour, IStoreListener
{
    public static Purchaser instance;

	// Product identifier of the non-consumable product. Use this handle in the code to reference
	// which product to purchase. Also use this value when defining the Product Identifier on the store.
	public static string kProductIDNonConsumable = "com.sylavo.minigames.spellmaster.premium_1";
	
	/// <summary>
	/// Static, so the references outlive this component; a Purchaser in a reloaded scene finds them
	/// set and skips initialization.
	/// </summary>
	private static IStoreController m_StoreController;          // The Unity Purchasing system.
	private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    void Awake()
    {
        // Set in Awake so other scripts can use it from their Start.
        instance = this;
    }
	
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
			// ... we are done here.
			return;
		}
		
		// Create a builder, first passing in a suite of Unity provided stores.
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			
		// Add a product to sell / restore by way of its identifier.
		builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable);
		
		// Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
		// and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
		UnityPurchasing.Initialize(this, builder);
	}
	
	
	private bool IsInitialized()
	{
		// Only say we are initialized if both the Purchasing references are set.
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}
	
	
	public void BuyNonConsumable()
	{
		// Buy the non-consumable product using its general identifier. Expect a response either 
		// through ProcessPurchase or OnPurchaseFailed asynchronously.
		BuyProductID(kProductIDNonConsumable);
	}

    
	/// <summary>
	/// When not initialized, or the product is missing or unavailable, nothing happens and neither
	/// purchase callback fires.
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
				// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
				// asynchronously.
				m_StoreController.InitiatePurchase(product);
			}
		}
	}

    /// <summary>
    /// Builds the price label as the localized price string followed by the ISO currency code, with
    /// no code for RM or MYR. For example, "1.99" with "EUR" gives "1.99EUR". Must run only after
    /// OnInitialized, because it reads m_StoreController directly.
    /// </summary>
    void SetupPrice()
    {
        StringBuilder priceString = new StringBuilder();
        string newPrice = string.Empty;
        string newSymbol = string.Empty;
        string isoCurrency = m_StoreController.products.WithID(kProductIDNonConsumable).metadata.isoCurrencyCode;
        if (isoCurrency == "RM" || isoCurrency == "MYR")
        {
        }
        else
        {
            newSymbol = string.Empty + isoCurrency;
        }

        priceString.Append(newPrice);
        priceString.Append(m_StoreController.products.WithID(kProductIDNonConsumable).metadata.localizedPriceString);
        priceString.Append(newSymbol);
        string _priceString = priceString.ToString();
        
        GameManager.instance.SetupPrice(_priceString);
    }

	public void RestorePurchases()
	{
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

        // Prices are set only after a successful initialization; after a failure GameManager never
        // receives a price.
        SetupPrice();
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
		// Purchasing set-up has not succeeded.
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {

        // Ordinal comparison matches the identifier exactly; any other product is completed
        // without granting anything.
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
		{
            // Buy runs before Complete is returned, so the store marks the purchase finished only
            // after the grant.
            GameManager.instance.Buy();
            // The non-consumable item has been successfully purchased, grant this item to the player.
		}

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed.
    }
}
