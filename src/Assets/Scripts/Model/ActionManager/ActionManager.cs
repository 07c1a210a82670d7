using System;
using System.Collections.Generic;

/// <summary>
/// Live-ops rules: fires the rules of an event through their receivers, one action at a time.
/// </summary>
public class ActionManager
{
	static ActionManager instance;

	List<ActionManagerRule> rules = new List<ActionManagerRule>();
	Dictionary<string, IEventReceiver> receivers = new Dictionary<string, IEventReceiver>();
	Queue<Action<Action>> actions = new Queue<Action<Action>>();
	bool running;

	public static ActionManager Instance
	{
		get
		{
			if (instance == null)
				instance = new ActionManager();
			return instance;
		}
	}

	ActionManager()
	{
		receivers.Add("popup", new PopupEventReceiver());
		receivers.Add("custom_action", new CustomActionEventReceiver());
	}

	public void SetRules(List<ActionManagerRule> rules)
	{
		this.rules = rules;
	}

	public void FireEvent(string eventName, Dictionary<string, object> context)
	{
		foreach (ActionManagerRule rule in rules)
		{
			bool holds;
			try
			{
				holds = rule.@event == eventName && receivers.ContainsKey(rule.action) && rule.conditions.TrueForAll(c => c.Evaluate(context));
			}
			catch (Exception)
			{
				continue; // the condition reported what it could not evaluate
			}
			if (holds)
			{
				ActionManagerRule fired = rule;
				HandleActionSynced(onComplete => receivers[fired.action].OnEvent(fired, fired.parameters, onComplete));
			}
		}
	}

	public void HandleActionSynced(Action<Action> action)
	{
		actions.Enqueue(action);
		if (!running)
			RunNext();
	}

	void RunNext()
	{
		running = actions.Count > 0;
		if (running)
			actions.Dequeue()(RunNext);
	}
}
