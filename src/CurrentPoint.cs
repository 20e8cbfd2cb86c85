/*
 * Drives an endless pulse on a UI image: Play builds a DOTween sequence that fades the image out
 * while scaling it up, and OnDestroy kills that sequence with the object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CurrentPoint : MonoBehaviour
{
    [SerializeField] private Image image;

    private RectTransform rectTransform;

    private Sequence sequence;

    public Color Color
    {
        set { image.color = value; }
    }

    private void Awake()
    {
        rectTransform = transform as RectTransform;
    }

    public void Play()
    {
        // The fade takes 1.2 s and the scale 1 s, so each loop lasts 1.2 s; SetLoops(-1) repeats
        // it with no end.
        sequence = DOTween.Sequence()
            .Join(image.DOFade(0, 1.2f))
            .Join(rectTransform.DOScale(2f, 1f).SetEase(Ease.OutCubic))
            .SetLoops(-1);
    }

    private void OnDestroy()
    {
        sequence.Kill();
        sequence = null;
    }
}
