using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class Ball : MonoBehaviour
{
    // launch speed factor, tuned by the live-ops "fit" action
    static float speedFactor = 1f;

    public AudioClip destroySFX;

    public static void ApplyFit(Dictionary<string, object> parameters)
    {
        if (parameters.ContainsKey("speed"))
            speedFactor = Convert.ToSingle(parameters["speed"], CultureInfo.InvariantCulture);
    }

    void Awake()
    {
        gameObject.tag = "Ball";
    }

    void Start()
    {
        var body = GetComponent<Rigidbody2D>();
        body.velocity = new Vector2(body.velocity.x * speedFactor, body.velocity.y * speedFactor);
    }

    public void SetGotTrapped()
    {
        var body = GetComponent<Rigidbody2D>();
        body.velocity = new Vector2(0, 0);
        body.isKinematic = true;
    }

    public void DestroyBall(bool withSound)
    {
        if (withSound)
            Singleton<GameManager>.Instance.PlayFx(destroySFX);
        Destroy(gameObject);
        Singleton<GameManager>.Instance.EndTurn();
    }
}
