/*
 * Handles the in-game hint button. It shows the saved hint count and refreshes it on SaveData
 * change events. A click spends one hint item to show a stage hint, and opens the shop instead
 * when none are left. Further clicks are ignored for one second after each accepted click.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Game
{
	public class HintButtonController : MonoBehaviour
	{
		[SerializeField]
		private FlashAndFadeDotEffect dotEffect;
		[SerializeField]
		private Button button;
		public Text hintCountText;

		/// <summary>
		/// Click gate. Each accepted click clears it, and a one-second timer or OnEnable sets it
		/// again.
		/// </summary>
		private bool enable;

		private void Start()
		{
			Main.Data.SaveData.Instance.OnHintItemCountChange += this.OnHintItemCountChange;
		}

		private void OnEnable()
		{
			this.enable = true;
			this.hintCountText.text = Main.Data.SaveData.Instance.HintItemCount.ToString();
		}

		private void OnHintItemCountChange(bool withIncreaseEffect)
		{
			// The point effect plays only for increases while the button is active in the
			// hierarchy.
			if (withIncreaseEffect && base.gameObject.activeInHierarchy)
			{
				SceneData.GameRootController.PointEffect(base.transform, true);
			}
			this.hintCountText.text = Main.Data.SaveData.Instance.HintItemCount.ToString();
		}

		public void OnClick()
		{
			if (!this.enable)
			{
				return;
			}
			SoundManager.PlaySE(SoundManager.SEType.Select);
			this.enable = false;
			Observable.Timer(TimeSpan.FromSeconds(1.0)).Subscribe(delegate(long _)
			{
				this.enable = true;
			});
			// Compares the stage's hint list with three entries per hint already used. For
			// example, UseHintCount 2 gives 6, so a stage with 6 or fewer entries gets no hint and
			// nothing is spent.
			int shownHintCount = 3 * SceneData.GameRootController.UseHintCount;
			if (SceneData.StageInfo.hint.Count <= shownHintCount)
			{
				return;
			}
			if (!Main.Data.SaveData.Instance.HasHintItem)
			{
				SceneData.ChangeGameState(SceneData.GameState.Shop);
				SceneData.ShowShield();
				return;
			}
			SceneData.ShowShield();
			this.dotEffect.Flash();
			// The item is consumed and saved before ShowHint is called.
			Main.Data.SaveData.Instance.ConsumeHintItem();
			Main.Data.SaveData.Instance.Save();
			SceneData.GameRootController.ShowHint();
		}
	}
}
