/*
 * One line of the stage on the normal, one-way and twice line prefabs. GameRootController sets
 * lineInfo and counts the finished passes in drawLineCount. The line image shows the whole line in
 * the line colour; over it, the drawn image of the pass in progress shows the drawn share in the
 * drawn-line colour, growing from the end the pass starts at. A Twice line has a second drawn
 * image for its second pass and shows its first pass half transparent.
 */
using System;
using DG.Tweening;
using Main.Data;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Game
{
    public class LineController : MonoBehaviour
    {
        [SerializeField]
        private Image lineImage;
        [SerializeField]
        private Image drawImage;
        /// <summary>
        /// Used only by the Twice line.
        /// </summary>
        [SerializeField]
        private Image secondDrawImage;

        // Set at run time by GameRootController, so not copied from the prefab.
        [NonSerialized]
        public LineInfo lineInfo;
        public int drawLineCount;

        private readonly Subject<Unit> onAnimationComplete = new Subject<Unit>();

        /// <summary>
        /// Normal until drawn once, Twice until drawn twice, OneWay once and only from its begin
        /// point.
        /// </summary>
        public bool CanDraw(PointInfo from)
        {
            switch (lineInfo.type)
            {
                case LineInfo.Type.Normal:
                    return drawLineCount < 1;
                case LineInfo.Type.Twice:
                    return drawLineCount < 2;
                case LineInfo.Type.OneWay:
                    return drawLineCount < 1 && from.position == lineInfo.beginPosition;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Shows rate (0 to 1) of the pass in progress drawn, from the begin end, or from the end
        /// end when reverse. Finished passes keep their drawing.
        /// </summary>
        public void DrawLine(float rate, bool reverse = false)
        {
            SetDrawnShare(PassImage(drawLineCount), rate, reverse);
        }

        /// <summary>
        /// Undoes the last finished pass.
        /// </summary>
        public void EraseLine()
        {
            drawLineCount--;
            SetDrawnShare(PassImage(drawLineCount), 0f, false);
        }

        /// <summary>
        /// Undoes every pass.
        /// </summary>
        public void EraseLineBoth()
        {
            drawLineCount = 0;
            SetDrawnShare(drawImage, 0f, false);
            SetDrawnShare(secondDrawImage, 0f, false);
        }

        /// <summary>
        /// Colours the line for the stage, clears its drawing and fades it in.
        /// </summary>
        public void FadeInAnimation(float duration)
        {
            lineImage.color = SceneData.ColorData.GetLineColor();
            drawImage.color = SceneData.ColorData.GetDrawLineColor();
            secondDrawImage.color = SceneData.ColorData.GetDrawLineColor();
            // A Twice line's first pass stays half transparent, so its second pass shows over it.
            if (lineInfo.type == LineInfo.Type.Twice)
            {
                drawImage.SetAlpha(0.5f);
            }
            SetDrawnShare(drawImage, 0f, false);
            SetDrawnShare(secondDrawImage, 0f, false);
            lineImage.SetAlpha(0f);
            lineImage.DOFade(1f, duration)
                .OnComplete(() =>
                {
                    // One value and then completion; a later subscriber still gets the completion.
                    onAnimationComplete.OnNext(Unit.Default);
                    onAnimationComplete.OnCompleted();
                });
        }

        public IObservable<Unit> OnAnimationCompleteAsObservable()
        {
            return onAnimationComplete;
        }

        /// <summary>
        /// The drawn image of pass index 0 or 1; only a Twice line gets a pass 1.
        /// </summary>
        private Image PassImage(int pass)
        {
            return pass == 0 ? drawImage : secondDrawImage;
        }

        /// <summary>
        /// Sizes the image to rate of this line's length and moves it against the end it grows
        /// from. For example, on a line 2 long, rate 0.5 gives width 1 at x -0.5, or at 0.5 when
        /// reverse.
        /// </summary>
        private void SetDrawnShare(Image image, float rate, bool reverse)
        {
            Vector2 size = ((RectTransform)transform).sizeDelta;
            float width = size.x * rate;
            float x = (size.x - width) / 2f;
            image.rectTransform.sizeDelta = new Vector2(width, size.y);
            image.rectTransform.localPosition = new Vector2(reverse ? x : -x, 0f);
        }
    }
}
