/*
 * Records a stage clear in SaveData and picks the clear dialog that follows it. Only the first
 * clear of a stage can complete a level, open the next one, grant a hint or offer the lucky video;
 * a review request comes every ReviewRequestInterval clear screens until the player has reviewed,
 * and is shown with the dialog it falls on. Areas and stages are zero-based.
 */
using Main.Data;
using Main.Game;

public static class StageFinishProcessHelper
{
    /// <summary>
    /// Counted in SaveData.ClearScreenImpressionCount, which GameRootController raises before this
    /// runs.
    /// </summary>
    static readonly int ReviewRequestInterval = 10;

    /// <summary>
    /// One first clear in LuckyChanceRate, for players who see ads.
    /// </summary>
    static readonly int LuckyChanceRate = 5;

    public static ClearDialogController.ClearDialogType SaveClearAndCalcResult(int areaNumber, int stageNumber)
    {
        var saveData = SaveData.Instance;

        bool isFirstClear = !saveData.IsStageClear(areaNumber, stageNumber);
        saveData.AddClearInfo(areaNumber, stageNumber);

        bool isCompleteLevel = isFirstClear &&
            saveData.GetClearCount(areaNumber) == SceneData.WorldInfo.areas[areaNumber].stages.Count;
        bool isHintStage = isFirstClear && SceneData.IsHintStage(stageNumber);

        // A clear can only open areas after its own; each one is recorded once.
        bool isUnlockNextLevel = false;
        for (int i = areaNumber + 1; i < SceneData.WorldInfo.areas.Count; i++)
        {
            if (saveData.CanPlay(i) && !saveData.IsAreaUnlock(i))
            {
                saveData.UnlockArea(i);
                isUnlockNextLevel = true;
            }
        }

        bool isReviewRequest = !saveData.reviewFlag &&
            saveData.ClearScreenImpressionCount % ReviewRequestInterval == 0;

        if (isCompleteLevel)
        {
            return isReviewRequest
                ? ClearDialogController.ClearDialogType.ReviewRequestWithCompleteLevel
                : ClearDialogController.ClearDialogType.CompleteLevel;
        }

        if (isHintStage)
        {
            return isReviewRequest
                ? ClearDialogController.ClearDialogType.ReviewRequestWithHintPointAdd
                : ClearDialogController.ClearDialogType.HintPointAdd;
        }

        if (isUnlockNextLevel)
        {
            return isReviewRequest
                ? ClearDialogController.ClearDialogType.ReviewRequestWithUnlockNextLevel
                : ClearDialogController.ClearDialogType.UnlockNextLevel;
        }

        if (isReviewRequest)
        {
            return SceneData.EnableIncentiveReview
                ? ClearDialogController.ClearDialogType.ReviewRequestWithIncentiveChanceAtLevel2
                : ClearDialogController.ClearDialogType.ReviewRequest;
        }

        if (isFirstClear && !saveData.HasRemoveAdsItem && UnityEngine.Random.Range(0, LuckyChanceRate) == 0)
        {
            return ClearDialogController.ClearDialogType.HintPointByMovieAdsLuckyChance;
        }

        return ClearDialogController.ClearDialogType.None;
    }
}
