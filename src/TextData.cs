/*
 * Holds localized strings in two lists and looks them up by numeric code. Awake stores the asset
 * as the static Instance and selects the Japanese list when the system language is Japanese, or
 * the English list otherwise. Text and Format then search the selected list. The static lookups
 * work only after Awake has run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class TextData : ScriptableObject
{
	[Serializable]
	public class TextElement
	{
		public int code;

		public string text;

		public TextElement(int code, string text)
		{
			this.code = code;
			this.text = text;
		}
	}

	public enum Label
	{
		Unknown = -1,
		OK = 101,
		Yes = 102,
		No = 103,
		UpdatePenaltyBonusDialogTitle = 104,
		UpdatePenaltyBonusDialogMessage = 105,
		ClearCompleteLevelDialogTitle = 400,
		ClearNextLevelDialogMessage1 = 403,
		ClearNextLevelDialogMessage2 = 404,
		ClearReviewRequest = 405,
		ClearReviewRequest2 = 406,
		ReviewRequest = 407,
		ClearHintAddDialogMessage1 = 408,
		HintAddedDialogTitle = 409,
		ClearHintAddDialogMessage2 = 410,
		ClearHintByMovieAdsLuckyChanceMessage1 = 411,
		ClearHintByMovieAdsLuckyChanceMessage2 = 412,
		ClearHintByMovieAdsLuckyChanceMessage3 = 413,
		ClearIncentiveChanceLevel2Message = 414,
		ClearIncentiveChanceLevel2Message2 = 415,
		IAPRestoreSuccessDialogTitle = 500,
		IAPRestoreSuccessDialogMessage = 501,
		ErrorMessageNetworkDialogTitle = 702,
		ErrorMessageNetworkDialogMessage = 703,
		ErrorMessageIapDialogTitle = 704,
		ErrorMessageIapDialogMessage = 705,
	}

	public List<TextElement> JpTextElementList;

	public List<TextElement> EnTextElementList;

	private List<TextElement> currentTextElementList;

	public static TextData Instance
	{
		get;
		private set;
	}

	private void Awake()
	{
		Instance = this;
		UpdateLanguage();
	}

	public static string Text(int code)
	{
		return Instance.TextByCode(code);
	}

	public static string Format(int code, params object[] paramsObjects)
	{
		return string.Format(Instance.TextByCode(code), paramsObjects);
	}

	public static string Text(Label label)
	{
		return Text((int)label);
	}

	public static string Format(Label label, params object[] paramsObjects)
	{
		return Format((int)label, paramsObjects);
	}

	private string TextByCode(int code)
	{
		// Linear search. With duplicate codes, the first matching element in the list wins.
		TextElement textElement = this.currentTextElementList.FirstOrDefault((TextElement element) => element.code == code);
		return textElement.text;
	}

	public void UpdateLanguage()
	{
		if (Application.systemLanguage == SystemLanguage.Japanese)
		{
			currentTextElementList = this.JpTextElementList;
		}
		else
		{
			currentTextElementList = this.EnTextElementList;
		}
	}
}
