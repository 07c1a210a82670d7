// PLACEHOLDER (not an implementation): signatures from shared/surface.cs.txt so the tree builds
// while its owner writes the real code. The owner deletes each entry as it lands; this file goes at the end.
using System;
using System.Collections;
using System.Collections.Generic;


public interface IVideoAds { }
public class VideoAds : UnityEngine.MonoBehaviour, IVideoAds { }

public class BoostersManager : Singleton<BoostersManager>
{
    public IEnumerable<string> GetAllBoostersForLevel(int level) { throw null; }
}

public class ActionManager
{
    public static ActionManager Instance { get { throw null; } }
    public void HandleActionSynced(Action<Action> action) { }
}

// ---------- action manager / events ----------
public class ActionManagerRule
{
    public string Name { get { throw null; } }
}

public interface IEventReceiver
{
    void OnEvent(ActionManagerRule firedEvent, Dictionary<string, object> parameters, Action onComplete);
}

public static class Utils
{
    public static bool IntToBool(int value) { throw null; }
}

public static class UIUtils
{
    public static void ShowLoading() { }
    public static void HideLoading() { }
}

public class LoginRequestController { public static void ShowPop(Action onComplete) { } }

public class BoostersPopupController
{
    public enum BoosterPopupType { Tip }
    public static void ShowPop(string boosterName, BoosterPopupType type, Action onComplete) { }
}

public class OneTimePromotionController { public static void Show(string source, Dictionary<string, object> parameters, Action onComplete) { } }
public class BuyBoostersGemsController { public static void ShowPopUp(string source, Dictionary<string, object> parameters, Action onComplete) { } }
public class RateUsController { public static void Show(string source, Action onComplete) { } }
public class LikeUsController { public static void Show(string source, Action onComplete) { } }
public class ReDealController { public static void Show(string source, Dictionary<string, object> parameters, Action onComplete) { } }

public class TMobileDialogController { public static void ShowPop(Action onComplete) { } }
public class ShareDialogController { public static void Show(Dictionary<string, object> parameters, Action onComplete) { } }
public class CleanerDialogController { public static void Show(Dictionary<string, object> parameters, Action onComplete) { } }
public class StarMasterDialogController { public static void Show(Dictionary<string, object> parameters, Action onComplete) { } }
public class BeatYourFriendController { public static void Show(Dictionary<string, object> parameters, Action onComplete) { } }
public class WallUnlockController { public static void Show(string source, Action onComplete) { } }
public class AllowPushNotificationsController { public static void Show(Action onComplete) { } }
public class AllowPushNotificationsNativeController { public static void Show(Dictionary<string, object> parameters, Action onComplete) { } }
public class StuckInLevelDialogController { public static void Show(Dictionary<string, object> parameters, Action onComplete) { } }
public class DailyBonusController { public static void ShowPop(Action onComplete) { } }
public class GemMachineMapButton { public static void ShowDirect(Action onComplete) { } }
public class BoosterInGameButton { public static void ShowBoosterArrow(string boosterName, Action onComplete) { } }
public class VideoForExtraBallBig { public static void ShowExtraBallButton() { } }
public class VideoForExtraBallController { public static void ShowExtraBallButton() { } }
public class VideoForExtraBallPopupController { public static void ShowExtraBallPopup(Action onComplete) { } }
public class WatchVideoReminder { public static void Show(Action onComplete) { } }
public class AskFriendsForBallReminder { public static void Show(Action onComplete) { } }

public class NoMoreBallsBtnsController
{
    public static int ShowWatchVideoNoBallsCount { get { throw null; } set { } }
    public static int ShowFacebookLoginNoBallsCount { get { throw null; } set { } }
}

public class UserDataSetter { public static void Exectue(Dictionary<string, object> parameters) { } }

public class DailyBonusMapButton
{
    public static void ShowButton() { }
    public static void ShowTutorial(Action onComplete) { }
}

// ---------- map ----------
public class Map : UnityEngine.MonoBehaviour
{
    public void StopScroll() { }
}

public class VisibilityNotifier : UnityEngine.MonoBehaviour
{
    public event Action<VisibilityNotifier, bool> VisibilityChanged;
}

public class PngToTexture : UnityEngine.MonoBehaviour
{
    public void Apply() { }
    public void Unload() { }
}
