/*
 * Talks to the game service through UnityEngine.Social: signs in, shows the leaderboard and
 * achievement screens, reports the total number of clears to the clear-stages leaderboard, and
 * unlocks the stage-clear achievements whose thresholds are reached. Achievement ids are looked up
 * in GPGSIds by name, for example achievement_clear_lv3_10_stages for ten clears of level 3.
 */
using System;
using System.Reflection;
using Main.Game;
using UnityEngine;

public class GameServiceHelper
{
    static readonly int[] StageCountThresholds = { 10, 25 };

    public static GameServiceHelper Create()
    {
        return new GameServiceHelper();
    }

    public void Auth(Action<bool> onComplete)
    {
        Social.localUser.Authenticate(success =>
        {
            if (onComplete != null)
            {
                onComplete(success);
            }
        });
    }

    public void ShowLeaderboardUI()
    {
        Social.ShowLeaderboardUI();
    }

    public void ShowAchievementsUI()
    {
        Social.ShowAchievementsUI();
    }

    public void SubmitLeaderBoard(int clearTotal)
    {
        Social.ReportScore(clearTotal, GPGSIds.leaderboard_clear_stages, success => { });
    }

    /// <summary>
    /// level is one-based; levelClears counts the cleared stages of that level and clearTotal those
    /// of the whole world.
    /// </summary>
    public void SubmitStageClearAchievement(int level, int levelClears, int clearTotal)
    {
        if (levelClears >= 1)
        {
            UnlockAchievement(string.Format("achievement_clear_lv{0}_first_stage", level));
        }

        foreach (int threshold in StageCountThresholds)
        {
            if (levelClears >= threshold)
            {
                UnlockAchievement(string.Format("achievement_clear_lv{0}_{1}_stages", level, threshold));
            }
        }

        if (levelClears >= SceneData.WorldInfo.areas[level - 1].stages.Count)
        {
            UnlockAchievement(string.Format("achievement_clear_all_lv{0}_stages", level));
        }

        if (clearTotal >= SceneData.WorldInfo.GetStageCount())
        {
            UnlockAchievement("achievement_clear_all_stages");
        }
    }

    static void UnlockAchievement(string name)
    {
        FieldInfo field = typeof(GPGSIds).GetField(name, BindingFlags.Public | BindingFlags.Static);
        if (field == null)
        {
            return;
        }

        Social.ReportProgress((string)field.GetValue(null), 100.0, success => { });
    }
}
