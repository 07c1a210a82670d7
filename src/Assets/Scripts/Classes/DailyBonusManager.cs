public class DailyBonusManager
{
    public static readonly DailyBonusManager Instance = new DailyBonusManager();

    public bool TutorialShown
    {
        get { return UserData.GetValueBool("DailyBonusTutorialShown", false); }
        set { UserData.SetValue("DailyBonusTutorialShown", value, true); }
    }
}
