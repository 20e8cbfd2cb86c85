/*
 * Draws one level button for the area number set by LevelSelectRootController and handles its
 * clicks. Every frame it sets the colors from the area color and picks one of three labels from
 * SaveData and WorldInfo: Perfect with a trophy when every stage is cleared, LOCKED when the area
 * cannot be played, or a star with cleared/total. A click on a locked area finds the UnLockLevel
 * item whose Extra equals the area and passes it, or null when none matches, to the locked dialog.
 * Otherwise the click stores the area and moves to stage selection.
 */
using Main.Data;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Main.Game
{
	public class LevelSelectButtonController : MonoBehaviour
	{
		public int areaNumber;

		[SerializeField]
		private Text levelText;

		[SerializeField]
		private Image bgImage;

		[SerializeField]
		private Image trophyImage;

		[SerializeField]
		private Text clearCountText;

		private void Update()
		{
			// areaNumber starts at zero, so area 0 is shown as LEVEL 1.
			this.levelText.text = "LEVEL " + (this.areaNumber + 1);
			this.levelText.color = Color.white;
			this.bgImage.color = SceneData.ColorData.GetAreaColor(this.areaNumber);
			this.clearCountText.color = SceneData.ColorData.GetAreaColor(this.areaNumber);
			this.UpdateButton();
		}

		private void UpdateButton()
		{
			// Checked before the lock test, so a fully cleared area shows Perfect even when
			// CanPlay is false.
			if (Main.Data.SaveData.Instance.GetClearCount(this.areaNumber) == SceneData.WorldInfo.areas[this.areaNumber].stages.Count)
			{
				this.PerfectButtonState();
			}
			else if (!Main.Data.SaveData.Instance.CanPlay(this.areaNumber))
			{
				this.trophyImage.gameObject.SetActive(false);
				this.clearCountText.text = "LOCKED";
			}
			else
			{
				this.trophyImage.gameObject.SetActive(false);
				// For example, 3 of 20 stages cleared gives "★     3/20".
				this.clearCountText.text = string.Concat(new object[]{
					"★     ",
					Main.Data.SaveData.Instance.GetClearCount(this.areaNumber),
					"/",
					SceneData.WorldInfo.areas[this.areaNumber].stages.Count
				});
			}
		}

		private void PerfectButtonState()
		{
			this.trophyImage.gameObject.SetActive(true);
			this.clearCountText.text = "Perfect";
		}

		public void OnClick()
		{
			if (!Main.Data.SaveData.Instance.CanPlay(this.areaNumber))
			{
				IAPItemMaster itemMaster = IAPManager.Instance.IAPItemMaster;
				IAPItemMaster.ItemElement info = (from item in itemMaster
				where item.Category == IAPItemMaster.ItemElement.ItemCategory.UnLockLevel
				where item.Extra == this.areaNumber
				select item).FirstOrDefault();
				SceneData.DialogManager.ShowLockedDialog(this.areaNumber, info);
			}
			else
			{
				SceneData.AreaNumber = this.areaNumber;
				SceneData.ChangeGameState(SceneData.GameState.StageSelect);
			}
		}
	}
}
