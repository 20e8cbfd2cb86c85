/*
 * ScriptableObject asset listing the purchasable items. It exposes the list through an indexer and
 * through enumeration, so callers can query it with LINQ, as level selection does for UnLockLevel
 * items. Each ItemElement carries store ids, a category with an Extra number, and Japanese and
 * English prices and names chosen by system language.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;
using System.Collections.Generic;
using System.Collections;

public class IAPItemMaster : ScriptableObject, IEnumerable<IAPItemMaster.ItemElement>, IEnumerable
{
	[Serializable]
	public class ItemElement
	{
		public enum ItemCategory
		{
			None,
			Hint,
			UnLockLevel,
			RemoveADs
		}

		/// <summary>
		/// Code of elements that are not store products. The shop treats such an item as the
		/// rewarded-video hint.
		/// </summary>
		public static readonly int NullCode = -1;

		public int Code = NullCode;

		public ProductType ProductType;

		public ItemCategory Category;

		public string IdUnityIAP;

		public string IdAndroid;

		public string IdIOS;

		/// <summary>
		/// For UnLockLevel items, level selection compares this with the area number to find the
		/// unlock product.
		/// </summary>
		public int Extra;

		private string localPrice;

		public string JpPrice;

		public string JpProductName;

		public string EnPrice;

		public string EnProductName;

		public string LocalDescription;

		public string LocalPrice
		{
			get
			{
				// A non-empty localPrice set from outside takes priority. Otherwise the fixed
				// price for the system language is used; for example, an empty localPrice on an
				// English system gives EnPrice.
				if (!string.IsNullOrEmpty(localPrice))
				{
					return localPrice;
				}
				return IsJp() ? JpPrice : EnPrice;
			}
			set
			{
				localPrice = value;
			}
		}

		public string LocalProductName
		{
			get
			{
				return IsJp() ? JpProductName : EnProductName;
			}
		}

		private static bool IsJp()
		{
			return Application.systemLanguage == SystemLanguage.Japanese;
		}

		public override string ToString()
		{
			// Prints both the raw localPrice field ({7}) and the resolved LocalPrice property
			// ({13}).
			return string.Format("Code: {0}, ProductType: {1}, Category: {2}, IdUnityIap: {3}, IdAndroid: {4}, IdIos: {5}, Extra: {6}, LocalPrice: {7}, JpPrice: {8}, JpProductName: {9}, EnPrice: {10}, EnProductName: {11}, LocalDescription: {12}, LocalPrice: {13}, LocalProductName: {14}", new object[] { Code, ProductType, Category, IdUnityIAP, IdAndroid, IdIOS, Extra, localPrice, JpPrice, JpProductName, EnPrice, EnProductName, LocalDescription, LocalPrice, LocalProductName });
		}
	}

	public List<ItemElement> ItemElementList;

	public ItemElement this[int i]
	{
		get
		{
			return this.ItemElementList[i];
		}
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public IEnumerator<ItemElement> GetEnumerator()
	{
		return ItemElementList.GetEnumerator();
	}
}
