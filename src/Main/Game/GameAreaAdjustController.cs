/*
 * Multiplies the object's local scale once in Start by the inspector value scale; for example, 0.8
 * shrinks it to 80 percent.
 */
using UnityEngine;

namespace Main.Game
{
	public class GameAreaAdjustController : MonoBehaviour
	{
		public float scale;

		private void Start()
		{
			base.transform.localScale *= scale;
		}
	}
}
