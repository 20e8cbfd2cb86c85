/*
 * Runs one stage of the line-tracing puzzle. It builds point and line objects from the stage data,
 * turns pointer drags into drawn lines each frame, and records the visited points in playerRoute.
 * SetUpStage and StartAnimation prepare a stage behind the input shield. Update then extends
 * playerRoute one line at a time until its length equals the stage's hint list, and StageClear
 * chains the clear effect, saving, leaderboard and achievement updates, and the result and clear
 * dialogs. Undo and hints use the same playerRoute, nowPointController and per-line draw state as
 * Update, and UseHintCount sets how many hint route numbers are shown, three per use.
 */
using Main.Data;
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Main.Common;
using Main.Common.Extension;
using UniRx;

namespace Main.Game
{
    /// <summary>
    /// Owns the stage's point and line controllers and the player's route, which SetUpStage
    /// rebuilds on every start, reset or next stage.
    /// </summary>
    public class GameRootController : MonoBehaviour
    {
        /// <summary>
        /// Replaced with SceneData.StageInfo in SetUpStage; DrawStage overwrites its points list
        /// with points derived from its lines.
        /// </summary>
        [SerializeField]
        private StageInfo currentStageInfo;
        [SerializeField]
        private RawImage headerBGImage;
        [SerializeField]
        private Text levelNumberText;
        [SerializeField]
        private Text stageNumberText;
        [SerializeField]
        private Image buttonsBGImage;
        [SerializeField]
        private Image clearHeaderBGImage;
        /// <summary>
        /// Keeps the lines' draw order; it is cleared with the stage and reordered one frame after
        /// objects are created or a line is drawn.
        /// </summary>
        [SerializeField]
        private OrderAdjuster orderAdjuster;
        [SerializeField]
        private Transform currentPointRoot;
        [SerializeField]
        private GameObject currentPointPrefab;
        [SerializeField]
        private Image drawLineImage;

        //--added 201605171000
        [SerializeField]
        public GameObject pointsRootObject;	//点の母体オブジェクトを入れる
        [SerializeField]
        public GameObject linesRootObject;	//線の母体オブジェクトを入れる

        [SerializeField]
        public GameObject pointPrefab;	//点のプリハブを入れる
        [SerializeField]
        public GameObject normalLinePrefab;	//線１のプリハブを入れる
        [SerializeField]
        public GameObject onewayLinePrefab;	//線２のプリハブを入れる
        [SerializeField]
        public GameObject twiceLinePrefab;	//線３のプリハブを入れる
        [SerializeField]
        public GameObject flashPrefab;	//エフェクトのプリハブを入れる

        /// <summary>
        /// Static, so every instance shares the map built by the most recent Awake; DrawStage looks
        /// up each line's prefab here by its type.
        /// </summary>
        private static Dictionary<LineInfo.Type, GameObject> linePrefabMap;
        public PointController nowPointController;   // 現在選択中の点
        //ゲーム制御ここまで

        //ヒント対象のコントローラー
        private List<PointController> hintPointControllers;

        //--added 201605171000
        public List<PointController> playerRoute = new List<PointController>();		//プレイヤーの全探索
        public List<PointController> pointControllers = new List<PointController>();	//点のコントローラー達
        public List<LineController>  lineControllers  = new List<LineController>();	//線のコントローラー達

        private bool clearFlag;   // クリアしてたらtrue
        /// <summary>
        /// Marker that sits on the last point of playerRoute and is hidden while the route is
        /// empty.
        /// </summary>
        private CurrentPoint currentPoint;
        /// <summary>
        /// Result of StageFinishProcessHelper.SaveClearAndCalcResult; None means the result dialog
        /// is shown without a following clear dialog.
        /// </summary>
        private ClearDialogController.ClearDialogType resultDialogType = ClearDialogController.ClearDialogType.None;
        /// <summary>
        /// Set only when a clear dialog will follow the result dialog; OnCloseClearDialog and
        /// OnCloseAllDialog depend on it, and DisposeDialog resets it to null.
        /// </summary>
        private ResultDialogController resultDialogController;
        /// <summary>
        /// The guide line's visibility is switched through this renderer's alpha instead of by
        /// enabling or disabling the object.
        /// </summary>
        private CanvasRenderer drawLineImageRenderer;

        /// <summary>
        /// Realtime timestamp taken in NextGame; PastTimeSec measures from it.
        /// </summary>
        private float startStageTimeSec;
        /// <summary>
        /// Sum of every pause-to-resume gap since the stage started, subtracted from the elapsed
        /// time.
        /// </summary>
        private float suspendTimeSecTotal;
        /// <summary>
        /// Realtime at the last pause, or 0 while the application is running.
        /// </summary>
        private float onPauseTimeSec;

        private RectTransform pointRootRectTrans;
        private RectTransform headerBGImageTransform;
        private RectTransform buttonsBGImageTransform;

        /// <summary>
        /// Number of hints used in this stage; each use reveals the next three route points, and
        /// NextGame resets it through Initialize while Reset keeps it.
        /// </summary>
        public int UseHintCount { get; private set; }

        /// <summary>
        /// This getter and the two below cache their RectTransform on first access.
        /// </summary>
        private RectTransform PointRootRectTrans
        {
            get { return pointRootRectTrans ?? (pointRootRectTrans = pointsRootObject.transform as RectTransform); }
        }
        private RectTransform HeaderBGImageTransform
        {
            get { return headerBGImageTransform ?? (headerBGImageTransform = headerBGImage.GetComponent<RectTransform>()); }
        }
        private RectTransform ButtonsBGImageTransform
        {
            get { return buttonsBGImageTransform ?? (buttonsBGImageTransform = buttonsBGImage.GetComponent<RectTransform>()); }
        }
        /// <summary>
        /// Converts the screen pointer into local coordinates of the points root, the same space as
        /// the points' and lines' localPosition, so Update can compare them directly.
        /// </summary>
        private Vector3 PointRootSSMousePosition
        {
            get
            {
                Vector2 mouseLocalPoint;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(
                    PointRootRectTrans,
                    Input.mousePosition,
                    Camera.main,
                    out mouseLocalPoint);
                return mouseLocalPoint;
            }
        }
        /// <summary>
        /// Maps owning the remove-ads item to Type.NoAd and not owning it to Type.Ad, and is passed
        /// to both result dialog calls.
        /// </summary>
        private ResultDialogController.Type DialogTypeByRemoveAds
        {
            get { return SaveData.Instance.HasRemoveAdsItem ? ResultDialogController.Type.NoAd : ResultDialogController.Type.Ad; }
        }

        [SerializeField]
        public List<PointInfo> CurrentHint;

        //初期化(最初に１回)
        private void Awake()
        {
            //問題作成プレハブの読み込み
            // Creates the route-end marker once; SetUpStage only recolors and repositions it
            // afterwards.
            var currentPointObject = Instantiate(currentPointPrefab, currentPointRoot, false);
            currentPoint = currentPointObject.GetComponent<CurrentPoint>();
            currentPoint.Play();

            // Cached once here, since Update reads or writes this renderer's alpha every frame.
            drawLineImageRenderer = drawLineImage.GetComponent<CanvasRenderer>();

            //--added 201605171000
            linePrefabMap = new Dictionary<LineInfo.Type, GameObject>()
            {
                { LineInfo.Type.Normal , normalLinePrefab },
                { LineInfo.Type.OneWay , onewayLinePrefab },
                { LineInfo.Type.Twice  , twiceLinePrefab },
            };
        }

        /// <summary>
        /// Pauses are timed so that PastTimeSec leaves them out. For example, pausing at 50s and
        /// resuming at 80s adds 30 to suspendTimeSecTotal.
        /// </summary>
        void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                onPauseTimeSec = Time.realtimeSinceStartup;
            }
            else
            {
                // Resume adds the gap since the recorded pause, then clears the stamp.
                suspendTimeSecTotal += (Time.realtimeSinceStartup - onPauseTimeSec);
                onPauseTimeSec = 0;
            }
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            SceneData.HideShield();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Entry point for a fresh stage: restarts the timers, clears the hint count through
        /// Initialize and logs the 1-based area and stage numbers.
        /// </summary>
        public void NextGame()
        {
            suspendTimeSecTotal = 0;
            startStageTimeSec = Time.realtimeSinceStartup;
            Initialize();
            // The rectangle ad loads one frame later, after the stage has been set up.
            StartCoroutine(LoadRectangleAdAfterFrame());
            GAWrapper.LogStageEvent(GAWrapper.EventAction.play_stage, SceneData.AreaNumber + 1, SceneData.StageNumber + 1);
        }

        /// <summary>
        /// The single yield defers AdSwitcher.LoadRectangle by one frame.
        /// </summary>
        private IEnumerator LoadRectangleAdAfterFrame()
        {
            yield return null;
            AdSwitcher.LoadRectangle();
        }

        /// <summary>
        /// Unlike Reset, this clears UseHintCount, so no earlier hint numbers come back after the
        /// intro animation.
        /// </summary>
        public void Initialize()
        {
            UseHintCount = 0;
            SetUpStage();
            StartAnimation();
        }

        /// <summary>
        /// Rebuilds the stage but keeps UseHintCount. DrawStage creates new point objects, so once
        /// the intro animation ends, ShowCurrentHintPoints puts back every hint number already
        /// earned.
        /// </summary>
        public void Reset()
        {
            SetUpStage();
            // Hint numbers are added only after the scale-in ends.
            StartAnimation(ShowCurrentHintPoints);
            GAWrapper.LogStageEvent(GAWrapper.EventAction.reset_stage, SceneData.AreaNumber + 1, SceneData.StageNumber + 1);
        }

        //ステージの設定
        private void SetUpStage()
        {
            // The shield stays up until DrawStage's next-frame callback hides it, and
            // StartAnimation raises it again right after.
            SceneData.ShowShield();

            playerRoute.Clear();
            pointControllers.Clear();
            lineControllers.Clear();

            // Clearing the selection together with the route stops Update from continuing a drag
            // from an object that ClearStage destroys a few lines later.
            nowPointController = null;

            clearFlag = false;

            // Colors are refreshed before any of the area-colored images below are painted.
            SceneData.ColorData.Reset();    //色を更新させる
            headerBGImage.color = SceneData.ColorData.GetAreaColor( SceneData.AreaNumber );
            buttonsBGImage.color = SceneData.ColorData.GetAreaColor( SceneData.AreaNumber );
            clearHeaderBGImage.color = SceneData.ColorData.GetAreaColor( SceneData.AreaNumber );
            levelNumberText.text = (SceneData.AreaNumber + 1).ToString();
            stageNumberText.text = (SceneData.StageNumber + 1).ToString();
            currentStageInfo = SceneData.StageInfo;
            drawLineImage.color = SceneData.ColorData.GetDrawLineColor();
            currentPoint.Color = SceneData.ColorData.GetPointColor();
            HideDrawLine();

            // With the route empty, this hides the route-end marker.
            OnPlayerRouteChange();
            // Drops the previous stage's dialog state so that close handlers find no old result
            // dialog.
            DisposeDialog();
            Tutorial();
            // Old objects are destroyed before DrawStage creates the new ones, so the root
            // transforms only ever hold the current stage.
            ClearStage();
            DrawStage();
        }

        private void DisposeDialog()
        {
            resultDialogController = null;
            resultDialogType = ClearDialogController.ClearDialogType.None;
        }

        //画面にある点や線を削除
        private void ClearStage()
        {
            orderAdjuster.Clear();
            pointsRootObject.transform.DestroyChildren();
            linesRootObject.transform.DestroyChildren();
        }

        //画面にある点や線を生成
        private void DrawStage()
        {
            // The point list is always derived again from the lines, so any points stored in the
            // stage data are replaced.
            currentStageInfo.points = Common.PointManager.CreatePointsFromLines(currentStageInfo.lines);
                     
            List<PointInfo> points = currentStageInfo.points;
            for (int i = 0; i < points.Count; i++) {
                PointInfo point = points[i];
               
                GameObject pointObject = Instantiate(pointPrefab);
                pointObject.transform.localPosition = point.position;
                // SetParent with worldPositionStays false keeps the local position set above
                // inside the points root.
                pointObject.transform.SetParent(pointsRootObject.transform, false);
                PointController pointControl = pointObject.GetComponent<PointController>();
                pointControl.pointInfo = point;
                pointControllers.Add(pointControl);
            }

            //「ステージデータ」(ステージ情報）の要素数を取得（これ)
            List<LineInfo> lines = currentStageInfo.lines;
            for (int i = 0; i < lines.Count; i++) {
                LineInfo line = lines[i];

                // linePrefabMap must hold the line's type, which Awake ensures for Normal, OneWay
                // and Twice.
                GameObject lineObj = Instantiate(linePrefabMap[line.type]);
                lineObj.name = "line" + i;
                lineObj.transform.SetParent(linesRootObject.transform, false);
                // Stretches the line's RectTransform between its two end positions; 3f is the
                // thickness passed for stage lines, and the guide line in Update passes 1f.
                LineManager.SetLineTransform((RectTransform)lineObj.transform, line.beginPosition, line.endPosition, 3f);
                LineController lineController = lineObj.GetComponent<LineController>();
                lineController.lineInfo = line;
                lineControllers.Add(lineController);

                orderAdjuster.AddLine(lineController);

                // Links the line to each point sitting on one of its ends, but only when that
                // point's info confirms a line toward the opposite end. Update later searches only
                // these links from the selected point.
                foreach (PointController point in pointControllers)
                {
                    PointInfo p = point.pointInfo;
                    
                    // Positions are compared with ==, so the end positions must match the derived
                    // point positions exactly.
                    if (( p.position ) == lineController.lineInfo.beginPosition ) {
                        if (p.GetLine(lineController.lineInfo.endPosition) != null) {
                            point.lineControllers.Add(lineController);
                        }
                    } else if (p.position == lineController.lineInfo.endPosition) {
                        if (p.GetLine(lineController.lineInfo.beginPosition) != null) {
                            point.lineControllers.Add(lineController);
                        }
                    }
                }
            }

            // Reordering waits one frame until the new objects exist in the hierarchy, and the
            // shield comes down at the same moment.
            Observable.NextFrame()
                .Subscribe(_ =>
                {
                    orderAdjuster.OrderAll();
                    SceneData.HideShield();
                }).AddTo(this);
        }

        //  チュートリアル
        private static void Tutorial()
        {
            // Each of the three tutorials is checked on its own, so one stage can queue more than
            // one dialog. The flag is saved only when the dialog's callback runs.
            if (SceneData.IsFirstStageOfAll && !SaveData.Instance.IsTutorialNormalFinished)
            {
                SceneData.DialogManager.ShowTutorialDialog(TutorialDialogController.Type.Normal, () =>
                {
                    SaveData.Instance.IsTutorialNormalFinished = true;
                    SaveData.Instance.Save();
                });
            }

            if (SceneData.IsFirstStageOfMultiLine && !SaveData.Instance.IsTutorialMultiLineFinished)
            {
                SceneData.DialogManager.ShowTutorialDialog(TutorialDialogController.Type.MultiLine, () =>
                {
                    SaveData.Instance.IsTutorialMultiLineFinished = true;
                    SaveData.Instance.Save();
                });
            }

            if (SceneData.IsFirstStageOfOneWay && !SaveData.Instance.IsTutorialOneWayFinished)
            {
                SceneData.DialogManager.ShowTutorialDialog(TutorialDialogController.Type.OneWay, () =>
                {
                    SaveData.Instance.IsTutorialOneWayFinished = true;
                    SaveData.Instance.Save();
                });
            }
        }

        //ステージすべての点や線をアニメーションで表示
        private void StartAnimation(Action onComplete = null)
        {
            SceneData.ShowShield();

            // Points scale in and lines fade in over the same 0.8 seconds, and each reports
            // completion through an observable.
            float duration = 0.8f;

            List<IObservable<Unit>> animationCompletedObservables = new List<IObservable<Unit>>();//アニメーションの完了を監視
            pointControllers.ForEach(pointController =>
            {
                pointController.ScaleInAnimation(duration);
                animationCompletedObservables.Add(pointController.OnAnimationCompleteAsObservable());
            });
            lineControllers.ForEach(lineController =>
            {
                lineController.FadeInAnimation(duration);
                animationCompletedObservables.Add(lineController.OnAnimationCompleteAsObservable());
            });
            //アニメーションが最後まで終わったのを監視する
            animationCompletedObservables
                .WhenAll()
                .Subscribe(_ =>
                {
                    // Input is blocked until every point and line has finished animating, and only
                    // then does the optional callback run.
                    SceneData.HideShield();
                    if (onComplete != null)
                        onComplete();
                });
        }

        //ゲーム中の更新処理
        void Update()
        {
            // 完成時の処理
            if (clearFlag)
            {
                // After a clear, input is ignored and the guide line stays hidden.
                HideDrawLine();
                return;
            }

            // A press over the header or the button bar never draws or extends a line.
            if (!IsDrawableArea()) {
                HideDrawLine();
                return;
            }

            //最初に触っているか
            if (nowPointController == null)
            {
                // With no selection but a route in progress, the next frame continues from the
                // last route point.
                if (playerRoute.Count > 0)
                {
                    nowPointController = playerRoute.Last();
                }
                HideDrawLine();
                return;
            }

            //触り終わったか
            if (!Input.GetMouseButton(0))
            {
                // Releasing the pointer drops the selection through SceneData.GameRootController.
                // The route is kept, so the branch above picks its last point again on a later
                // frame.
                SceneData.GameRootController.nowPointController = null; //---選択されている点
                HideDrawLine();
                return;
            }

            // Draws the guide line from the selected point to the pointer.
            ShowDrawLineIfHidden();
            // Read once per frame and used both for the guide line and to pick a line and measure
            // progress along it.
            Vector3 mousePointer = PointRootSSMousePosition;
            LineManager.SetLineTransform(drawLineImage.rectTransform,
                                         nowPointController.transform.localPosition,
                                         mousePointer,
                                         1f);

            // First pass: among lines still drawable from the selected point, picks the one whose
            // direction best matches the drag.
            LineController _lineController = null;
            float minAngle = 0;
            foreach (LineController line in nowPointController.lineControllers)//---選択されている点に繫がる線
            {
                if (!line.CanDraw(nowPointController.pointInfo))    //選択されている点から引ける線か
                {
                    continue;
                }

                // Angle between the direction from the point to the line object's position and the
                // direction from the point to the pointer; only angles under 10 degrees count. For
                // example, lines at 4 and 7 degrees both qualify and the 4-degree line wins.
                float angle = Vector2.Angle(line.transform.localPosition - nowPointController.transform.localPosition,
                    mousePointer - nowPointController.transform.localPosition);
                if (angle < 10f)
                {
                    if (_lineController == null)
                    {
                        _lineController = line;
                        minAngle = angle;
                        continue;
                    }

                    // A strictly smaller angle replaces the candidate, so on a tie the first line
                    // in the list is kept.
                    if (angle < minAngle)
                    {
                        _lineController = line;
                        minAngle = angle;
                        continue;
                    }
                }
            }

            // Second pass: resets every other drawable line to zero progress and checks whether
            // the chosen line has been dragged far enough to commit.
            PointController movablePointController = null;
            foreach (LineController line in nowPointController.lineControllers)//---選択されている点に繫がる線
            {
                if (!line.CanDraw(nowPointController.pointInfo))    //選択されている点から引ける線か
                {
                    continue;
                }

                // When no line was chosen, _lineController is null, so every drawable line is
                // reset here.
                if (_lineController != line)
                {
                    line.DrawLine(0);
                    continue;
                }

                LineInfo lineInfo = line.lineInfo;
                Vector2 beginPos = lineInfo.beginPosition;
                Vector2 endPos = lineInfo.endPosition;
                bool reverse = false;

                // If the selected point is the line's end, begin and end are swapped, so progress
                // is measured from the selected point and the line is drawn reversed.
                if (Vector2.Distance(nowPointController.transform.localPosition, lineInfo.endPosition) < 0.0001f)
                {
                    beginPos = lineInfo.endPosition;
                    endPos = lineInfo.beginPosition;
                    reverse = true;
                }

                // Progress is the pointer's distance from the start divided by the line length.
                // For example, on a 100-unit line the pointer 95 units away gives 0.95 and
                // commits, while 90 units gives exactly 0.9 and does not.
                float rate = Vector3.Distance(beginPos, mousePointer) / Vector3.Distance(beginPos, endPos);
                // The distance check does not look at direction, but only the chosen line within
                // 10 degrees gets here.
                if (rate <= 0.9f) continue;

                // Finds the point at the far end by position, with a small tolerance.
                foreach (PointController point in pointControllers)
                {
                    if (Vector2.Distance(point.transform.localPosition, endPos) < 0.0001f)
                    {
                        movablePointController = point;
                        break;
                    }
                }

                // The first committed line also records the starting point, so a non-empty route
                // always holds at least two points.
                if (playerRoute.Count == 0)
                {
                    AddPlayerRoute(nowPointController);
                }
                // Appending moves the route-end marker through OnPlayerRouteChange.
                AddPlayerRoute(movablePointController);

                nowPointController = movablePointController;
                
                // Marks the line fully drawn in the drag's direction and counts one more pass over
                // it; CanDraw decides whether it can be drawn again.
                line.DrawLine(1, reverse);
                ++line.drawLineCount;

                // The stage is cleared when the route has as many points as the stage's hint list,
                // the full solution route.
                if (playerRoute.Count == SceneData.StageInfo.hint.Count)
                {//ALLコネクト
                    SoundManager.PlaySE(SoundManager.SEType.ConnectAll);

                    StageClear();
                }
                else
                {//一つ目のコネクト
                    SoundManager.PlaySE(SoundManager.SEType.ConnectOne);

                    //ここで線を引いた時のエフェクトと点の描画順の
                    //入れ替え処理を走らせている
                    if (nowPointController != null)
                    {
                        // The point just reached plays the default-size effect without the hint
                        // sound, and the draw order is refreshed on the next frame.
                        this.PointEffect(nowPointController.transform, false);
                        Observable.NextFrame()
                                  .Subscribe(_ => orderAdjuster.OrderAll())
                                  .AddTo(this);
                    }
                }
                // At most one line is committed per frame, so a fast drag advances one point per
                // frame.
                break;
            }
        }

        private void ShowDrawLineIfHidden()
        {
            // Alpha is raised only when the guide line is hidden.
            if (!Mathf.Approximately(drawLineImageRenderer.GetAlpha(), 0f))
                return;

            drawLineImageRenderer.SetAlpha(1);
        }

        private void HideDrawLine()
        {
            drawLineImageRenderer.SetAlpha(0);
        }

        //ステージクリア時の処理
        private void StageClear()
        {
            // Setting this first makes Update ignore input from the next frame on, while the clear
            // animation runs.
            clearFlag = true;
            ClearAnimation();
            GAWrapper.LogStageEvent(GAWrapper.EventAction.clear_stage, SceneData.AreaNumber+1, SceneData.StageNumber+1);
            // Whole seconds of play, truncated, with paused time left out.
            GAWrapper.LogStageEvent(GAWrapper.EventAction.clear_time, SceneData.AreaNumber + 1, SceneData.StageNumber + 1, PastTimeSec());
        }

        private long PastTimeSec()
        {
            // For example, a start at 10s, a current time of 100s and 20s spent paused give 70.
            return (long)(Time.realtimeSinceStartup - startStageTimeSec - suspendTimeSecTotal);
        }

        //ヒントを表示
        public void ShowHint()
        {
            // Index of the first route point this hint use reveals, taken before the increment.
            // The first use gives 0 and reveals route points 1 to 3, the second gives 3 and
            // reveals 4 to 6.
            int nowHintNumber = 3 * (UseHintCount);

            UseHintCount++;           //表示するヒント数を増加
            SaveData.Instance.useHintCount++;
            currentPoint.SetActive(false);
            // The marker is hidden at once, and the reveal starts after 0.4 seconds.
            Observable.Timer(System.TimeSpan.FromSeconds(0.4f)).Subscribe( _ => HintAnimation(nowHintNumber) );
            GAWrapper.LogStageEvent(GAWrapper.EventAction.use_hint, SceneData.AreaNumber + 1, SceneData.StageNumber + 1);
        }

        private void ShowCurrentHintPoints()
        {
            // Re-adds all hint numbers earned so far to the points, for example 6 numbers after
            // two hint uses, stopping at the end of the stage's hint list.
            int showTotal = 3 * UseHintCount;   //画面に表示しているヒントの総数
            List<PointInfo> stageHints = currentStageInfo.hint;     //ステージに設定されているヒント
            for (int i = 0; i < showTotal; ++i)
            {
                // Stops once the stage has no more hint points, so using many hints never reads
                // past the list.
                if (stageHints.Count <= i) break;
                PointInfo hintPointInfo = stageHints[i];
                // Hint points are matched to controllers by exact position; a hint with no
                // matching point is skipped.
                PointController target = pointControllers.FirstOrDefault(controller => controller.pointInfo.position == hintPointInfo.position);
                if (target == null) continue;
                target.AddHintRouteNumber(i+1);
                target.ShowRouteNumber();
            }
        }

        /// <summary>
        /// 次のヒントの点を時間差で順番に演出して表示する
        /// </summary>
        /// <param name="nowHintNumber">現在の次に得るヒントの数</param>
        private void HintAnimation(int nowHintNumber)
        {
            // A hint starts the route over: every line is erased and the route and selection are
            // cleared.
            EraseLineAll();

            //同時にHint演出する個数
            int simultaneousHintPointTotal = 3;

            float durationSec = 0.6f;          //一つヒントを表示するまでの時間
            int openHintTotal;                 //このシーンで表示するヒントの数
            int loopCnt = 0;
            IObservable<Unit> pointEffectObservable = null;
            List<PointInfo> hint;
            hint = currentStageInfo.hint;   //ステージに設定されているヒント
            // Reveals at most three new points, capped by the list length. For example, with 7
            // hint points and nowHintNumber 6, only index 6 is shown; when nowHintNumber is
            // already at or past the end, the loop reveals nothing.
            openHintTotal = Math.Min(nowHintNumber + simultaneousHintPointTotal, hint.Count); 

            for (int i = 0; i < openHintTotal; ++i)
            {

                // Earlier hints are skipped here, since their numbers are already on the points.
                if (i < nowHintNumber) continue;

                PointInfo hintPointInfo;
                hintPointInfo = hint[i];
                PointController pointController = pointControllers.FirstOrDefault(controller => controller.pointInfo.position == hintPointInfo.position);
                if (pointController == null) continue;

                int index = i;
                // Reveals are staggered 0.6 seconds apart, counted only over points that are
                // actually revealed.
                Observable.Timer(TimeSpan.FromSeconds(durationSec * loopCnt))
                          .Subscribe(_ =>
                          {
                              pointEffectObservable = this.PointEffect(pointController.transform, 1f, 1f, true);
                              pointController.AddHintRouteNumber(index+1);
                              pointController.ShowRouteNumber();

                              // When the last revealed point's effect completes, the shield is
                              // hidden.
                              if (index == openHintTotal - 1)
                              {
                                  pointEffectObservable.Subscribe(u => SceneData.HideShield());
                              }
                          });
                loopCnt++;
            }
        }

        //ステージクリア時のアニメーション
        private void ClearAnimation()
        {
            // Input stays blocked from here until the result dialog flow takes over.
            SceneData.ShowShield();
            currentPoint.SetActive(false);
            SoundManager.StopBGM();

            List<IObservable<Unit>> animationCompleteObservables = new List<IObservable<Unit>>();
            foreach(PointController controller in pointControllers) {
                // Every point plays a larger, slower effect without the hint sound, and the stage
                // is finished only after all of them complete.
                IObservable<Unit> observable = this.PointEffect(controller.transform, 2f, 1.8f, false);
                animationCompleteObservables.Add(observable);
                
            }

            animationCompleteObservables.WhenAll().Subscribe(_ =>
            {
                StageFinishProcess();
            });
        }

        private void StageFinishProcess()
        {
            // Runs after the clear effect. It records the clear, adjusts the hint item count,
            // reports to the game service, saves and shows the result dialog.
            var saveData = SaveData.Instance;
            saveData.ClearScreenImpressionCount++;

//SaveData変更
            resultDialogType = StageFinishProcessHelper.SaveClearAndCalcResult(SceneData.AreaNumber, SceneData.StageNumber);

            // These two outcomes also grant hint items here, before the save below.
            if( resultDialogType == ClearDialogController.ClearDialogType.HintPointAdd || 
                resultDialogType == ClearDialogController.ClearDialogType.ReviewRequestWithHintPointAdd)
            {
                saveData.AddHintItem();
            }

            // The leaderboard gets the total number of clears across all areas.
            var helper = GameServiceHelper.Create();

            int clearTotal = saveData.GetClearCount();
            helper.SubmitLeaderBoard(clearTotal);

            // The achievement gets the 1-based area number, the number of cleared stages in this
            // area and the total number of clears.
            int currentAreaNumber = SceneData.AreaNumber + 1; //areaNumberは0から始まる
            int currentAreaClearTotal = saveData.clearInfo[SceneData.AreaNumber].stageClearInfo.Count;
            helper.SubmitStageClearAchievement(currentAreaNumber, currentAreaClearTotal, clearTotal);

            // All of the above changes are saved with a single call.
            saveData.Save();

            ResultDialogProcess();
        }

        private void ResultDialogProcess()
        {
            // Switches to the result state before any dialog opens.
            SceneData.ChangeGameState(SceneData.GameState.Result);

            // With no clear dialog to follow, the result dialog stays interactable, and its show
            // callback clears the board and starts particles.
            if (resultDialogType == ClearDialogController.ClearDialogType.None)
            {
                SceneData.DialogManager.ShowResultDialog(DialogTypeByRemoveAds , OnResultDialogShowAnimationComplete, HideParticle, false);
            }
            else
            {
                // The ad flag is passed only on this path, and only for players without the
                // remove-ads item.
                bool showAd = !SaveData.Instance.HasRemoveAdsItem;
                resultDialogController = SceneData.DialogManager.ShowResultDialog(DialogTypeByRemoveAds, OnResultDialogCompleteWithClearDialog, HideParticle, showAd);
                // The result dialog stays disabled until OnCloseAllDialog enables it again, once
                // the clear dialog is done.
                resultDialogController.Interactable(false);
            }
        }

        /// <summary>
        /// The board is removed only after the result dialog has finished showing.
        /// </summary>
        private void OnResultDialogShowAnimationComplete()
        {
            HideDrawLine();
            ClearStage();     //ステージクリアの表示が終わった後に、表示切替えを行う

            ShowParticle();
        }

        /// <summary>
        /// Same cleanup as above, after which the clear dialog opens over the result dialog.
        /// </summary>
        private void OnResultDialogCompleteWithClearDialog()
        {
            HideDrawLine();
            ClearStage();     //ステージクリアの表示が終わった後に、表示切替えを行う

            ShowClearDialog();
        }

        private void ShowClearDialog()
        {
            // Each outcome type connects the clear dialog's buttons to review, rewarded video or
            // close handling, and every close path ends in OnCloseAllDialog.
            ClearDialogController clearDialog = SceneData.DialogManager.ShowClearDialog(resultDialogType, SceneData.AreaNumber);
            switch (resultDialogType)
            {
                case ClearDialogController.ClearDialogType.None:
                    break;

                case ClearDialogController.ClearDialogType.ReviewRequestWithCompleteLevel:
                    GAWrapper.LogDialogEvent(GAWrapper.DialogEventAction.all_clear, GAWrapper.DialogEventLabel.show);
                    clearDialog.OnReviewButtonClickAsObservable()
                               .Subscribe(_ => OnCloseAllDialog());
                    break;

                case ClearDialogController.ClearDialogType.ReviewRequestWithHintPointAdd:
                    clearDialog.OnReviewButtonClickAsObservable()
                               .Subscribe(currentType => Review());
                    clearDialog.OnCancelButtonClickAsObservable()
                               .Subscribe(_ => OnCloseAllDialog());
                    break;

                case ClearDialogController.ClearDialogType.ReviewRequestWithUnlockNextLevel:
                    GAWrapper.LogDialogEvent(GAWrapper.DialogEventAction.next_level_open, GAWrapper.DialogEventLabel.show);
                    clearDialog.OnReviewButtonClickAsObservable()
                               .Subscribe(currentType => 
                               {
                                   Review();
                                   GAWrapper.LogDialogEvent(GAWrapper.DialogEventAction.next_level_open, GAWrapper.DialogEventLabel.tap);
                               });
                    clearDialog.OnCancelButtonClickAsObservable()
                               .Subscribe(_ => OnCloseAllDialog());
                    break;

                case ClearDialogController.ClearDialogType.ReviewRequestWithIncentiveChanceAtLevel2:
                    GAWrapper.LogDialogEvent(GAWrapper.DialogEventAction.level2_unlock_chance, GAWrapper.DialogEventLabel.show);
                    clearDialog.OnReviewButtonClickAsObservable()
                               .Subscribe(currentType => 
                               {
                                   Review();
                                   GAWrapper.LogDialogEvent(GAWrapper.DialogEventAction.level2_unlock_chance, GAWrapper.DialogEventLabel.tap);
                               });
                    clearDialog.OnCancelButtonClickAsObservable()
                               .Subscribe(_ => OnCloseAllDialog());
                    break;

                case ClearDialogController.ClearDialogType.ReviewRequest:
                    GAWrapper.LogDialogEvent(GAWrapper.DialogEventAction.request, GAWrapper.DialogEventLabel.show);
                    clearDialog.OnReviewButtonClickAsObservable()
                               .Subscribe(currentType =>
                               {
                                   Review();
                                   clearDialog.Hide();
                                   GAWrapper.LogDialogEvent(GAWrapper.DialogEventAction.request, GAWrapper.DialogEventLabel.tap);
                               });
                    clearDialog.OnCancelButtonClickAsObservable()
                               .Subscribe(_ => OnCloseAllDialog());
                    break;

                case ClearDialogController.ClearDialogType.HintPointAdd:
                    clearDialog.OnReviewButtonClickAsObservable()
                               .Subscribe(_ => OnCloseAllDialog());
                    break;

                case ClearDialogController.ClearDialogType.CompleteLevel:
                    clearDialog.OnReviewButtonClickAsObservable()
                               .Subscribe(_ => OnCloseAllDialog());
                    break;

                case ClearDialogController.ClearDialogType.UnlockNextLevel:
                    clearDialog.OnReviewButtonClickAsObservable()
                               .Subscribe(_ => OnCloseAllDialog());
                    break;

                case ClearDialogController.ClearDialogType.HintPointByMovieAdsLuckyChance:
                    clearDialog.OnReviewButtonClickAsObservable()
                               .Subscribe(currentType => ShowVideoHint());
                    clearDialog.OnCancelButtonClickAsObservable()
                               .Subscribe(_ => OnCloseAllDialog());
                    break;

                default:
                    GAWrapper.LogException("GameRootController resultDialogType が不正");
                    break;
            }

            // For every type, including those handled above, the main button also hides the clear
            // dialog.
            clearDialog.OnReviewButtonClickAsObservable()
                       .Subscribe(currentType => clearDialog.Hide());
        }

        private void ShowVideoHint()
        {
            // Interstitials are turned off and the music fades to silence in 0.4 seconds before
            // the rewarded video plays.
            AdSwitcher.EnableInterstitial = false;
            SoundManager.FadeVolume(0f, 0.4f);
            AdSwitcher.VideoHint.Show();
            // The close handler is registered right after Show.
            AdSwitcher.VideoHint.SetAdClosedHandler(OnVideoHintAdCloseHandler);
        }

        private void OnVideoHintAdCloseHandler(AdConfig config, bool result, bool isSkip)
        {
            if (SaveData.Instance.soundOnFlag)
            {
                SoundManager.FadeVolume(1f, 1f);
            }
            // A failed video shows an info dialog, and closing it finishes the dialog flow without
            // a reward.
            if (!result)
            {
                SceneData.DialogManager.ShowInfoDialog(TextData.Text(700), TextData.Text(701), TextData.Text(206), true, OnCloseAllDialog);
                return;
            }

            // A skipped video closes the dialogs without a reward.
            if (isSkip)
            {
                OnCloseAllDialog();
                return;
            }

            // Only a video that was watched through reaches the reward step.
            OnCloseClearDialog();
        }

        private void Review()
        {
            ReviewUtility.ShowReviewPage("com.example.oneline");

            // The review flag is set in memory; OnCloseAllDialog then saves it.
            SaveData.Instance.reviewFlag = true;
            OnCloseAllDialog();
        }

        private void OnCloseClearDialog()
        {
            try
            {
                // Uses Unity's object truth test, so a destroyed or unset result dialog means
                // nothing is granted.
                if (!resultDialogController) return;

                // Only the video-hint outcome grants one hint item here and shows the updated hint
                // count. Any other type just closes the dialogs.
                if (resultDialogType == ClearDialogController.ClearDialogType.HintPointByMovieAdsLuckyChance)
                {
                    SaveData.Instance.AddHintItem(1, true);
                    string message = string.Format(TextData.Text(TextData.Label.ClearHintAddDialogMessage2), null, null, SaveData.Instance.HintItemCount);
                    SceneData.DialogManager.ShowInfoDialog(TextData.Text(TextData.Label.HintAddedDialogTitle), message, TextData.Text(TextData.Label.OK), true, OnCloseAllDialog);
                }
                else
                {
                    OnCloseAllDialog();
                }
            }
            catch (NullReferenceException)
            {
                GAWrapper.LogException("OnCloseAllDialog resultDialogController is null " + (resultDialogController == null), false);
            }
        }

        private void OnCloseAllDialog()
        {
            try
            {
                // Saves first, so review flags and rewards are stored even if the lines below
                // throw.
                SaveData.Instance.Save();
                // The rectangle ad appears only when the result dialog was opened with Type.Ad.
                if (resultDialogController.DialogType == ResultDialogController.Type.Ad)
                {
                    AdSwitcher.ShowRectangle();
                }

                // Re-enables the result dialog that ResultDialogProcess disabled, then forgets it
                // and starts particles.
                resultDialogController.Interactable(true);
                DisposeDialog();
                ShowParticle();
            }
            catch (NullReferenceException)
            {
                GAWrapper.LogException("OnCloseAllDialog resultDialogController is null " + (resultDialogController == null), false);
            }
        }

        /// <summary>
        /// Default effect: size 1.5 over 1.2 seconds.
        /// </summary>
        public IObservable<Unit> PointEffect(Transform target, bool withHintSE=true)
        {
            return this.PointEffect(target, 1.5f, 1.2f,withHintSE);
        }

        public IObservable<Unit> PointEffect(Transform target, float size, float duration, bool withHintSE)
        {
            // The effect object comes from SceneData and is colored with the current point color.
            GameObject effectObject = SceneData.PointEffect();
            PointEffect point = effectObject.GetComponent<PointEffect>();
            point.Color = SceneData.ColorData.GetPointColor();
            // Parented to the points root, so copying the target's localPosition puts the effect
            // on the target as long as the target is also a child of that root, as every point is.
            effectObject.transform.SetParent(pointsRootObject.transform, false);
            effectObject.transform.localPosition = target.localPosition;
            point.Play(size, duration, withHintSE);
            return point.OnAnimationCompleteAsObservable();
        }

        public void OnBackClick()
        {
            // Undoes only the last committed line, then refreshes the draw order.
            EraseLine();
            orderAdjuster.OrderAll();
            GAWrapper.LogStageEvent(GAWrapper.EventAction.undo_stage, SceneData.AreaNumber + 1, SceneData.StageNumber + 1);
        }

        public void OnPasueClick()
        {
            // The pause dialog gets the elapsed seconds without paused time.
            SceneData.DialogManager.ShowPauseDialog(PastTimeSec());
        }

        private void SyncCurrentPointPosition()
        {
            // The marker is visible only while a route exists and is placed on the route's last
            // point.
            currentPoint.SetActive(playerRoute.Count > 0);

            if(playerRoute.Count > 0) {
                PointController controller = playerRoute.Last();
                Vector3 point = controller.transform.localPosition;
                (currentPoint.transform as RectTransform).Position(point.x, point.y);
            }
        }

        private void OnPlayerRouteChange()
        {
            SyncCurrentPointPosition();
        }

        private void AddPlayerRoute(PointController point)
        {
            // The route only grows here and shrinks through RemoveLastPlayerRoute or a full clear,
            // and every change moves the marker.
            playerRoute.Add(point);
            OnPlayerRouteChange();
        }

        private void RemoveLastPlayerRoute()
        {
            // Drops the last point; if only the starting point is left, the route and selection
            // are cleared, because one point has no line. For example, [A, B] becomes [A] and then
            // empty.
            playerRoute.RemoveAt(playerRoute.Count - 1);
            if (playerRoute.Count == 1)
            {
                playerRoute.Clear();
                nowPointController = null;
            }
            else
            {
                // Otherwise the selection moves back to the new last point, so dragging continues
                // from there.
                nowPointController = playerRoute[playerRoute.Count - 1];
            }
            OnPlayerRouteChange();
        }

        private bool IsDrawableArea()
        {
            // Pointer over the header or the button bar blocks drawing in Update.
            var headerHasPointer = HeaderBGImageTransform.IsContainsMousePoint();
            var buttonsHasPointer = ButtonsBGImageTransform.IsContainsMousePoint();

            return !(headerHasPointer || buttonsHasPointer);
        }

        private void EraseLine()
        {
            // Does nothing when there is nothing to undo. A non-empty route always has at least
            // two points, because the first commit adds two.
            if (playerRoute == null || playerRoute.Count == 0)
            {
                return;
            }

            PointController point = playerRoute[playerRoute.Count - 1];
            PointController beforeCtrl = playerRoute[playerRoute.Count - 2];
            // The line to erase is found from the second-to-last point toward the last point's
            // position; when none is found, the route is left unchanged.
            LineController lineCtrl = beforeCtrl.GetLineController(point.pointInfo.position);
            if(lineCtrl == null) {
                return;
            }

            lineCtrl.EraseLine();
            RemoveLastPlayerRoute();
        }

        private void EraseLineAll()
        {
            // Every line is erased with EraseLineBoth, and the route and selection are cleared
            // without calling OnPlayerRouteChange.
            lineControllers.ForEach( line => line.EraseLineBoth() );
            playerRoute.Clear();
            nowPointController = null;
        }

        private static void ShowParticle()
        {
            var factory = Particle2DFactory.Instance;

            var hasRemoveAds = SaveData.Instance.HasRemoveAdsItem;
            // The particle origin's height is 2 with the remove-ads item and 4 without it.
            factory.Origin = new Vector2(0, hasRemoveAds ? 2 : 4);

            Particle2DFactory.Instance.Play();
        }

        private static void HideParticle()
        {
            // Passed to the result dialog as its particle-hide callback.
            Particle2DFactory.Instance.Clear();
        }
    }
}
