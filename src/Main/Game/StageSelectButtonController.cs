/*
 * Draws one stage button for the stage number set by StageSelectRootController, in the current
 * area. Every frame it shows the stage number as one-based, colours the background with the area
 * colour, shows the clear mark for a cleared stage, and makes the button interactable only for an
 * open stage: up to the one after the highest cleared stage. A click on an open stage stores it
 * and starts the game.
 */
using Main.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Game
{
	public class StageSelectButtonController : MonoBehaviour
	{
		public int stageNumber;

		[SerializeField]
		private Text stageText;

		[SerializeField]
		private Image bgImage;

		[SerializeField]
		private Image clearImage;

		[SerializeField]
		private Button button;

		private bool IsOpen
		{
			get
			{
				return this.stageNumber <= SaveData.Instance.GetMaxClearStageNumber(SceneData.AreaNumber) + 1;
			}
		}

		private void Update()
		{
			this.stageText.text = (this.stageNumber + 1).ToString();
			this.bgImage.color = SceneData.ColorData.GetAreaColor(SceneData.AreaNumber);
			this.clearImage.gameObject.SetActive(SaveData.Instance.IsStageClear(SceneData.AreaNumber, this.stageNumber));
			this.button.interactable = this.IsOpen;
		}

		public void OnClick()
		{
			SceneData.StageNumber = this.stageNumber;
			SceneData.ChangeGameState(SceneData.GameState.Game);
		}
	}
}
