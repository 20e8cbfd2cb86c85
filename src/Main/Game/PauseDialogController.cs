/*
 * In-game pause dialog. Resume only closes it; the stage-select and home buttons switch screens,
 * log that the stage was left along with the elapsed time, and close it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Main.Game
{
    public class PauseDialogController : MonoBehaviour
    {
        [SerializeField] private Text homeButtonText;
        [SerializeField] private Text stageSelectButtonText;
        [SerializeField] private Text resumeButtonText;
        [SerializeField] private Image adImage;

        /// <summary>
        /// Set by the caller before a button is pressed; it is sent with the exit_time event.
        /// </summary>
        public long CurrentPastTime { get; set; }

        private void Awake()
        {
            homeButtonText.text = TextData.Text(302);
            stageSelectButtonText.text = TextData.Text(301);
            resumeButtonText.text = TextData.Text(300);
        }

        public void OnResumeButtonClick()
        {
            Destroy(gameObject);
        }

        public void OnStageSelectButtonClick()
        {
            // The screen changes first; the log still reads the correct stage, because
            // ChangeGameState does not change AreaNumber or StageNumber.
            SceneData.ChangeGameState(SceneData.GameState.StageSelect);
            LogExitStage();
            Destroy(gameObject);
        }

        public void OnHomeButtonClick()
        {
            SceneData.ChangeGameState(SceneData.GameState.Home);
            LogExitStage();
            Destroy(gameObject);
        }

        private void LogExitStage()
        {
            // Logged area and stage numbers are one-based.
            GAWrapper.LogStageEvent(GAWrapper.EventAction.exit_stage, SceneData.AreaNumber + 1,
                SceneData.StageNumber + 1);
            GAWrapper.LogStageEvent(GAWrapper.EventAction.exit_time, SceneData.AreaNumber + 1, SceneData.StageNumber + 1, CurrentPastTime);
        }
    }
}
