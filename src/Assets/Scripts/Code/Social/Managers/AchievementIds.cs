using System.Collections.Generic;

/// <summary>
/// The game's Google Play achievement ids by name.
/// </summary>
public class AchievementIds
{
    private readonly Dictionary<string, string> ids = new Dictionary<string, string>
    {
        { "CatBooster", "achievement_cat_booster" },
        { "3ballsBooster", "achievement_3balls_booster" },
        { "LaserBooster", "achievement_laser_booster" },
        { "BigBallBooster", "achievement_big_ball_booster" },
    };

    public string this[string key]
    {
        get { return ids[key]; }
    }
}
