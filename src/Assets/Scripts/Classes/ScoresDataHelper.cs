using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

/// <summary>
/// The player's best level scores (kept in UserData) and the friends' scores from the server.
/// </summary>
public class ScoresDataHelper
{
    public static event Action<bool> OnScoresUpdate;
    public static readonly ScoresDataHelper Instance = new ScoresDataHelper();

    public bool DataModified { get; set; }
    public Dictionary<string, Dictionary<string, int>> FriendsScores = new Dictionary<string, Dictionary<string, int>>();

    public string WritePlayerScoresJSON()
    {
        return UserData.GetValueStr("player_scores", "{}");
    }

    public void UpdateScoresFromData(FriendsScoresData data)
    {
        if (data != null)
            FriendsScores = data.Friends.ToDictionary(f => f.id, f => f.scores);
        if (OnScoresUpdate != null)
            OnScoresUpdate(data != null);
    }
}

public class FriendsDataHelper
{
    public static readonly FriendsDataHelper Instance = new FriendsDataHelper();

    public List<FriendsScoresData.Friend> Friends = new List<FriendsScoresData.Friend>();

    public void ReadNewFriendsData(FriendsScoresData data)
    {
        Friends = data.Friends;
        UserData.SetValue("fb_friends_num", Friends.Count, true);
    }
}

/// The server's friends answer.
public class FriendsScoresData
{
    public class Friend
    {
        public string id;
        public string lanmeza_id; // the id the sign-in service and the server know the friend by
        public string name;
        public Dictionary<string, int> scores;
    }

    public List<Friend> Friends;

    public FriendsScoresData(string json)
    {
        Friends = JObject.Parse(json)["data"]["friends"].ToObject<List<Friend>>();
    }
}
