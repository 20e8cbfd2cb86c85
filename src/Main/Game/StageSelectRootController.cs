/*
 * Rebuilds the stage list of the current area every time it is shown. Old rows are destroyed, the
 * level title is set, and one button prefab is created per stage with its stageNumber assigned;
 * each button updates itself every frame. The close button returns to level select.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Main.Game
{
	public class StageSelectRootController : MonoBehaviour
	{
		[SerializeField]
		private Text levelText;
		[SerializeField]
		private GameObject stageListRootObject;
		[SerializeField]
		private GameObject stageListItemPrefab;

		public void Show(bool enable)
		{
			gameObject.SetActive(enable);
			if (!enable)
			{
				return;
			}

			// Destroy takes effect at the end of the frame, so the old rows are still children
			// while the new ones are added.
			foreach (Transform child in stageListRootObject.transform)
			{
				Destroy(child.gameObject);
			}

			levelText.text = "LEVEL " + (SceneData.AreaNumber + 1);

			for (int i = 0; i < SceneData.CurrentArea.stages.Count; i++)
			{
				GameObject stageListItem = UnityEngine.Object.Instantiate(stageListItemPrefab);
				// Named by the stage number as shown, so each row can be told apart.
				stageListItem.name = "Stage" + (i + 1);
				stageListItem.transform.SetParent(stageListRootObject.transform, false);
				var controller = stageListItem.GetComponent<StageSelectButtonController>();
				controller.stageNumber = i;
			}
		}

		public void OnCloseButtonClick()
		{
			SceneData.ChangeGameState(SceneData.GameState.LevelSelect);
		}
	}
}
