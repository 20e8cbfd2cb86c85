/*
 * Awake makes the dot image fully transparent. Flash(Action) stores the given callback in
 * onComplete before calling the parameterless Flash.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class FlashAndFadeDotEffect : MonoBehaviour
{
	[SerializeField]
	private Image dot;
	[SerializeField]
	private float fadeInTime;
	[SerializeField]
	private float fadeOutTime;
	private Color alphaWhite = new Color(1f, 1f, 1f, 0f);
	private Action onComplete;
	private int? tweenId;

	private void Awake()
	{
		this.dot.color = Color.clear;
	}

	public void Flash(Action onComplete)
	{
		this.onComplete = onComplete;
		this.Flash();
	}

	public void Flash()
	{
		if (this.tweenId.HasValue)
		{
			DOTween.Kill(this.tweenId.Value, false);
		}
		this.tweenId = this.GetInstanceID();
		this.dot.color = this.alphaWhite;
		this.dot.DOFade(1f, this.fadeInTime).SetId(this.tweenId.Value).OnComplete(this.FadeOut);
	}

	private void FadeOut()
	{
		this.dot.DOFade(0f, this.fadeOutTime).SetId(this.tweenId.Value).OnComplete(delegate
		{
			if (this.onComplete != null)
			{
				this.onComplete();
			}
		});
	}
}
