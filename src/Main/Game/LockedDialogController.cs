/*
 * Shown when a player opens a level that is still locked. It offers an in-app purchase, a review
 * that unlocks the level, or cancel, and every path ends by destroying the dialog. Show must come
 * first, because it stores the level and the purchase item that the button handlers use. After a
 * purchase starts, the dialog listens for the result and unsubscribes from it in the result
 * handler and again in OnDestroy.
 */
using System;
using Main.Data;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Game
{
    public class LockedDialogController : MonoBehaviour
    {
        [SerializeField] private GameObject reviewButton;
        [SerializeField] private LockedDialogPurchaseButton purchaseButton;
        [SerializeField] private Text titleText;
        [SerializeField] private Text messageText;
        [SerializeField] private Text purchaseText;
        [SerializeField] private Text levelText;
        [SerializeField] private Text reviewText;
        [SerializeField] private Text cancelText;
        [SerializeField] private Text priceText;
        [SerializeField] private GameObject spacer;

        private IAPItemMaster.ItemElement unlockLevelItem;

        public event Action OnReviewButtonClickEvent;

        private int areaNumber;


        public bool IsIOSLevel2 { get; set; }

        private static bool IsIOS
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// areaNumber is zero-based; the level number shown is areaNumber + 1.
        /// </summary>
        public void Show(int areaNumber, IAPItemMaster.ItemElement itemElement)
        {
            this.areaNumber = areaNumber;
            unlockLevelItem = itemElement;

            purchaseButton.ApplyLevelColor(SceneData.ColorData.GetAreaColor(areaNumber));

            // Must run before the activeSelf check below, which chooses the message text from the
            // review button's visibility.
            SetReviewButton(areaNumber);

            titleText.text = TextData.Text(200);

            if (reviewButton.activeSelf)
            {
                messageText.text = TextData.Text(201);
            }
            else
            {
                // Format values: {0} is the number of the previous level as shown, {1} is this
                // level's. Example: areaNumber 2 gives 2 and 3.
                messageText.text = string.Format(TextData.Text(202), areaNumber,
                    (areaNumber + 1));
            }

            priceText.text = unlockLevelItem != null ? unlockLevelItem.LocalPrice : string.Empty;
            purchaseText.text = TextData.Text(205);
            reviewText.text = TextData.Text(204);
            cancelText.text = TextData.Text(206);

            levelText.text = string.Format("LEVEL{0}", areaNumber + 1);
        }

        /// <summary>
        /// The button is hidden if any one of these checks fails; the level number it checks is
        /// zero-based.
        /// </summary>
        private void SetReviewButton(int areaNumber)
        {
            if (!IsIOS)
            {
                SetReviewButtonVisible(false);
                return;
            }

            if (areaNumber != 1)
            {
                SetReviewButtonVisible(false);
                return;
            }

            if (!SceneData.EnableIncentiveReview)
            {
                SetReviewButtonVisible(false);
                return;
            }

            IsIOSLevel2 = true;
        }

        public void OnReviewButtonClick()
        {
            Common.ReviewUtility.ShowReviewPage("com.example.app");

            // The review unlocks level index 1 only; for any other level it just sets the review
            // flag.
            if (areaNumber == 1)
            {
                SaveData.Instance.UnlockArea(1);
                SaveData.Instance.Save();
            }

            SaveData.Instance.reviewFlag = true;
            SaveData.Instance.Save();

            if (OnReviewButtonClickEvent != null)
            {
                OnReviewButtonClickEvent();
            }

            // The event is raised before the dialog is destroyed, so handlers still find it alive.
            Destroy(gameObject);
        }

        public void OnPurchaseClick()
        {
            if (unlockLevelItem == null)
            {
                return;
            }

            IAPManager iapManager = IAPManager.Instance;

            // If purchasing is not ready yet, this starts initialization and stops here, so the
            // player must tap again.
            if (!iapManager.IsInitialized)
            {
                iapManager.InitializePurchasing();
                return;
            }

            string productId = unlockLevelItem.IdUnityIAP;

            iapManager.Purchase(productId);
            // Subscribes after starting the purchase; the handler removes itself when the result
            // arrives.
            iapManager.OnIAPPurchased += OnPurchased;
        }

        /// <summary>
        /// Closes the dialog whether the purchase succeeded or failed.
        /// </summary>
        private void OnPurchased(string productId, bool success)
        {
            IAPManager.Instance.OnIAPPurchased -= OnPurchased;

            Destroy(gameObject);
        }

        private void SetReviewButtonVisible(bool visible)
        {
            // The spacer takes the review button's place when the button is hidden.
            spacer.SetActive(!visible);
            reviewButton.SetActive(visible);
        }

        public void OnCancelButtonClick()
        {
            Destroy(gameObject);
        }

        private void OnDestroy()
        {
            try
            {
                // Removing the handler again costs nothing if it is already gone; any exception is
                // logged rather than passed on during destruction.
                IAPManager.Instance.OnIAPPurchased -= OnPurchased;
            }
            catch (Exception e)
            {
                GAWrapper.LogException("LockedDialogContoller " + e.StackTrace, false);
            }
        }
    }
}
