/*
 * A spike obstacle that goes from asleep, to awake, to popping a ball, and back to asleep. A ball
 * hitting it while asleep starts the wake animation. A ball hitting it while awake is trapped and
 * popped. The animation-end callbacks move it out of Awakening and PoppingBall; nothing in this
 * class calls them. Grenade explosions destroy it while it is idle, and so does a big ball while
 * it sleeps.
 */
using UnityEngine;

public class SpikeBall : MonoBehaviour
{

    public SpriteRenderer body;
    public GameObject explodingBallContainer;
    public GameObject shakingContainer;
    public GameObject spikes;

    Animator anim;
    SpikeState state;
    Ball trappedBall;
    private enum SpikeState { SleepIdle, Awakening, AwakeIdle, PoppingBall }

    #region Lifecycle
    void Start()
    {
        state = SpikeState.SleepIdle;
        anim = GetComponent<Animator>();
    }

    void Update()
    {

    }
    #endregion

    #region Collisions
    void OnCollisionEnter2D(Collision2D col)
    {
        // Hits are ignored while an animation is playing (Awakening or PoppingBall).
        if (state != SpikeState.SleepIdle && state != SpikeState.AwakeIdle)
            return;
        if (col.gameObject.GetComponent<GrenadeExplosion>())
            DestroySelf();
        else if (col.gameObject.CompareTag("Ball"))
        {
            // A trapped ball is popped only when the spikes are out. While asleep, a big ball
            // destroys the spike instead of waking it.
            if (state == SpikeState.AwakeIdle)
                StartPopBall(col);
            else if (col.gameObject.GetComponent<BigBallDamageRadius>())
            {
                DestroySelf();
            }
            else
                StartAwakening();
        }
    }

    void StartPopBall(Collision2D col)
    {
        trappedBall = col.gameObject.GetComponent<Ball>();
        // The explosion effect is placed where the ball is before the ball is parented to the
        // shaking container, so both shake together.
        explodingBallContainer.transform.position = col.transform.position;
        col.transform.SetParent(shakingContainer.transform);
        trappedBall.SetGotTrapped();
        body.color = Color.red;
        state = SpikeState.PoppingBall;
        anim.SetTrigger("PopBall");
        
    }

    void StartAwakening()
    {
        body.color = Color.yellow;
        state = SpikeState.Awakening;
        anim.SetTrigger("Awake");
    }
    #endregion

    #region AnimCallBacks
    void OnAnimEndAwakening()
    {
        body.color = Color.green;
        spikes.SetActive(true);
        state = SpikeState.AwakeIdle;
    }

    void OnAnimEndPopping()
    {
        // The trapped ball is destroyed only here, at the end of the pop animation, and then the
        // spike goes back to sleep.
        trappedBall.DestroyBall(false);
        spikes.SetActive(false);
        body.color = Color.cyan;
        state = SpikeState.SleepIdle;
    }
    #endregion


    public void DestroyByPowerUp()
    {
        DestroySelf();
    }

    public void DestroyByPowerUpWithBlue()
    {
        DestroySelf();
    }

    void DestroySelf()
    {
        Destroy(gameObject);
    }
}
