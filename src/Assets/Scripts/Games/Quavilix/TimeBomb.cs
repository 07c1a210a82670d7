/*
 * A time bomb that counts down one turn per GameManager.TurnEnded and is disarmed by any collision
 * or power-up. When its count reaches zero while complete pegs remain, one popup is shown for all
 * bombs through the static showingPopup. If balls remain, the warning popup decides: closing it
 * with turns still at zero makes the bomb explode and the level fail. With no balls left, it waits
 * for balls to return and then gives every bomb extra turns. The static fields are reset in Awake.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections;

public class TimeBomb : MonoBehaviour
{
    static bool showingPopup;

    /// <summary>
    /// Keeps data saved under the old field name "Turns".
    /// </summary>
    [FormerlySerializedAs("Turns")]
    [SerializeField]
    [Range(1, 9)]
    int turns;
    public int TurnsLeft 
    { 
        get 
        {
            return turns;
        }
        set
        {
            // Clamps at zero, so decrementing 0 stays at 0.
            turns = value < 0 ? 0 : value;
        }
    }

    public tk2dTextMesh TurnsText;
    public GameObject VisualObject;
    public GameObject ExplodeObject;

    public AudioClip explosionSFX;
    public AudioClip hitSFX;

    /// <summary>
    /// Shared by all bombs, so the "bomb_exploded" game-end value is increased only once per level.
    /// </summary>
    static bool bombExploaded = false;

    void OnEnable()
    {
        GameManager.TurnEnded += HandleTurnEnded;
    }

    void OnDisable()
    {
        GameManager.TurnEnded -= HandleTurnEnded;
    }

    void Awake()
    {
        UpdateTurns();
        bombExploaded = false;
        showingPopup = false;
        // An increment of 0 leaves the value unchanged while the level starts.
        Singleton<GameManager>.Instance.IncrementGameEndValue("bomb_exploded", 0);
    }

    void Hit()
    {
        HandleHit();
    }

    void HitWithoutSound()
    {
        HandleHit();
    }

    void DestroyByPowerUp()
    {
        HandleHit();
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        HandleHit();
    }

    void HandleHit()
    {
        Singleton<GameManager>.Instance.PlayFx(hitSFX);
        Disarm();
    }

    void HandleTurnEnded()
    {
        TurnsLeft--;
        UpdateTurns();
        // Turns reaching zero have no effect when there are no complete pegs.
        if (turns <= 0 && Pinn.NumberOfCompletePegs > 0)
        {
            HandleNoMoreTurns();          
        }
    }

    void DestroyByPowerUpWithBlue()
    {
        Disarm();
    }

    public void Disarm()
    {
        StartCoroutine(DisarmInternal());
    }

    IEnumerator DisarmInternal()
    {
        // The countdown stops before the 0.5 s wait, and the collider is turned off so no second
        // hit starts another disarm.
        GameManager.TurnEnded -= HandleTurnEnded;
        GetComponent<Collider2D>().enabled = false;
        Destroy(VisualObject);
        GetComponentInChildren<ParticleSystem>().Play();

        yield return new WaitForSeconds(0.5f);

        Destroy(gameObject);
    }

    public void UpdateTurns()
    {
        // The warning object shows below three turns, that is at 2, 1 and 0.
        if (turns < 3)
        {
            ExplodeObject.SetActive(true);
        }
        else
        {
            ExplodeObject.SetActive(false);
        }

        TurnsText.text = turns.ToString();
        TurnsText.Commit();
    }

    void HandleNoMoreTurns()
    {
        StartCoroutine(HandleNoMoreTurnsInternal());
    }

    IEnumerator HandleNoMoreTurnsInternal()
    {
        // The static flag is shared by every bomb, so several bombs reaching zero on the same turn
        // open at most one popup.
        if (!showingPopup)
        {
            showingPopup = true;

            if (Singleton<GameManager>.Instance.NumberOfBalls > 0)
            {
                yield return StartCoroutine(BombAboutToExplodeController.Show(false));

                var controller = FindObjectOfType<BombAboutToExplodeController>();
                                
                // The popup is found after Show finishes; the bomb explodes only through this
                // OnClosed handler.
                controller.OnClosed += BombAboutToExplodeClosed;
            }
            else
            {
                // Extra turns come from settings, with 5 as the default value.
                var buyNumberOfTurns = int.Parse(SettingsData.GetDefault("timebomb_turns_number", "5"));

                // The coroutine checks once per frame until balls are available again, then adds
                // the extra turns to every bomb.
                while (Singleton<GameManager>.Instance.NumberOfBalls == 0)
                    yield return null;

                var timeBombs = FindObjectsOfType<TimeBomb>();
                foreach (var bomb in timeBombs)
                {
                    bomb.TurnsLeft += buyNumberOfTurns;
                    bomb.UpdateTurns();
                }

                showingPopup = false;
            }
        }
    }

    void BombAboutToExplodeClosed()
    {
        showingPopup = false;
        // Closing the popup after turns were added (turns no longer zero) leaves the bomb armed.
        if (turns == 0)
        {
            Singleton<GameManager>.Instance.SetGamePaused(true);
            Explode();
        }
    }

    public void Explode()
    {
        if (!bombExploaded)
        {
            bombExploaded = true;
            Singleton<GameManager>.Instance.IncrementGameEndValue("bomb_exploded", 1);
        }

        ExplodeObject.SetActive(false);
        StartCoroutine(ExplodeInternal());
    }

    IEnumerator ExplodeInternal()
    {
        // The first frame wait comes before the trigger. The second wait lets the animator enter
        // the new state before normalizedTime on layer 0 is checked against 1, meaning the clip
        // has played once.
        yield return null;
        var animator = GetComponentInChildren<Animator>();
        animator.SetTrigger("Explode");

        Singleton<GameManager>.Instance.PlayFx(explosionSFX);

        yield return null;        
        while (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
            yield return null;

        Singleton<GameManager>.Instance.SetLevelStateFailure();
        LevelFailedController.ShowPopUp();
    }

    void OnValidate()
    {
        UpdateTurns();
    }
}
