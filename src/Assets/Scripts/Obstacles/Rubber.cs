/*
 * A bouncy obstacle that plays a sound and restarts its animation on each collision. It then
 * nudges the colliding body up and pushes slow sideways motion faster.
 */
using UnityEngine;
public class Rubber : MonoBehaviour
{
    public Animator AnimatorControl;
    public AudioClip BounceSound;


#region Functions
    void Start()
    {

    }
    void Update()
    {

    }
#endregion

#region Collision CallBacks
    void OnCollisionEnter2D(Collision2D coll)
    {
        Singleton<GameManager>.Instance.PlayFx(BounceSound);

        AnimatorControl.Play("StartAnim", -1, 0);

        coll.rigidbody.AddForce(new Vector2(0, 0.02f));

        if (Mathf.Abs(coll.rigidbody.velocity.x) < 0.3f)
        {
            Vector2 v = coll.rigidbody.velocity;
            // A body with |vx| under 0.3 gets 0.4–0.6 more speed in its own direction. For
            // example, 0.1 becomes 0.5–0.7. Mathf.Sign(0) is 1, so a body moving straight down
            // goes right.
            v.x += Mathf.Sign(v.x) * UnityEngine.Random.Range(0.4f, 0.6f);

            coll.rigidbody.velocity = v;
        }
    }
#endregion
}
