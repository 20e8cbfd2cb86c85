/*
 * Moves an image left by speed local units each frame and wraps it to the right edge after it
 * passes the left edge.
 */
using UnityEngine;

namespace Main.Game
{
	public class HomeAnimationImageController : MonoBehaviour
	{
		public float speed;

		private float edgeX;

		private readonly float margin = 100f;

		private void Start()
		{
			// Half the canvas width, plus the image width, plus a 100-unit margin. For example, a
			// 1080 canvas and a 200-wide image give 840, so the image jumps from below -840 to
			// 840.
			this.edgeX = 0.5f * CanvasHelper.Size.x + (base.transform as RectTransform).sizeDelta.x + this.margin;
		}

		private void Update()
		{
			if (base.transform.localPosition.x < -this.edgeX)
			{
				Vector3 localPosition = base.transform.localPosition;
				localPosition.x = this.edgeX;
				base.transform.localPosition = localPosition;
			}
			base.transform.localPosition += Vector3.left * this.speed;
		}
	}
}
