public class GemMachine
{
    public static bool TutorialShown
    {
        get { return UserData.GetValueBool("GemMachineTutorialShown", false); }
        set { UserData.SetValue("GemMachineTutorialShown", value, true); }
    }
}
