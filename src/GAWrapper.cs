/*
 * Turns the game's events into analytics hits: screens by name; stage, dialog, shop and daily
 * bonus events as category, action, label and value; and exceptions. Stage labels are
 * "area-stage", one-based as the callers pass them.
 */
using Analytics;

public static class GAWrapper
{
    public enum EventAction
    {
        play_stage,
        reset_stage,
        undo_stage,
        use_hint,
        clear_stage,
        clear_time,
        exit_stage,
        exit_time,
    }

    public enum DialogEventAction
    {
        all_clear,
        next_level_open,
        level2_unlock,
        level2_unlock_chance,
        request,
    }

    public enum DialogEventLabel
    {
        show,
        tap,
    }

    public enum ScreenName
    {
        Top,
        Recommend,
        LevelSelect,
        StageSelect,
        Game,
        GameClear,
        Result,
        Shop,
    }

    public enum ShopLabel
    {
        tap,
        success,
        failure,
    }

    /// <summary>
    /// Stands for the rewarded-video hint, which has no store product id.
    /// </summary>
    public static readonly string FakeProductIdHint1 = "hint1_video";

    public static void LogScreen(ScreenName screenName)
    {
        AnalyticsSink.LogScreen(screenName.ToString());
    }

    public static void LogStageEvent(EventAction action, int areaNumber, int stageNumber, long value = 0)
    {
        AnalyticsSink.LogEvent("stage", action.ToString(), areaNumber + "-" + stageNumber, value);
    }

    public static void LogDialogEvent(DialogEventAction action, DialogEventLabel label)
    {
        AnalyticsSink.LogEvent("dialog", action.ToString(), label.ToString(), 0);
    }

    public static void LogShopEvent(string productId, ShopLabel label)
    {
        AnalyticsSink.LogEvent("shop", productId, label.ToString(), 0);
    }

    public static void LogDailyBonusEvent()
    {
        AnalyticsSink.LogEvent("daily_bonus", "get", "hint", 1);
    }

    public static void LogException(string description, bool isFatal = false)
    {
        AnalyticsSink.LogException(description, isFatal);
    }
}
