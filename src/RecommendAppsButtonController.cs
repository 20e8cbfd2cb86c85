/*
 * Home button to the recommended apps. A click raises OnClickEvent first, so its handlers still
 * read EnableHintBonus as it was. On the first visit ever it then grants one hint item and saves
 * in PlayerPrefs that the bonus was received, which turns EnableHintBonus off for good.
 */
using Main.Data;
using System;
using UnityEngine;

public class RecommendAppsButtonController : MonoBehaviour
{
	private static readonly string HintBonusReceivedKey = "1line.recommendAppsHintBonusReceived";

	public event Action OnClickEvent;

	public bool EnableHintBonus
	{
		get
		{
			return !PlayerPrefHelper.GetBool(RecommendAppsButtonController.HintBonusReceivedKey);
		}
	}

	public void OnClick()
	{
		if (this.OnClickEvent != null)
		{
			this.OnClickEvent();
		}
		if (this.EnableHintBonus)
		{
			// The flag is set before the hint is added, so the save that AddHintItem writes to
			// disk holds both.
			PlayerPrefHelper.SetBool(RecommendAppsButtonController.HintBonusReceivedKey, true);
			SaveData.Instance.AddHintItem(1, true);
		}
	}
}
