/*
 * Connects IAPManager's purchase events to the save data. On Start it subscribes its handlers and
 * asks the manager to initialize. When a verified purchase arrives, it looks the product up in the
 * item master and grants hints, an area unlock or ad removal, saving each time. A grant returns
 * true only if no exception occurred, and IAPManager uses that result to decide whether the
 * purchase succeeded. Error dialogs appear only when Initialize was last called with
 * withErrorDialog true.
 */
using System;
using System.Linq;
using Main.Common;
using Main.Data;
using Main.Game;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// IAP初期化管理
/// </summary>
public class IAPInitializer : MonoBehaviour {
  public static IAPInitializer Instance;

  private IAPItemMaster itemMaster;
  private IAPManager manager;

  public static bool EnableErrorDialog;

  #region MonoBehaviour

  void Awake() {
    Instance = this;
  }

  void Start() {
    // Relies on IAPManager's Awake having already set Instance.
    manager = IAPManager.Instance;
    itemMaster = manager.IAPItemMaster;

    Initialize(false);
  }

  #endregion

  public void Initialize(bool withErrorDialog = false) {
    EnableErrorDialog = withErrorDialog;

    // When already initialized, the dialog flag is still updated but the handlers are left as they
    // are.
    if (manager.IsInitialized) return;

    // Clearing first keeps repeated calls from stacking duplicate handlers.
    manager.ClearAllEvents();
    manager.OnIAPPurchased += OnIAPPurchased;
    manager.OnIAPIncreaseItem += OnIapIncreaseItem;
    manager.OnIAPInitialized += OnIapInitialized;

    // Offline: no retry is scheduled here, so purchasing stays uninitialized until Initialize is
    // called again.
    if (Application.internetReachability == NetworkReachability.NotReachable) {
      if (EnableErrorDialog) {
        SceneData.DialogManager.ShowNetworkErrorDialog();
      }

      return;
    }

    manager.InitializePurchasing();
  }

  void OnIapInitialized(bool success) {
    if (success) {
      // Unsubscribes after success; on failure the handler stays, so a later attempt is still
      // reported.
      manager.OnIAPInitialized -= OnIapInitialized;
    } else {
      if (EnableErrorDialog) {
        SceneData.DialogManager.ShowIAPErrorDialog();
      }
    }
  }

  void OnIAPPurchased(String id, bool success) {
  }

  bool OnIapIncreaseItem(String id) {
    var error = default(Exception);
    try {
      // First throws when no item has this Unity IAP id; that exception, like the one for an
      // unknown category, is caught below and becomes false.
      var itemelementToBuy = itemMaster.First(itemElement => id == itemElement.IdUnityIAP);

      switch (itemelementToBuy.Category) {
        case IAPItemMaster.ItemElement.ItemCategory.UnLockLevel:
          IncreaseUnlock(itemelementToBuy);
          break;
        case IAPItemMaster.ItemElement.ItemCategory.RemoveADs:
          IncreaseRemoveADs();
          break;
        case IAPItemMaster.ItemElement.ItemCategory.Hint:
          IncreaseHint(itemelementToBuy);
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }
    }
    catch (Exception e) {
      error = e;
    }
    return (error == null);
  }

  /// <summary>
  /// ヒント加算
  /// </summary>
  /// <param name="itemelementToBuy"></param>
  void IncreaseHint(IAPItemMaster.ItemElement itemelementToBuy) {
    SaveData.Instance.AddHintItem(itemelementToBuy.Extra, true);
    SaveData.Instance.Save();
  }

  /// <summary>
  /// レベル解放
  /// </summary>
  /// <param name="element"></param>
  void IncreaseUnlock(IAPItemMaster.ItemElement element) {
    SaveData.Instance.UnlockAreaByItem(element.Extra);
    SaveData.Instance.Save();
  }

  /// <summary>
  /// 広告消去
  /// </summary>
  void IncreaseRemoveADs() {
    SaveData.Instance.AddRemoveAdsItem();
    SaveData.Instance.Save();

    AdSwitcher.HideBanner(); //広告消去される(すでに現在行表示中だった場合を考慮して、念のため)
    AdSwitcher.HasRemoveAdsItem = true; //以後バナー表示自体を行わない。
  }
}
