/*
 * Plays the select sound effect whenever its object receives a pointer click, separately from any
 * Button handlers on it.
 */
using UnityEngine.EventSystems;
using UnityEngine;

namespace Main.Game
{
	public class ButtonSE : MonoBehaviour, IPointerClickHandler, IEventSystemHandler
	{
		public void OnPointerClick(PointerEventData pointerEventData)
		{
			SoundManager.PlaySE(SoundManager.SEType.Select);
		}
	}
}
