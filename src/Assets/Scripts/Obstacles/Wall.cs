/*
 * Plays the bounce sound when a tagged ball hits the wall, and only if a clip is assigned.
 */
using UnityEngine;
public class Wall : MonoBehaviour
{
    public AudioClip BounceSound;

    void Start()
    {

    }

    void Update()
    {

    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.CompareTag("Ball") && BounceSound != null)
        {
            Singleton<GameManager>.Instance.PlayFx(BounceSound);
        }
    }
}
