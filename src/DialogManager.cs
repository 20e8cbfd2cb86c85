/*
 * Creates the game's dialogs from prefabs and parents each one under this object's transform or a
 * separate topmost root. It then hands the text, callbacks and options to the dialog's controller
 * component. Every Show method follows the same steps: instantiate, attach with worldPositionStays
 * false, fetch the controller, configure it. Some methods return that controller so the caller can
 * keep working with it. Text always comes from TextData labels, and dialog shows and taps are
 * reported through GAWrapper. The error and restore helpers route through SceneData.DialogManager
 * rather than the instance they are called on.
 */
using Main.Common;
using Main.Data;
using Main.Game;
using System;
using UnityEngine;

/// <summary>
/// 表示可能ダイアログの表示管理
/// </summary>
public class DialogManager : MonoBehaviour
{
  /// <summary>
  /// Prefabs cloned by the Show methods; each must carry the controller component its method
  /// fetches, or GetComponent returns null and the next call on it throws.
  /// </summary>
  [SerializeField]
  private GameObject infoDialogPrefab;
  [SerializeField]
  private GameObject lockedDialogPrefab;
  [SerializeField]
  private GameObject movieDialogPrefab;
  [SerializeField]
  private GameObject clearDialogPrefab;
  [SerializeField]
  private GameObject pauseDialogPrefab;
  [SerializeField]
  private GameObject resultNoAdDialogPrefab;
  [SerializeField]
  private GameObject resultRectangleAdDialog;
  [SerializeField]
  private GameObject dailyBonusDialog;
  [SerializeField]
  private GameObject tutorialDialog;
  [SerializeField]
  private GameObject tutorialOneWayDialog;
  [SerializeField]
  private GameObject tutotialMultiWayDialog;

  /// <summary>
  /// Parent for dialogs shown with isTop true; every other dialog goes under this object's own
  /// transform.
  /// </summary>
  [SerializeField]
  private Transform dialogRootTopMost;

  /// <summary>
  /// 情報ダイアログ表示
  /// </summary>
  public void ShowInfoDialog(string title, string message, string okButtonText, bool isTop = false, Action onClose = null)
  {
    // SetValues runs before the clone is attached, so the dialog is configured before it joins the
    // hierarchy.
    var obj = Instantiate<GameObject>(infoDialogPrefab);
    var infoDialog = obj.GetComponent<InfoDialogController>();

    infoDialog.SetValues(title, message, okButtonText, onClose);
    // false keeps the prefab's local position and scale relative to the new parent instead of
    // preserving its world placement.
    obj.transform.SetParent(isTop ? dialogRootTopMost : transform, false);
  }

  public void ShowInfoDialogHintAdded()
  {
    // The message is formatted with the current hint count, so call this after the hints have been
    // added to SaveData; the dialog goes on the topmost root.
    ShowInfoDialog(
      TextData.Text(TextData.Label.HintAddedDialogTitle),
      TextData.Format(TextData.Label.ClearHintAddDialogMessage2, null, null, Main.Data.SaveData.Instance.HintItemCount),
      TextData.Text(TextData.Label.OK),
      true);
  }

  public void ShowLockedDialog(int areaNumber, IAPItemMaster.ItemElement itemElement)
  {
    var obj = Instantiate<GameObject>(lockedDialogPrefab);
    obj.transform.SetParent(transform, false);

    var lockedDialog = obj.GetComponent<LockedDialogController>();
    lockedDialog.Show(areaNumber, itemElement);

    // Analytics are logged only for the dialog flagged IsIOSLevel2: one show event now, and one
    // tap event each time its review button raises the event.
    if (lockedDialog.IsIOSLevel2)
    {
      lockedDialog.OnReviewButtonClickEvent += () =>
      {
        GAWrapper.LogDialogEvent(GAWrapper.DialogEventAction.level2_unlock, GAWrapper.DialogEventLabel.tap);
      };

      GAWrapper.LogDialogEvent(GAWrapper.DialogEventAction.level2_unlock, GAWrapper.DialogEventLabel.show);
    }
  }

  public ClearDialogController ShowClearDialog(ClearDialogController.ClearDialogType type, int areaNumber)
  {
    var obj = Instantiate<GameObject>(clearDialogPrefab);
    obj.transform.SetParent(transform, false);

    var clearDialog = obj.GetComponent<ClearDialogController>();
    clearDialog.Show(type, areaNumber);

    // Yes and No are the default button labels for every type; cases below may replace them, and
    // the default branch keeps them with no further setup.
    clearDialog.SetReviewButtonLabel(TextData.Text(TextData.Label.Yes));
    clearDialog.SetCancelButtonLabel(TextData.Text(TextData.Label.No));
    switch (type)
    {
      default:
        {
          break;
        }
      // This case and ReviewRequestWithCompleteLevel run the same steps: animation clip,
      // completion title and animation, and a single Yes button.
      case ClearDialogController.ClearDialogType.CompleteLevel:
        {
          clearDialog.PlayAnimationClip();
          clearDialog.SetTitle(TextData.Text(TextData.Label.ClearCompleteLevelDialogTitle));
          clearDialog.ShowCompleteAnimation();
          clearDialog.ShowYesButtonOnly();
          break;
        }
      case ClearDialogController.ClearDialogType.ReviewRequestWithCompleteLevel:
        {
          clearDialog.PlayAnimationClip();
          clearDialog.SetTitle(TextData.Text(TextData.Label.ClearCompleteLevelDialogTitle));
          clearDialog.ShowCompleteAnimation();
          clearDialog.ShowYesButtonOnly();
          break;
        }
      case ClearDialogController.ClearDialogType.HintPointAdd:
        {
          // The third text code is Unknown for plain cases and ReviewRequest for the review
          // variants; the review variants skip ShowYesButtonOnly and keep the dialog's default
          // buttons.
          clearDialog.SetDialogTextCode(
            (int)TextData.Label.ClearHintAddDialogMessage1,
            (int)TextData.Label.ClearHintAddDialogMessage2,
            (int)TextData.Label.Unknown);
          clearDialog.ShowYesButtonOnly();
          break;
        }
      case ClearDialogController.ClearDialogType.ReviewRequestWithHintPointAdd:
        {
          clearDialog.SetDialogTextCode(
            (int)TextData.Label.ClearHintAddDialogMessage1,
            (int)TextData.Label.ClearHintAddDialogMessage2,
            (int)TextData.Label.ReviewRequest);
          break;
        }
      case ClearDialogController.ClearDialogType.UnlockNextLevel:
        {
          clearDialog.SetDialogTextCode(
            (int)TextData.Label.ClearNextLevelDialogMessage1,
            (int)TextData.Label.ClearNextLevelDialogMessage2,
            (int)TextData.Label.Unknown);
          clearDialog.ShowYesButtonOnly();
          break;
        }
      case ClearDialogController.ClearDialogType.ReviewRequestWithUnlockNextLevel:
        {
          clearDialog.SetDialogTextCode(
            (int)TextData.Label.ClearNextLevelDialogMessage1,
            (int)TextData.Label.ClearNextLevelDialogMessage2,
            (int)TextData.Label.ReviewRequest);
          break;
        }
      case ClearDialogController.ClearDialogType.HintPointByMovieAdsLuckyChance:
        {
          clearDialog.SetDialogTextCode(
            (int)TextData.Label.ClearHintByMovieAdsLuckyChanceMessage1,
            (int)TextData.Label.ClearHintByMovieAdsLuckyChanceMessage2,
            (int)TextData.Label.Unknown);
          // Overrides the Yes label set above, so this case shows its own button text.
          clearDialog.SetReviewButtonLabel(TextData.Text(TextData.Label.ClearHintByMovieAdsLuckyChanceMessage3));
          break;
        }
      case ClearDialogController.ClearDialogType.ReviewRequestWithIncentiveChanceAtLevel2:
        {
          clearDialog.SetDialogTextCode(
            (int)TextData.Label.ClearIncentiveChanceLevel2Message,
            (int)TextData.Label.ClearIncentiveChanceLevel2Message2,
            (int)TextData.Label.ReviewRequest);
          break;
        }

      case ClearDialogController.ClearDialogType.ReviewRequest:
        {
          clearDialog.SetDialogTextCode(
            (int)TextData.Label.ClearReviewRequest,
            (int)TextData.Label.ClearReviewRequest2,
            (int)TextData.Label.ReviewRequest);
          break;
        }
    }
    
    // Returned so the caller can keep working with the configured controller.
    return clearDialog;
  }

  public void ShowPauseDialog(long currentPastTime)
  {
    var obj = Instantiate<GameObject>(pauseDialogPrefab);
    obj.GetComponent<PauseDialogController>().CurrentPastTime = currentPastTime;
    obj.transform.SetParent(transform, false);
  }

  public ResultDialogController ShowResultDialog(ResultDialogController.Type type, Action onShowComplete = null, Action onWillHide = null, bool isPendingAd = false)
  {
    GameObject obj = null;
    // Ad and NoAd pick different prefabs, instantiated straight under this transform; None returns
    // null without creating anything or logging a screen.
    switch (type)
    {
      case ResultDialogController.Type.Ad:
        obj = Instantiate(resultRectangleAdDialog, transform, false);
        break;
      case ResultDialogController.Type.NoAd:
        obj = Instantiate(resultNoAdDialogPrefab, transform, false);
        break;
      case ResultDialogController.Type.None:
        return null;
    }

    // Catches any other enum value, which leaves obj null, so callers must handle a null result.
    if (obj == null)
    {
      return null;
    }

    var resultDialog = obj.GetComponent<ResultDialogController>();
    resultDialog.DialogType = type;
    // Handlers are attached before Show, so they are in place for anything Show raises; a null
    // handler adds nothing.
    resultDialog.OnShowComplete += onShowComplete;
    resultDialog.OnWillHide += onWillHide;
    resultDialog.Show(isPendingAd);

    // Logged only when a dialog was actually created.
    GAWrapper.LogScreen(GAWrapper.ScreenName.GameClear);
    return resultDialog;
  }

  public void ShowDailyBonusDialog()
  {
    var obj = Instantiate<GameObject>(dailyBonusDialog);
    obj.transform.SetParent(transform, false);
  }

  public void ShowTutorialDialog(TutorialDialogController.Type type, Action onAccept)
  {
    GameObject obj;
    switch (type)
    {
      case TutorialDialogController.Type.Normal:
        obj = Instantiate(tutorialDialog, transform, false);
        break;
      case TutorialDialogController.Type.OneWay:
        obj = Instantiate(tutorialOneWayDialog, transform, false);
        break;
      case TutorialDialogController.Type.MultiLine:
        obj = Instantiate(tutotialMultiWayDialog, transform, false);
        break;
      default:
        // An unlisted type throws instead of returning, so every TutorialDialogController.Type
        // needs a prefab case here.
        throw new ArgumentOutOfRangeException("type", type, null);
    }

    // Unity's bool conversion of obj is false for a null or destroyed object.
    if (obj)
    {
      var dialogController = obj.GetComponent<TutorialDialogController>();
      dialogController.Show();
      // onAccept is subscribed after Show, so it only sees accepts that happen after Show returns.
      dialogController.OnAccept += onAccept;
    }
  }

  public void ShowNetworkErrorDialog()
  {
    // Returns silently when the scene's DialogManager is inactive or disabled, so no dialog
    // appears and nothing signals the skip.
    if (!SceneData.DialogManager.isActiveAndEnabled)
    {
      return;
    }

    SceneData.DialogManager.ShowInfoDialog(
      TextData.Text(TextData.Label.ErrorMessageNetworkDialogTitle),
      TextData.Text(TextData.Label.ErrorMessageNetworkDialogMessage),
      TextData.Text(TextData.Label.OK),
      true);
  }

  public void ShowIAPErrorDialog()
  {
    if (!SceneData.DialogManager.isActiveAndEnabled)
    {
      return;
    }

    SceneData.DialogManager.ShowInfoDialog(
      TextData.Text(TextData.Label.ErrorMessageIapDialogTitle),
      TextData.Text(TextData.Label.ErrorMessageIapDialogMessage),
      TextData.Text(TextData.Label.OK),
      true);
  }

  /// <summary>
  /// Calls to this method are compiled only where UNITY_IOS is defined, so this dialog appears only
  /// in iOS builds.
  /// </summary>
  [System.Diagnostics.Conditional("UNITY_IOS")]
  public void ShowIAPRestoreSuccessDialog()
  {
    SceneData.DialogManager.ShowInfoDialog(
      TextData.Text(TextData.Label.IAPRestoreSuccessDialogTitle),
      TextData.Text(TextData.Label.IAPRestoreSuccessDialogMessage),
      TextData.Text(TextData.Label.OK),
      true);
  }
}
