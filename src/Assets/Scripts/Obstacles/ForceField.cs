using UnityEngine;

public class ForceField : MonoBehaviour
{
    public bool TurnedOn;
    public float ForceAmount;
    public float ForceAmountBigBall;

    void OnTriggerStay2D(Collider2D other)
    {
        if (TurnedOn && other.gameObject.CompareTag("Ball"))
        {
            float force = other.GetComponent<BigBallDamageRadius>() ? ForceAmountBigBall : ForceAmount;
            other.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, force));
        }
    }
}
