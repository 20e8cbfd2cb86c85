/*
 * Runs Unity IAP for the game. It registers every product in the item master with per-store IDs,
 * copies localized prices into the items once the store is ready, and processes purchases. Each
 * receipt is checked with CrossPlatformValidator, and granting is delegated to the
 * OnIAPIncreaseItem handler. The outcome is announced through OnIAPPurchased and logged with
 * GAWrapper. The instance survives scene loads, and ClearAllEvents resets its events before a new
 * owner subscribes.
 */
using System;
using Main.Game;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

/// <summary>
/// IAPの実処理管理
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener {
  public static IAPManager Instance { get; private set; }
  [SerializeField] private TextAsset publicKey;

  private IExtensionProvider extensionProvider;
  [SerializeField] private IAPItemMaster itemMaster;

  public event Action<string, bool> OnIAPPurchased;

  public event Func<string, bool> OnIAPIncreaseItem;

  public event Action<bool> OnIAPInitialized;

  private IStoreController storeController;

  public IAPItemMaster IAPItemMaster {
    get { return itemMaster; }
  }

  /// <summary>
  /// Both fields are set together in OnInitialized, so this becomes true only after a successful
  /// store initialization.
  /// </summary>
  public bool IsInitialized {
    get {
      return storeController != null && extensionProvider != null;
    }
  }

  void Awake() {
    Instance = this;
    DontDestroyOnLoad(gameObject);
  }

  public void InitializePurchasing() {
    if (IsInitialized) return;

    if (Application.internetReachability == NetworkReachability.NotReachable) {
      return;
    }

    var module = StandardPurchasingModule.Instance();
    var builder = ConfigurationBuilder.Instance(module);

    var googlePlayConfiguration = builder.Configure<IGooglePlayConfiguration>();
    // The Google Play public key is read from the assigned TextAsset, which must be set or .text
    // throws.
    googlePlayConfiguration.SetPublicKey(publicKey.text);

    // Each product is registered under its Unity IAP id and mapped to its App Store and Google
    // Play ids.
    foreach (var itemElement in itemMaster) {
      builder.AddProduct(itemElement.IdUnityIAP, itemElement.ProductType,
        new IDs {
          {itemElement.IdIOS, "AppleAppStore"},
          {itemElement.IdAndroid, GooglePlay.Name}
      });
    }

    UnityPurchasing.Initialize(this, builder);
  }

  #region IStore

  public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
    storeController = controller;
    extensionProvider = extensions;

    foreach (var itemElement in itemMaster) {
      var meta = MetaData(itemElement.IdUnityIAP);
      // Fills each item's price and description from the store, so these are ready by the time
      // OnIAPInitialized(true) is raised.
      itemElement.LocalPrice = meta.localizedPriceString;
      itemElement.LocalDescription = meta.localizedDescription;
    }

    if (OnIAPInitialized != null) {
      OnIAPInitialized(true);
    }
  }

  public void OnInitializeFailed(InitializationFailureReason error) {
    if (OnIAPInitialized != null) {
      OnIAPInitialized(false);
    }
  }

  public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
    var productId = e.purchasedProduct.definition.id;

    // A receipt that fails validation is reported as a failure and still returned as Complete, so
    // nothing is granted for it.
    if (!Validate(e.purchasedProduct.receipt)) {
      if (OnIAPPurchased != null) {
        OnIAPPurchased(productId, false);
      }

      return PurchaseProcessingResult.Complete;
    }

    // With a multicast Func only the last handler's return value counts; with no handler at all,
    // the purchase is treated as failed.
    if (OnIAPIncreaseItem != null && OnIAPIncreaseItem(productId)) {
     var type = e.purchasedProduct.definition.type;
      if (type == ProductType.Consumable) {
        storeController.ConfirmPendingPurchase(e.purchasedProduct);
      }

      if (OnIAPPurchased != null) {
        OnIAPPurchased(productId, true);
      }

      GAWrapper.LogShopEvent(productId, GAWrapper.ShopLabel.success);
    } else {
      if (OnIAPPurchased != null) {
        OnIAPPurchased(productId, false);
      }

      GAWrapper.LogShopEvent(productId, GAWrapper.ShopLabel.failure);
    }

    // Complete is returned on every path, including failed grants.
    return PurchaseProcessingResult.Complete;
  }

  public void OnPurchaseFailed(Product i, PurchaseFailureReason p) {
    if (OnIAPPurchased != null) {
      OnIAPPurchased(i.definition.id, false);
    }
  }

  #endregion

  #region IPs

  public void Purchase(string productId) {
    // Throws NullReferenceException if called before initialization, because storeController is
    // still null.
    storeController.InitiatePurchase(productId);
    GAWrapper.LogShopEvent(productId, GAWrapper.ShopLabel.tap);
  }

  public void Restore(Action<bool> result) {
  }

  public ProductMetadata MetaData(string productId) {
    if (storeController == null) return null;
    return storeController.products.WithID(productId).metadata;
  }

  #endregion

  bool Validate(string receipt) {
    // Only IAPSecurityException is caught; validation passes when Validate completes without it,
    // and any other exception escapes to the caller.
    var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);

    var error = default(IAPSecurityException);
    try {
      var result = validator.Validate(receipt);
      foreach (var productReceipt in result) {
      }
    }
    catch (IAPSecurityException e) {
      error = e;
    }

    return error == null;
  }

  public void ClearAllEvents() {
    OnIAPIncreaseItem = null;
    OnIAPPurchased = null;
    OnIAPInitialized = null;
  }
}
