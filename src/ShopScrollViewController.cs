/*
 * Item list of the shop. CreateList makes one button per shop item, in the master's order: the
 * hint items, remove ads when asked, and the rewarded-video hint (Code NullCode); unlock items are
 * sold from the locked dialog instead. Buttons are placed `columns` to a row, each row made
 * from the row prefab. A button click raises OnItemClick with its item.
 */
using System;
using UnityEngine;

public class ShopScrollViewController : MonoBehaviour
{
	[SerializeField]
	private GameObject content;

	[SerializeField]
	private GameObject rowPrefab;

	[SerializeField]
	private GameObject itemPrefab;

	private GameObject removeAdsButton;

	public event Action<IAPItemMaster.ItemElement> OnItemClick;

	public void CreateList(IAPItemMaster master, int columns, bool withRemoveAds)
	{
		GameObject row = null;
		int count = 0;
		foreach (IAPItemMaster.ItemElement item in master)
		{
			bool isShopItem = item.Code == IAPItemMaster.ItemElement.NullCode
				|| item.Category == IAPItemMaster.ItemElement.ItemCategory.Hint
				|| (withRemoveAds && item.Category == IAPItemMaster.ItemElement.ItemCategory.RemoveADs);
			if (!isShopItem)
			{
				continue;
			}
			if (count % columns == 0)
			{
				row = UnityEngine.Object.Instantiate(this.rowPrefab);
				row.name = "Row" + (count / columns);
				row.transform.SetParent(this.content.transform, false);
			}
			GameObject button = UnityEngine.Object.Instantiate(this.itemPrefab);
			// Named by the store id; the rewarded-video hint has none in the store.
			button.name = item.Code == IAPItemMaster.ItemElement.NullCode ? "VideoHint" : item.IdUnityIAP;
			button.transform.SetParent(row.transform, false);
			button.GetComponent<ShopItemButtonController>().SetItem(item, this.OnButtonClick);
			if (item.Category == IAPItemMaster.ItemElement.ItemCategory.RemoveADs)
			{
				this.removeAdsButton = button;
			}
			count++;
		}
	}

	public void HideRemoveAdsButton()
	{
		if (this.removeAdsButton != null)
		{
			this.removeAdsButton.SetActive(false);
		}
	}

	private void OnButtonClick(IAPItemMaster.ItemElement item)
	{
		if (this.OnItemClick != null)
		{
			this.OnItemClick(item);
		}
	}
}
