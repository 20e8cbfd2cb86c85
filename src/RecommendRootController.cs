/*
 * Shows a list of recommended apps read from a remote JSON file. The first enable starts a
 * coroutine that downloads and parses the file. Only a successful parse sets isFetchJsonComplete,
 * so an offline or failed attempt is tried again on the next enable. UpdateScrollView picks the
 * Japanese or English section by system language. It builds icon and store URLs by joining base
 * URLs with per-app paths, using the iOS or Android fields by platform.
 */
using OneLine.Recommend;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RecommendRootController : MonoBehaviour
{
	private static readonly string JsonUrl = "https://data.example/1line/recommend-app-v2.json";

	/// <summary>
	/// Stays false after any failed download or parse, which lets OnEnable try again.
	/// </summary>
	private bool isFetchJsonComplete;

	[SerializeField]
	private Text titleText;

	[SerializeField]
	private RecommendScrollView recommendScrollView;

	private void Awake()
	{
		this.titleText.text = TextData.Text(0x12F);
	}

	private void OnEnable()
	{
		if (isFetchJsonComplete)
		{
			return;
		}
		this.FetchJsonData();
	}

	public void OnCloseButtnClick()
	{
		Main.Game.SceneData.ChangeGameState(Main.Game.SceneData.GameState.Home);
	}

	public void Show(bool showHide)
	{
		gameObject.SetActive(showHide);
	}

	public void UpdateScrollView(RecommendInfo recommendInfo)
	{
		// Cleared first, so a repeat call replaces the entries instead of adding to them.
		recommendScrollView.Clear();
		AppInfo app_info = recommendInfo.app_info;
		// Any system language other than Japanese uses the English block.
		Local local = Application.systemLanguage == SystemLanguage.Japanese ? app_info.jp : app_info.en;
		List<Info> info = local.info;
		if (RuntimeHelper.IsIOS)
		{
			info.ForEach(delegate(Info element)
			{
				// Plain joining: base "a/" plus icon "b.png" gives "a/b.png", so any separator has
				// to be in one of the two parts.
				string iconUrl = new StringBuilder().Append(recommendInfo.icon_base_url_ios).Append(element.icon).ToString();
				string storeUrl = new StringBuilder().Append(local.appstore_base_url).Append(element.store_url.ios).ToString();
				recommendScrollView.AddElement(element.id, element.title, element.sub_title, iconUrl, storeUrl);
			});
		}
		else
		{
			info.ForEach(delegate(Info element)
			{
				string iconUrl = new StringBuilder().Append(recommendInfo.icon_base_url_android).Append(element.icon).ToString();
				string storeUrl = new StringBuilder().Append(local.googleplay_base_url).Append(element.store_url.android).ToString();
				recommendScrollView.AddElement(element.id, element.title, element.sub_title, iconUrl, storeUrl);
			});
		}
	}

	private void FetchJsonData()
	{
		StartCoroutine(this.FetchJsonDataLoop());
	}

	private IEnumerator FetchJsonDataLoop()
	{
		// With no network the coroutine ends without setting the flag, so the next enable tries
		// again.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			yield break;
		}
		using UnityWebRequest www = UnityWebRequest.Get(JsonUrl);
		yield return www.Send();
		string jsonString;
		// Only an error-free response with HTTP 200 is accepted. Anything else ends the coroutine
		// without changing the list.
		if (!www.isError && www.responseCode == 200L)
		{
			jsonString = www.downloadHandler.text;
		}
		else
		{
			yield break;
		}
		// A parse exception is caught and kept in parseError. In that case the list is left as it
		// was and the flag stays false.
		Exception parseError = null;
		RecommendInfo recommendInfo = null;
		try
		{
			recommendInfo = JsonUtility.FromJson<RecommendInfo>(jsonString);
		}
		catch (Exception e)
		{
			parseError = e;
		}
		if (parseError == null)
		{
			isFetchJsonComplete = true;
			UpdateScrollView(recommendInfo);
		}
	}
}
