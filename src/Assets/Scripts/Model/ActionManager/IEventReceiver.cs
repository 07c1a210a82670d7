using System;
using System.Collections.Generic;

public interface IEventReceiver
{
	void OnEvent(ActionManagerRule firedEvent, Dictionary<string, object> parameters, Action onComplete);
}
