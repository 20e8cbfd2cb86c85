/*
 * One item button of the shop. Every frame it shows the item's name and price in the system
 * language, so a price the store fills in later shows up. A click hands the item to the callback
 * set with SetItem.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopItemButtonController : MonoBehaviour
{
	[SerializeField]
	private Text nameText;

	[SerializeField]
	private Text priceText;

	private IAPItemMaster.ItemElement item;

	private Action<IAPItemMaster.ItemElement> onClick;

	public void SetItem(IAPItemMaster.ItemElement item, Action<IAPItemMaster.ItemElement> onClick)
	{
		this.item = item;
		this.onClick = onClick;
	}

	private void Update()
	{
		this.nameText.text = this.item.LocalProductName;
		this.priceText.text = this.item.LocalPrice;
	}

	public void OnClick()
	{
		this.onClick(this.item);
	}
}
