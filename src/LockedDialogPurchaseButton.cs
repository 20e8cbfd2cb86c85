/*
 * Purchase button of the locked-level dialog. ApplyLevelColor paints the price text and every
 * listed image in the same level color.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using IAPProduct = IAPItemMaster.ItemElement;
using Main.Data;

public class LockedDialogPurchaseButton : MonoBehaviour
{
	[SerializeField]
	private List<Image> tintChangeImageList;
	[SerializeField]
	private Text price;

	public void ApplyLevelColor(Color color)
	{
		this.price.color = color;
		this.tintChangeImageList.ForEach(delegate(Image image)
		{
			image.color = color;
		});
	}
}
