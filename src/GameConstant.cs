/*
 * Holds the string keys used to save records: high score, max combo, destroy counts, dead count
 * and longest survival time.
 */
using UnityEngine;

public static class GameConstant
{
    public const string highScoreSaveKey = "normal_mode_high_score";
    public const string maxComboSaveKey = "normal_mode_max_combo";

    /// <summary>
    /// All keys share a normal prefix, which ties them to one mode.
    /// </summary>
    public const string maxDestroyCountSaveKey = "normal_max_destroy_count";
    public const string totalDestroyCountSaveKey = "normal_total_destroy_count";
    public const string totalDeadDangomusiCountSaveKey = "normal_total_dead_count";
    public const string maxSurviveTimeSaveKey = "normal_max_survive_time";


}
