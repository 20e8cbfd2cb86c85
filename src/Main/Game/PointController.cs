/*
 * One point of the stage on the point prefab. GameRootController sets pointInfo and links the lines
 * that can be drawn from this point into lineControllers. The point image takes the point colour,
 * ScaleInAnimation grows the point from nothing, and the route number text shows the hint's route
 * numbers of this point, all of them when the route visits it more than once. A press on the
 * point selects it as the start of the stroke while the route is still empty.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Main.Data;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Main.Game
{
    public class PointController : MonoBehaviour, IPointerDownHandler
    {
        [SerializeField]
        private Image pointImage;
        [SerializeField]
        private Text routeNumberText;

        // Set at run time by GameRootController, so not copied from the prefab.
        [NonSerialized]
        public PointInfo pointInfo;
        [NonSerialized]
        public List<LineController> lineControllers = new List<LineController>();

        /// <summary>
        /// Route numbers in the order they were added.
        /// </summary>
        private readonly List<int> routeNumbers = new List<int>();

        private readonly Subject<Unit> onAnimationComplete = new Subject<Unit>();

        /// <summary>
        /// Colours the point for the stage and grows it from nothing.
        /// </summary>
        public void ScaleInAnimation(float duration)
        {
            pointImage.color = SceneData.ColorData.GetPointColor();
            transform.localScale = Vector3.zero;
            transform.DOScale(1f, duration)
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
        /// The linked line whose other end lies at endPosition, or null.
        /// </summary>
        public LineController GetLineController(Vector2 endPosition)
        {
            foreach (LineController line in lineControllers)
            {
                // One end of every linked line is this point, so matching either end finds it.
                if (line.lineInfo.beginPosition == endPosition || line.lineInfo.endPosition == endPosition)
                {
                    return line;
                }
            }

            return null;
        }

        public void AddHintRouteNumber(int number)
        {
            routeNumbers.Add(number);
        }

        /// <summary>
        /// Shows every added number, for example "2,6" for a point visited second and sixth.
        /// </summary>
        public void ShowRouteNumber()
        {
            routeNumberText.text = string.Join(",", routeNumbers);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Once a route exists, GameRootController continues from its last point instead.
            var gameRoot = SceneData.GameRootController;
            if (gameRoot.playerRoute.Count == 0)
            {
                gameRoot.nowPointController = this;
            }
        }
    }
}
