using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The level's state: play state, pause, turns, balls in hand, sounds and the values reported with the level's end.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    public enum PlayState { Playing, BonusTime, NotPlaying, Success, Failure, Paused }

    public static event Action<PlayState> OnLevelStateChanged;
    public static event Action<bool> OnPauseStateChanged;
    public static event Action TurnEnded;

    public PlayState LevelState { get; private set; }
    public bool IsPaused { get; private set; }
    public int NumberOfBalls { get; set; }
    public bool UnlockedLevel { get; set; }
    public AudioClip LastFx { get; private set; }
    public readonly Dictionary<string, string> GameEndValues = new Dictionary<string, string>();

    public int LastLevel
    {
        get { return UserData.GetValueInt("LastLevel", 1); }
    }

    public void SetLevelState(PlayState state)
    {
        LevelState = state;
        if (state == PlayState.Success || state == PlayState.Failure)
        {
            var values = new Dictionary<string, string>(GameEndValues);
            values["result"] = state.ToString();
            Singleton<AnalyticsManager>.Instance.Track("level_end", values);
        }
        if (OnLevelStateChanged != null)
            OnLevelStateChanged(state);
    }

    public void SetLevelStateFailure()
    {
        SetLevelState(PlayState.Failure);
    }

    public void SetGamePaused(bool paused)
    {
        IsPaused = paused;
        if (OnPauseStateChanged != null)
            OnPauseStateChanged(paused);
    }

    public void EndTurn()
    {
        if (TurnEnded != null)
            TurnEnded();
    }

    public void PlayFx(AudioClip clip)
    {
        LastFx = clip;
    }

    readonly List<SoundPoolItem> soundPool = new List<SoundPoolItem>();

    // a stopped (inactive) item is played again before a new one is made
    public SoundPoolItem PlaySoundFromPool(AudioClip clip, bool loop)
    {
        var item = soundPool.Find(i => i && !i.gameObject.activeSelf);
        if (item == null)
        {
            item = new GameObject("SoundPoolItem").AddComponent<SoundPoolItem>();
            soundPool.Add(item);
        }
        item.gameObject.SetActive(true);
        item.Clip = clip;
        item.Loop = loop;
        return item;
    }

    public void SetGameEndValue(string key, string value)
    {
        GameEndValues[key] = value;
    }

    public void IncrementGameEndValue(string key, int amount)
    {
        string value;
        GameEndValues.TryGetValue(key, out value);
        GameEndValues[key] = ((value == null ? 0 : int.Parse(value)) + amount).ToString();
    }

    // live-ops: the level file "level" is replaced by the downloaded file "replacement"
    public void ReplaceLevel(Dictionary<string, object> parameters, Action onComplete)
    {
        string source = Path.Combine(LevelOperator.ActiveLevelDirectory, parameters["replacement"].ToString());
        if (File.Exists(source))
            File.Copy(source, Path.Combine(LevelOperator.ActiveLevelDirectory, parameters["level"].ToString()), true);
        onComplete();
    }
}
