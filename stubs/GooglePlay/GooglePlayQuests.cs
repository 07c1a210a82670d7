// Stand-in for the Google Play games plug-in's quests: the game's quests, loaded and completed.
using System;
using System.Collections.Generic;

public enum GP_QuestState { ACCEPTED, COMPLETED }

public enum GP_QuestSortOrder { MOST_RECENTLY_UPDATED_FIRST }

public class GP_Quest
{
    public GP_Quest(string id, string name, GP_QuestState state)
    {
        Id = id;
        Name = name;
        this.state = state;
    }

    public string Id { get; private set; }
    public string Name { get; private set; }
    public GP_QuestState state { get; set; }
}

public class GP_QuestResult : GooglePlayResult
{
    public GP_QuestResult(GP_Quest quest)
    {
        this.quest = quest;
    }

    public string questId { get { return quest.Id; } }
    public GP_Quest quest { get; private set; }
}

public class GooglePlayQuests : SA_Singleton<GooglePlayQuests>
{
    public event Action<GP_QuestResult> OnQuestsCompleted;
    public event Action<GooglePlayResult> OnQuestsLoaded;

    // the game's quests as the service keeps them
    public List<GP_Quest> quests = new List<GP_Quest>();

    public List<GP_Quest> GetQuestsByState(GP_QuestState state)
    {
        return quests.FindAll(q => q.state == state);
    }

    public void LoadQuests(GP_QuestSortOrder sortOrder)
    {
        if (OnQuestsLoaded != null)
            OnQuestsLoaded(new GooglePlayResult());
    }

    // stand-in-only: the player completes a quest on the service
    public void CompleteQuest(string questId)
    {
        GP_Quest quest = quests.Find(q => q.Id == questId);
        quest.state = GP_QuestState.COMPLETED;
        if (OnQuestsCompleted != null)
            OnQuestsCompleted(new GP_QuestResult(quest));
    }
}
