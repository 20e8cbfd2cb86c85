/*
 * Keeps one scene-wide instance that the rest of the game reaches through static members, which
 * expose the loaded world data, the selected area and stage, the dialog manager and the game root.
 * ChangeGameState is the single path between screens. It sets the ad and purchase-error flags,
 * logs the screen, shows only the matching root controller, starts or resumes play, and picks the
 * music. Every static getter reads the instance stored in Awake, so none of them works before
 * Awake has run.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Main.Common;
using Main.Data;
using Main.Game;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Main.Game
{
    public class SceneData : MonoBehaviour
    {
        public enum GameState
        {
            None,
            Home,
            Recommend,
            LevelSelect,
            StageSelect,
            Game,
            Result,
            Shop,
        }

        /// <summary>
        /// Copied once from Constants when the class is first used; IsHintStage looks up stage
        /// numbers in this array.
        /// </summary>
        private static readonly int[] HintStage = Constants.HintStage;
        private static SceneData instance;
        [SerializeField] private GameData gameData;
        [SerializeField] private HomeRootController homeRootController;
        [SerializeField] private RecommendRootController recommendRootController;
        [SerializeField] private ShopRootController shopRootController;
        [SerializeField] private LevelSelectRootController levelSelectRootController;
        [SerializeField] private StageSelectRootController stageSelectRootController;
        [SerializeField] private GameRootController gameRootController;
        [SerializeField] private GameObject shieldObject;
        [SerializeField] private DialogManager dialogManager;
        /// <summary>
        /// Template that PointEffect clones; every call creates a new object, which the caller then
        /// owns.
        /// </summary>
        [SerializeField] private GameObject PointEffectPrefab;

        public static DialogManager DialogManager
        {
            get { return instance.dialogManager; }
        }

        public static GameRootController GameRootController
        {
            get { return instance.gameRootController; }
        }

        public static ColorData ColorData
        {
            get { return instance.colorData; }
        }

        public static WorldInfo WorldInfo
        {
            get { return instance.worldInfo; }
        }

        /// <summary>
        /// Same lookup as CurrentArea: the area at index AreaNumber of the loaded world. It throws
        /// if AreaNumber is outside the area list.
        /// </summary>
        public static AreaInfo AreaInfo
        {
            get { return instance.worldInfo.areas[AreaNumber]; }
        }

        /// <summary>
        /// Follows the current AreaNumber and StageNumber, so changing either one changes which
        /// stage this returns.
        /// </summary>
        public static StageInfo StageInfo
        {
            get { return instance.worldInfo.areas[AreaNumber].stages[StageNumber]; }
        }

        public static int AreaNumber
        {
            get { return instance.areaNumber; }
            set { instance.areaNumber = value; }
        }

        public static int StageNumber
        {
            get { return instance.stageNumber; }
            set { instance.stageNumber = value; }
        }

        public static AreaInfo CurrentArea
        {
            get { return instance.worldInfo.areas[AreaNumber]; }
        }

        /// <summary>
        /// Counts only the stages of the current area, not the whole world; NextStage and PrevStage
        /// wrap within this count.
        /// </summary>
        public static int TotalStageCount
        {
            get { return CurrentArea.stages.Count; }
        }

        /// <summary>
        /// Both are found once in Awake and stay null if no stage has a line of that type.
        /// </summary>
        public static StageInfo FirstStageOfMultiLine { get; private set; }
        public static StageInfo FirstStageOfOneWay { get; private set; }

        /// <summary>
        /// Reads the numbers stored inside the stage data, not the AreaNumber and StageNumber
        /// indexes used to find it.
        /// </summary>
        public static bool IsFirstStageOfAll
        {
            get { return StageInfo.areaNumber == 0 && StageInfo.stageNumber == 0; }
        }

        /// <summary>
        /// Compares references, so it is true only for the exact object found in Awake; if no such
        /// stage exists it is false, because the current stage is never null.
        /// </summary>
        public static bool IsFirstStageOfMultiLine
        {
            get { return StageInfo == FirstStageOfMultiLine; }
        }

        public static bool IsFirstStageOfOneWay
        {
            get { return StageInfo == FirstStageOfOneWay; }
        }

        public static bool EnableIncentiveReview
        {
            get { return enableIncentiveReview; }
            set { enableIncentiveReview = value; }
        }

        private WorldInfo worldInfo;
        private ColorData colorData;
        private SaveData saveData;
        private int areaNumber;
        private int stageNumber;
        private GameState currentGameState;
        /// <summary>
        /// Static, unlike the other state, so the value belongs to the class rather than to the
        /// instance.
        /// </summary>
        private static bool enableIncentiveReview;


        /// <summary>
        /// Calls to this method are removed at compile time unless DEVELOPMENT_BUILD is defined. It
        /// passes through Result first because ChangeGameState ignores a switch to the current
        /// state, and Game to Game would not restart play. Example: stage 4 of 5 wraps to 0.
        /// </summary>
        [Conditional("DEVELOPMENT_BUILD")]
        public static void NextStage()
        {
            ChangeGameState(GameState.Result);
            StageNumber = (StageNumber + 1) % TotalStageCount;
            ChangeGameState(GameState.Game);
        }

        [Conditional("DEVELOPMENT_BUILD")]
        public static void PrevStage()
        {
            ChangeGameState(GameState.Result);
            // Wraps backward: stage 0 goes to TotalStageCount - 1.
            StageNumber = StageNumber - 1 < 0 ? TotalStageCount - 1 : StageNumber - 1;
            ChangeGameState(GameState.Game);
        }

        private void Awake()
        {
            // Set first so that the static getters work for every later caller.
            instance = this;
            colorData = new ColorData();
            saveData = SaveData.Instance;
            worldInfo = gameData.worldInfo;

            // Assumes a Canvas on this object; camera-space UI needs the main camera assigned to
            // render.
            Canvas canvas = GetComponent<Canvas>();
            canvas.worldCamera = Camera.main;

            // Runs after worldInfo is assigned, because both searches scan its areas in order.
            FirstStageOfOneWay = worldInfo.FirstStageOfOneWay();
            FirstStageOfMultiLine = worldInfo.FirstStageOfMultiLine();
        }

        private void Start()
        {
            // Applies the saved sound setting as full or zero volume before the first screen
            // opens.
            if (saveData.soundOnFlag)
            {
                SoundManager.SetVolume(1f);
            }
            else
            {
                SoundManager.SetVolume(0f);
            }

            // currentGameState starts at None, so this first switch to Home is never skipped.
            ChangeGameState(GameState.Home);
        }

        private WorldInfo GetWorldInfo()
        {
            string json = Resources.Load<TextAsset>("GameData").text;

            return JsonUtility.FromJson<WorldInfo>(json);
        }

        public static void ChangeGameState(GameState gameState)
        {
            instance.ChangeGameStateInternal(gameState);
        }

        private void ChangeGameStateInternal(GameState nextState)
        {
            // Re-entering the current state does nothing, so nothing is reshown and play does not
            // restart.
            if (currentGameState == nextState)
            {
                return;
            }

            // Interstitials are turned off during play and in the shop and turned on for every
            // other screen.
            if (nextState == GameState.Game || nextState == GameState.Shop)
            {
                AdSwitcher.EnableInterstitial = false;
            }
            else
            {
                AdSwitcher.EnableInterstitial = true;
            }

            // The purchase error dialog is enabled only on screens that can start a purchase:
            // Shop, LevelSelect and Result.
            if (nextState == GameState.Shop || nextState == GameState.LevelSelect || nextState == GameState.Result)
            {
                IAPInitializer.EnableErrorDialog = true;
            }
            else
            {
                IAPInitializer.EnableErrorDialog = false;
            }

            LogState(nextState);

            // Each root controller is shown only when it matches the next state, so at most one of
            // these is visible.
            homeRootController.Show(nextState == GameState.Home);
            recommendRootController.Show(nextState == GameState.Recommend);
            levelSelectRootController.Show(nextState == GameState.LevelSelect);
            stageSelectRootController.Show(nextState == GameState.StageSelect);
            shopRootController.Show(nextState == GameState.Shop);
            // Runs on every switch, before currentGameState is updated, so it records the screen
            // being left; the shop needs this to return there.
            shopRootController.PrevState = currentGameState;

            // Result keeps the game root visible so the result dialog sits over the finished
            // board.
            if (nextState == GameState.Game || nextState == GameState.Result)
            {
                gameRootController.Show();

                if (nextState == GameState.Game)
                {
                    // Coming back from the shop resumes the board in progress and only removes the
                    // shield; any other route into Game starts the stage set in StageNumber.
                    if (currentGameState == GameState.Shop)
                    {
                        HideShield();
                    }
                    else
                    {
                        gameRootController.NextGame();
                    }
                }
            }
            else
            {
                gameRootController.Hide();
            }

            ChangeBGM(nextState);
            // Updated last, so every step above still sees the state being left.
            currentGameState = nextState;
        }


        private void ChangeBGM(GameState nextState)
        {
            if (nextState == GameState.Game)
            {
                SoundManager.PlayBGM(SoundManager.BGMType.Game);
            }
            else if (nextState == GameState.Result)
            {
                SoundManager.StopBGM();
            }
            else
            {
                SoundManager.PlayBGM(SoundManager.BGMType.Main);
            }
        }

        private static void LogState(GameState gameState)
        {
            switch (gameState)
            {
                case GameState.None:
                    break;
                case GameState.Home:
                    GAWrapper.LogScreen(GAWrapper.ScreenName.Top);
                    break;
                case GameState.Recommend:
                    GAWrapper.LogScreen(GAWrapper.ScreenName.Recommend);
                    break;
                case GameState.LevelSelect:
                    GAWrapper.LogScreen(GAWrapper.ScreenName.LevelSelect);
                    break;
                case GameState.StageSelect:
                    GAWrapper.LogScreen(GAWrapper.ScreenName.StageSelect);
                    break;
                case GameState.Game:
                    GAWrapper.LogScreen(GAWrapper.ScreenName.Game);
                    break;
                case GameState.Shop:
                    GAWrapper.LogScreen(GAWrapper.ScreenName.Shop);
                    break;
                case GameState.Result:
                    GAWrapper.LogScreen(GAWrapper.ScreenName.Result);
                    break;
                default:
                    // Reached only by an enum value that has no named member.
                    throw new ArgumentOutOfRangeException("gameState", gameState, null);
            }
        }

        public static void ShowShield()
        {
            instance.shieldObject.SetActive(true);
        }

        public static void HideShield()
        {
            instance.shieldObject.SetActive(false);
        }

        public static GameObject PointEffect()
        {
            return Instantiate(instance.PointEffectPrefab);
        }

        /// <summary>
        /// Passes the number given straight to the array lookup, without conversion.
        /// </summary>
        public static bool IsHintStage(int stageNum)
        {
            return HintStage.Contains(stageNum);
        }

        public static bool IsGameState(GameState state)
        {
            // Assumes Awake has run; the state is updated only at the end of each switch.
            return instance.currentGameState == state;
        }
    }
}
