// PLACEHOLDER (not an implementation): signatures from shared/surface.cs.txt so the tree builds
// while its owner writes the real code. The owner deletes each entry as it lands; this file goes at the end.
using System;
using System.Collections;
using System.Collections.Generic;


public class GameManager : Singleton<GameManager>
{
    public enum PlayState { Playing, BonusTime, NotPlaying, Success, Failure, Paused }

    public static event Action<PlayState> OnLevelStateChanged;
    public static event Action<bool> OnPauseStateChanged;
    public static event Action TurnEnded;

    public bool UnlockedLevel { get { throw null; } }
    public int LastLevel { get { throw null; } }
    public int NumberOfBalls { get { throw null; } }
    public void SetGameEndValue(string key, string value) { }
    public void IncrementGameEndValue(string key, int amount) { }
    public void SetGamePaused(bool paused) { }
    public void PlayFx(UnityEngine.AudioClip clip) { }
    public SoundPoolItem PlaySoundFromPool(UnityEngine.AudioClip clip, bool loop) { throw null; }
    public void SetLevelStateFailure() { }
    public void ReplaceLevel(Dictionary<string, object> parameters, Action onComplete) { }
}
public class LevelFailedController { public static void ShowPopUp() { } }

public class BombAboutToExplodeController : UnityEngine.MonoBehaviour
{
    public static IEnumerator Show(bool flag) { throw null; }
    public event Action OnClosed;
}

// ---------- gameplay components ----------
public class Ball : UnityEngine.MonoBehaviour
{
    public static void ApplyFit(Dictionary<string, object> parameters) { }
    public void SetGotTrapped() { }
    public void DestroyBall(bool flag) { }
}

public class Pinn : UnityEngine.MonoBehaviour
{
    public enum PegMode { White }
    public static int NumberOfCompletePegs { get { throw null; } }
    public PegMode Mode { get { throw null; } }
    public void SetMode(PegMode mode) { }
    public UnityEngine.Sprite SpriteWhiteOn { get { throw null; } }
    public bool HasControlOnColor { get { throw null; } set { } }
    public void RefreshVisuals() { }
}

public static class GameDarkScreen
{
    public static int darkLayerID { get { throw null; } }
}

public class PowerUpBase
{
    protected PowerUpBase(bool useTurnsIndicator) { }
    public virtual void LateApplyPowerUp() { }
    protected void SetActive(bool active) { }
    protected int TurnsLeft { get { throw null; } set { } }
}

public class ForceField : UnityEngine.MonoBehaviour
{
    public bool TurnedOn { get { throw null; } set { } }
    public float ForceAmount { get { throw null; } set { } }
    public float ForceAmountBigBall { get { throw null; } set { } }
}

public class SoundPoolItem : UnityEngine.MonoBehaviour { }

public class GrenadeExplosion : UnityEngine.MonoBehaviour { }
public class BigBallDamageRadius : UnityEngine.MonoBehaviour { }

public class BallEaterObstacle : UnityEngine.MonoBehaviour
{
    public void Explode() { }
    public void ClearAfterExplosion() { }
}

public static class FallingPegsHelper
{
    public static event Action<bool> OnFallingPegsStateChanged;
}
