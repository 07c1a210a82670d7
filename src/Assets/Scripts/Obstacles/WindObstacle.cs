/*
 * A fan obstacle that switches its wind on and off each time something collides with it. It
 * mirrors its settings onto the child ForceField every frame and keeps a looping sound while the
 * wind is on. When bonus time starts, the wind is forced off and later hits are ignored.
 */
using UnityEngine;

public class WindObstacle : MonoBehaviour
{
    public bool TurnedOn;
    public float WindForce;
    public float WindForceBigBall;
    public AudioClip hitSoundFX;
    public AudioClip onSoundFX;
    
    /// <summary>
    /// The looping pool sound while the wind blows. It is set inactive and dropped when the wind is
    /// turned off.
    /// </summary>
    SoundPoolItem onSoundItem;

    Animator animator;
    ForceField windMaker;

    void OnEnable()
    {
        // On the first enable, Start has not yet found the animator, so the null check skips this.
        if (animator != null)
        {
            animator.SetBool("TurnedOn", TurnedOn);
        }

        GameManager.OnLevelStateChanged += HandleOnLevelStateChanged;
    }

    void OnDisable()
    {
        GameManager.OnLevelStateChanged -= HandleOnLevelStateChanged;
    }

    void HandleOnLevelStateChanged(GameManager.PlayState newState)
    {
        if (newState == GameManager.PlayState.BonusTime)
        {
            isBonusTime = true;
            // Turning off here is permanent, because isBonusTime makes OnCollisionEnter2D ignore
            // later hits.
            TurnedOn = false;
            animator.SetBool("TurnedOn", TurnedOn);
            windMaker.TurnedOn = TurnedOn;
            if (onSoundItem != null)
            {
                onSoundItem.gameObject.SetActive(false);
                onSoundItem = null;
            }
        }
    }
    
    void Start()
    {
        animator = GetComponent<Animator>();
        windMaker = GetComponentInChildren<ForceField>();

        animator.SetBool("TurnedOn", TurnedOn);
        windMaker.TurnedOn = TurnedOn;
        windMaker.ForceAmount = WindForce;
        windMaker.ForceAmountBigBall = WindForceBigBall;

        if (TurnedOn)
        {
            onSoundItem = Singleton<GameManager>.Instance.PlaySoundFromPool(onSoundFX, loop: true);
        }
    }
    
    void Update()
    {
        // Copied every frame, so changes to the public fields reach the force field live.
        windMaker.ForceAmount = WindForce;
        windMaker.ForceAmountBigBall = WindForceBigBall;
        windMaker.TurnedOn = TurnedOn;
    }

    bool isBonusTime = false;
    void OnCollisionEnter2D(Collision2D other)
    {
        if (isBonusTime)
        {
            return;
        }

        Singleton<GameManager>.Instance.PlayFx(hitSoundFX);
        // Any collider toggles the wind; there is no tag check.
        TurnedOn = !TurnedOn;
        animator.SetBool("TurnedOn", TurnedOn);
        windMaker.TurnedOn = TurnedOn;

        if (TurnedOn)
        {
            onSoundItem = Singleton<GameManager>.Instance.PlaySoundFromPool(onSoundFX, loop: true);
        }
        else if (onSoundItem != null)
        {
            onSoundItem.gameObject.SetActive(false);
            onSoundItem = null;
        }
    }
}
