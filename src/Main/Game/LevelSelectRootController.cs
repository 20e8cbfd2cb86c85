/*
 * Rebuilds the level list every time it is shown. Old rows are destroyed, and the overall clear
 * count and all-clear trophy are set from SaveData and WorldInfo. One button prefab is then
 * created per area with its areaNumber assigned, and each button updates itself every frame.
 */
using System;
using UnityEngine;
using UniRx;
using Main.Data;

namespace Main.Game
{
	public class LevelSelectRootController : MonoBehaviour
	{
		[SerializeField]
		private UnityEngine.UI.Text clearCountText;
		[SerializeField]
		private UnityEngine.UI.Image allClearTrophyImage;
		[SerializeField]
		private GameObject levelListRootObject;
		[SerializeField]
		private GameObject levelListItemPrefab;
		public void Show(bool enable)
		{
			gameObject.SetActive(enable);
			if (!enable)
			{
				return;
			}

            // Destroy takes effect at the end of the frame, so the old rows are still children
            // while the new ones are added.
            foreach(Transform child in levelListRootObject.transform)
            {
                Destroy(child.gameObject);
            }

			clearCountText.text = SaveData.Instance.GetClearCount() + "/" + SceneData.WorldInfo.GetStageCount();
			allClearTrophyImage.gameObject.SetActive(SaveData.Instance.GetClearCount() == SceneData.WorldInfo.GetStageCount());

			for (int i = 0; i < SceneData.WorldInfo.areas.Count; i++)
			{
				GameObject levelListItem = UnityEngine.Object.Instantiate(levelListItemPrefab);
				// Passing false keeps the prefab's local layout values instead of keeping its
				// world position.
				levelListItem.transform.SetParent(levelListRootObject.transform, false);
				var controller = levelListItem.GetComponent<LevelSelectButtonController>();
				controller.areaNumber = i;
			}
		}

		public void OnCloseButtonClick()
		{
			SceneData.ChangeGameState(SceneData.GameState.Home);
		}
	}
}
