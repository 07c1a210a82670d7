// Stand-in for the Google Play games plug-in's manager: the game's achievements, leaderboard scores and the player.
using System.Collections.Generic;

public enum GPAchievementState { STATE_UNLOCKED, STATE_REVEALED }

public class GPAchievement
{
    public GPAchievement(string name)
    {
        this.name = name;
        state = GPAchievementState.STATE_REVEALED;
    }

    public string name { get; private set; }
    public GPAchievementState state { get; set; }
}

public class GooglePlayerTemplate
{
    public GooglePlayerTemplate(string playerId, string name)
    {
        this.playerId = playerId;
        this.name = name;
    }

    public string playerId { get; private set; }
    public string name { get; private set; }
}

public class GooglePlayResult { }

public class GP_GamesResult : GooglePlayResult
{
    public GP_GamesResult(int response, string achievementId)
    {
        this.response = response;
        this.achievementId = achievementId;
    }

    public int response { get; private set; }
    public string achievementId { get; private set; }
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
    // the game's achievements as the service keeps them, by id
    public Dictionary<string, GPAchievement> achievements = new Dictionary<string, GPAchievement>();
    public Dictionary<string, int> scores = new Dictionary<string, int>();

    public GooglePlayerTemplate player { get; set; }

    public void reportAchievementById(string achievementId)
    {
        GPAchievement achievement;
        bool known = achievements.TryGetValue(achievementId, out achievement);
        if (known)
            achievement.state = GPAchievementState.STATE_UNLOCKED;
        dispatch("achievement_updated", new GP_GamesResult(known ? 0 : 1, achievementId));
    }

    public void submitScore(string leaderboardName, int score)
    {
        scores[leaderboardName] = score;
    }

    public void loadAchievements()
    {
        dispatch("achievements_loaded", new GooglePlayResult());
    }
}
