/// <summary>
/// Holds the identifiers the game passes to the game service: forty achievements and one
/// leaderboard, all as public const strings. The achievement names follow one grid: for each area
/// number from lv1 to lv10 there is a first-stage clear, a 10-stage clear, a 25-stage clear and an
/// all-stages clear, giving 4 × 10 = 40 entries, plus one overall all-stages entry. Because the
/// fields are const, C# copies each value into every call site at compile time, so a changed value
/// only reaches code that is recompiled against this class.
/// </summary>
public class GPGSIds
{
    /// <summary>
    /// Declarations are not sorted by area or threshold, so find an identifier by its name, not by
    /// where it sits in the list.
    /// </summary>
    public const string achievement_clear_lv5_25_stages = "YOUR_ACHIEVEMENT_ID_CLEAR_LV5_25_STAGES";
    public const string achievement_clear_lv10_10_stages = "YOUR_ACHIEVEMENT_ID_CLEAR_LV10_10_STAGES";
    public const string achievement_clear_lv8_10_stages = "YOUR_ACHIEVEMENT_ID_CLEAR_LV8_10_STAGES";
    /// <summary>
    /// The all-stages entries exist once per area number, so each area has its own completion
    /// achievement alongside the count-based ones.
    /// </summary>
    public const string achievement_clear_all_lv3_stages = "YOUR_ACHIEVEMENT_ID_CLEAR_ALL_LV3_STAGES";
    /// <summary>
    /// First-stage entries cover every area number from lv1 to lv10, each meant for a single stage
    /// clear in that area.
    /// </summary>
    public const string achievement_clear_lv2_first_stage = "YOUR_ACHIEVEMENT_ID_CLEAR_LV2_FIRST_STAGE";
    public const string achievement_clear_all_lv7_stages = "YOUR_ACHIEVEMENT_ID_CLEAR_ALL_LV7_STAGES";
    public const string achievement_clear_lv10_first_stage = "YOUR_ACHIEVEMENT_ID_CLEAR_LV10_FIRST_STAGE";
    public const string achievement_clear_lv7_25_stages = "YOUR_ACHIEVEMENT_ID_CLEAR_LV7_25_STAGES";
    public const string achievement_clear_all_lv10_stages = "YOUR_ACHIEVEMENT_ID_CLEAR_ALL_LV10_STAGES";
    /// <summary>
    /// The only achievement not tied to one area number; its name covers clearing every stage
    /// across all areas.
    /// </summary>
    public const string achievement_clear_all_stages = "YOUR_ACHIEVEMENT_ID_CLEAR_ALL_STAGES";
    public const string achievement_clear_lv2_25_stages = "YOUR_ACHIEVEMENT_ID_CLEAR_LV2_25_STAGES";
    public const string achievement_clear_lv5_10_stages = "YOUR_ACHIEVEMENT_ID_CLEAR_LV5_10_STAGES";
    public const string achievement_clear_lv6_first_stage = "YOUR_ACHIEVEMENT_ID_CLEAR_LV6_FIRST_STAGE";
    public const string achievement_clear_lv9_25_stages = "YOUR_ACHIEVEMENT_ID_CLEAR_LV9_25_STAGES";
    public const string achievement_clear_all_lv2_stages = "YOUR_ACHIEVEMENT_ID_CLEAR_ALL_LV2_STAGES";
    public const string achievement_clear_lv4_25_stages = "YOUR_ACHIEVEMENT_ID_CLEAR_LV4_25_STAGES";
    public const string achievement_clear_all_lv6_stages = "YOUR_ACHIEVEMENT_ID_CLEAR_ALL_LV6_STAGES";
    /// <summary>
    /// The sole leaderboard identifier; every other field here is an achievement.
    /// </summary>
    public const string leaderboard_clear_stages = "YOUR_LEADERBOARD_ID_CLEAR_STAGES";
    public const string achievement_clear_lv3_first_stage = "YOUR_ACHIEVEMENT_ID_CLEAR_LV3_FIRST_STAGE";
    public const string achievement_clear_lv3_10_stages = "YOUR_ACHIEVEMENT_ID_CLEAR_LV3_10_STAGES";
    public const string achievement_clear_lv7_10_stages = "YOUR_ACHIEVEMENT_ID_CLEAR_LV7_10_STAGES";
    public const string achievement_clear_lv2_10_stages = "YOUR_ACHIEVEMENT_ID_CLEAR_LV2_10_STAGES";
    public const string achievement_clear_lv7_first_stage = "YOUR_ACHIEVEMENT_ID_CLEAR_LV7_FIRST_STAGE";
    public const string achievement_clear_lv6_25_stages = "YOUR_ACHIEVEMENT_ID_CLEAR_LV6_25_STAGES";
    public const string achievement_clear_lv9_10_stages = "YOUR_ACHIEVEMENT_ID_CLEAR_LV9_10_STAGES";
    /// <summary>
    /// The 25-stage threshold matches SaveData.CanPlay, which opens an area not unlocked by an item
    /// only once every earlier area has at least 25 cleared stages.
    /// </summary>
    public const string achievement_clear_lv1_25_stages = "YOUR_ACHIEVEMENT_ID_CLEAR_LV1_25_STAGES";
    public const string achievement_clear_lv5_first_stage = "YOUR_ACHIEVEMENT_ID_CLEAR_LV5_FIRST_STAGE";
    public const string achievement_clear_lv4_10_stages = "YOUR_ACHIEVEMENT_ID_CLEAR_LV4_10_STAGES";
    public const string achievement_clear_all_lv5_stages = "YOUR_ACHIEVEMENT_ID_CLEAR_ALL_LV5_STAGES";
    public const string achievement_clear_lv10_25_stages = "YOUR_ACHIEVEMENT_ID_CLEAR_LV10_25_STAGES";
    public const string achievement_clear_lv4_first_stage = "YOUR_ACHIEVEMENT_ID_CLEAR_LV4_FIRST_STAGE";
    public const string achievement_clear_lv8_25_stages = "YOUR_ACHIEVEMENT_ID_CLEAR_LV8_25_STAGES";
    public const string achievement_clear_all_lv9_stages = "YOUR_ACHIEVEMENT_ID_CLEAR_ALL_LV9_STAGES";
    public const string achievement_clear_all_lv1_stages = "YOUR_ACHIEVEMENT_ID_CLEAR_ALL_LV1_STAGES";
    public const string achievement_clear_lv3_25_stages = "YOUR_ACHIEVEMENT_ID_CLEAR_LV3_25_STAGES";
    public const string achievement_clear_lv6_10_stages = "YOUR_ACHIEVEMENT_ID_CLEAR_LV6_10_STAGES";
    public const string achievement_clear_lv8_first_stage = "YOUR_ACHIEVEMENT_ID_CLEAR_LV8_FIRST_STAGE";
    public const string achievement_clear_all_lv4_stages = "YOUR_ACHIEVEMENT_ID_CLEAR_ALL_LV4_STAGES";
    public const string achievement_clear_all_lv8_stages = "YOUR_ACHIEVEMENT_ID_CLEAR_ALL_LV8_STAGES";
    public const string achievement_clear_lv1_first_stage = "YOUR_ACHIEVEMENT_ID_CLEAR_LV1_FIRST_STAGE";
    public const string achievement_clear_lv1_10_stages = "YOUR_ACHIEVEMENT_ID_CLEAR_LV1_10_STAGES";
    public const string achievement_clear_lv9_first_stage = "YOUR_ACHIEVEMENT_ID_CLEAR_LV9_FIRST_STAGE";
}
