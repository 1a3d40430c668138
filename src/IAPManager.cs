/*
 * Sells the game's real-money products through Unity IAP. Start configures the store with five
 * products, and UnityPurchasing answers through OnInitialized, which stores the controller and
 * extensions that every query, buy and restore needs; until then those calls log or return empty
 * values. A purchase goes from BuyProduct through the store to ProcessPurchase, which runs the
 * function that some screen added for that product id. Functions therefore have to be added before
 * the store delivers the purchase.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Unity IAP store listener. The store is set up at start with the products of IAPProducts; each
/// product keeps one purchase function, run when the store delivers that product.
/// </summary>
public class IAPManager : Singleton<IAPManager>, IStoreListener
{
    private IStoreController _storeController;
    private IExtensionProvider _storeExtensions;

    private Dictionary<string, OnPurchase> _purchaseFunctions = new Dictionary<string, OnPurchase>();

    void Start()
    {
        // Setup is skipped once OnInitialized has stored a controller.
        if (_storeController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // No ads, the two packages and the third world are non-consumable and bought once; the
        // shards pack is consumable and can be bought again and again.
        builder.AddProduct(IAPProducts.PRODUCT_NO_ADS, ProductType.NonConsumable);
        builder.AddProduct(IAPProducts.PRODUCT_SHARDS_PACK, ProductType.Consumable);
        builder.AddProduct(IAPProducts.PRODUCT_EXPLORER_PACKAGE, ProductType.NonConsumable);
        builder.AddProduct(IAPProducts.PRODUCT_COLLECTOR_PACKAGE, ProductType.NonConsumable);
        builder.AddProduct(IAPProducts.PRODUCT_WORLD3, ProductType.NonConsumable);

        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // OnInitialized sets both together, so a null in either means the store has not answered
        // yet or failed to start.
        return _storeController != null && _storeExtensions != null;
    }

    /// <summary>
    /// A later function for the same product replaces the earlier one, so a screen that is opened
    /// again takes over its products.
    /// </summary>
    public void AddOnPurchaseFunction(string productId, OnPurchase function)
    {
        _purchaseFunctions[productId] = function;
    }

    /// <summary>
    /// The store's localized price, or an empty string until the store has answered.
    /// </summary>
    public string GetProductPrice(string productId)
    {
        if (!IsInitialized())
            return string.Empty;

        Product product = _storeController.products.WithID(productId);
        return product != null ? product.metadata.localizedPriceString : string.Empty;
    }

    public bool ProductHasReceipt(string productId)
    {
        if (!IsInitialized())
            return false;

        Product product = _storeController.products.WithID(productId);
        return product != null && product.hasReceipt;
    }

    public void BuyProduct(string productId)
    {
        if (!IsInitialized())
        {
            Debug.Log("BuyProduct FAIL. Not initialized.");
            return;
        }

        Product product = _storeController.products.WithID(productId);
        // An unknown id, or one the store marks as unavailable, is only logged: the caller gets no
        // answer and no purchase function runs.
        if (product != null && product.availableToPurchase)
        {
            _storeController.InitiatePurchase(product);
        }
        else
        {
            Debug.Log("BuyProduct FAIL. Not purchasing product, either is not found or is not available for purchase");
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restoring goes only through the Google Play extension; its callback just logs the result
        // and runs no purchase function.
        _storeExtensions.GetExtension<IGooglePlayStoreExtensions>().RestoreTransactions((result) =>
        {
            Debug.Log("RestorePurchases continuing: " + result);
        });
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        _storeController = controller;
        _storeExtensions = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        OnPurchase function;
        // A product with no function added yet runs nothing, but the purchase is still returned as
        // Complete, so the store treats it as finished.
        if (_purchaseFunctions.TryGetValue(args.purchasedProduct.definition.id, out function))
        {
            function();
        }

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("OnPurchaseFailed: " + product.definition.id + ", PurchaseFailureReason: " + failureReason);
    }
}
