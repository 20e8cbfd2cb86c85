/*
 * Runs the shop screen. Start builds the item list from the IAP master once and subscribes to
 * SaveData events that keep the hint label current. A click on an item whose Code is NullCode
 * plays a rewarded video: sound fades out and interstitials are switched off, and the closed
 * handler turns both back on and grants one hint only for a finished, unskipped video. Other items
 * need an initialized IAPManager. Hint purchases subscribe OnIAPPurchased for one result, which
 * plays the point effect on success. Closing returns to PrevState, or to Home when that is None.
 */
using Main.Data;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopRootController : MonoBehaviour
{
	private SaveData saveData;
	[SerializeField]
	private ShopScrollViewController scroll;
	[SerializeField]
	private Text hintCount;
	[SerializeField]
	private GameObject restoreButton;

	/// <summary>
	/// The caller sets this before opening. The getter is private, so only OnCloseClick reads it.
	/// </summary>
	public Main.Game.SceneData.GameState PrevState
	{
		private get;
		set;
	}

	private void Start()
	{
		this.saveData = SaveData.Instance;
		this.saveData.OnHintItemCountChange += this.OnHintItemCountChange;
		this.saveData.OnRemoveAdsItemChange += this.OnRemoveAdsItemChange;
		// The last argument is true only while the remove-ads item is not owned.
		this.scroll.CreateList(IAPManager.Instance.IAPItemMaster, 3, !this.saveData.HasRemoveAdsItem);
		this.scroll.OnItemClick += this.OnShopItemClick;
		this.restoreButton.SetActive(false);
	}

	public void Show(bool visible)
	{
		if (visible)
		{
			// Refreshes the label on every open, then asks IAPInitializer to initialize with true.
			this.OnHintItemCountChange(false);
			IAPInitializer.Instance.Initialize(true);
		}
		base.gameObject.SetActive(visible);
	}

	private void OnHintItemCountChange(bool increase)
	{
		this.hintCount.text = SaveData.Instance.HintItemCount.ToString();
	}

	private void OnRemoveAdsItemChange()
	{
		this.scroll.HideRemoveAdsButton();
	}

	public void OnShopItemClick(IAPItemMaster.ItemElement item)
	{
		if (item.Code == IAPItemMaster.ItemElement.NullCode)
		{
			Main.Game.SoundManager.FadeVolume(0f, 0.4f);
			AdSwitcher.EnableInterstitial = false;
			// Runs when the video closes. It turns interstitials back on and restores volume only
			// when sound is on, so a muted player stays muted.
			Action<AdConfig, bool, bool> rewardedVideoCompleteDelegate = delegate(AdConfig config, bool result, bool isSkip)
			{
				AdSwitcher.EnableInterstitial = true;
				if (SaveData.Instance.soundOnFlag)
				{
					Main.Game.SoundManager.FadeVolume(1f, 1f);
				}
				// A false result shows an info dialog and logs failure. A skip logs failure with
				// no reward. Only the remaining case adds a hint.
				if (!result)
				{
					Main.Game.SceneData.DialogManager.ShowInfoDialog(TextData.Text(700), TextData.Text(701), TextData.Text(206), true, null);
					GAWrapper.LogShopEvent(GAWrapper.FakeProductIdHint1, GAWrapper.ShopLabel.failure);
				}
				else if (isSkip)
				{
					GAWrapper.LogShopEvent(GAWrapper.FakeProductIdHint1, GAWrapper.ShopLabel.failure);
				}
				else
				{
					SaveData.Instance.AddHintItem(1, true);
					// The new count is argument {2}, with slots 0 and 1 null, so the text for code
					// 410 must place the count there.
					Main.Game.SceneData.DialogManager.ShowInfoDialog(TextData.Text(TextData.Label.HintAddedDialogTitle), string.Format(TextData.Text(TextData.Label.ClearHintAddDialogMessage2), new object[]
					{
						null,
						null,
						SaveData.Instance.HintItemCount
					}), TextData.Text(TextData.Label.OK), true, null);
					this.PlayPointEffect();
					GAWrapper.LogShopEvent(GAWrapper.FakeProductIdHint1, GAWrapper.ShopLabel.success);
				}
			};
			AdSwitcher.VideoHint.SetAdClosedHandler(rewardedVideoCompleteDelegate);
			AdSwitcher.VideoHint.Show();
			GAWrapper.LogShopEvent(GAWrapper.FakeProductIdHint1, GAWrapper.ShopLabel.tap);
			return;
		}
		// When IAP is not ready, an error dialog is shown and initialization is retried with
		// false. The purchase is dropped, not queued.
		if (!IAPManager.Instance.IsInitialized)
		{
			Main.Game.SceneData.DialogManager.ShowIAPErrorDialog();
			IAPInitializer.Instance.Initialize(false);
			return;
		}
		if (item.Category == IAPItemMaster.ItemElement.ItemCategory.Hint)
		{
			// Only hint items get this handler, so other categories play no point effect.
			IAPManager.Instance.OnIAPPurchased += this.OnIAPPurchased;
		}
		IAPManager.Instance.Purchase(item.IdUnityIAP);
	}

	private void OnIAPPurchased(string id, bool success)
	{
		// Removes itself first, so each subscription handles exactly one purchase result.
		IAPManager.Instance.OnIAPPurchased -= this.OnIAPPurchased;
		if (success)
		{
			this.PlayPointEffect();
		}
	}

	private void PlayPointEffect()
	{
		GameObject effectObject = Main.Game.SceneData.PointEffect();
		effectObject.transform.SetParent(this.hintCount.transform, false);
		PointEffect pointEffect = effectObject.GetComponent<PointEffect>();
		pointEffect.Color = new Color(0.9f, 0.5f, 0.18f);
		pointEffect.Play(3f, 1.4f, true);
	}

	public void OnRestoreClick()
	{
		IAPManager.Instance.Restore(delegate(bool success)
		{
		});
	}

	public void OnCloseClick()
	{
		if (this.PrevState != Main.Game.SceneData.GameState.None)
		{
			Main.Game.SceneData.ChangeGameState(this.PrevState);
			return;
		}
		Main.Game.SceneData.ChangeGameState(Main.Game.SceneData.GameState.Home);
	}

	private void OnDisable()
	{
		// Skips removal when Instance tests false. Otherwise it removes a handler whose purchase
		// never reported back before the shop was hidden.
		if (IAPManager.Instance)
		{
			IAPManager.Instance.OnIAPPurchased -= this.OnIAPPurchased;
		}
	}

	private void OnDestroy()
	{
		if (this.saveData != null)
		{
			this.saveData.OnHintItemCountChange -= this.OnHintItemCountChange;
			this.saveData.OnRemoveAdsItemChange -= this.OnRemoveAdsItemChange;
		}
	}
}
