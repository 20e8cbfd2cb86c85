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

	public static string Format(int code, params object[] parasmsObjects)
	{
		return string.Format(Instance.TextByCode(code), parasmsObjects);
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
