// PLACEHOLDER (not an implementation): until R's ActionManager.SetRules lands (an instance method then wins over this).
using System.Collections.Generic;

public static class ActionManagerSetRulesPlaceholder
{
    public static void SetRules(this ActionManager manager, List<ActionManagerRule> rules) { }
}
