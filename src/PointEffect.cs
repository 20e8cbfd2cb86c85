/*
 * One-shot flash effect: Play tints the image with Color, grows the object from zero to pointSize
 * while fading the image out, optionally plays the hint sound, and on completion signals
 * subscribers once and destroys the object.
 */
using System;
using DG.Tweening;
using Main.Game;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class PointEffect : MonoBehaviour
{
    [SerializeField]
    private Image flashImage;

    private readonly Subject<Unit> onAnimationComplete = new Subject<Unit>();

    public Color Color { get; set; }

    public void Play(float pointSize = 1.2f, float duration = 1.4f, bool withHintSE = true)
    {
        flashImage.color = Color;
        transform.localScale = Vector3.zero;
        var sequence = DOTween.Sequence();

        sequence
            .Append(transform.DOScale(pointSize, duration).SetEase(Ease.OutCirc))
            .Join(flashImage.DOFade(0, duration).SetEase(Ease.OutCirc))
            .OnComplete(() =>
            {
                // One value and then completion are sent before Destroy removes the object.
                onAnimationComplete.OnNext(Unit.Default);
                onAnimationComplete.OnCompleted();
                Destroy(gameObject);
            });

        if (withHintSE)
        {
            Main.Game.SoundManager.PlaySE(SoundManager.SEType.Hint);
        }
    }

    /// <summary>
    /// Subscribe before the animation ends: after OnCompleted, a late subscriber receives only
    /// completion and no value.
    /// </summary>
    public IObservable<Unit> OnAnimationCompleteAsObservable()
    {
        return onAnimationComplete;
    }
}
