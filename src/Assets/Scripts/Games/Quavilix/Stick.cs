/*
 * Drives a rotating stick whose connected body copies its rotation on every physics step. Level,
 * pause and falling-peg events freeze or release the stick. Freezing makes the rigidbody kinematic
 * and saves its angular velocity; releasing restores that velocity. Event handlers are added in
 * Start and removed in OnDestroy.
 */
using UnityEngine;

public class Stick : MonoBehaviour {

	public Rigidbody2D StickRigidbody;
	public Rigidbody2D ConnectedRigidbody;
	public Collider2D StaticCollider;
	public Collider2D StaticCollider2;
	public Collider2D[] StickColliders;


    /// <summary>
    /// The angular velocity saved by StopStick for the next MoveStick. It starts at 0, so the first
    /// release leaves the stick still until physics moves it.
    /// </summary>
    float tempAngularVelocity;
    /// <summary>
    /// Guards against repeated calls, so a second StopStick cannot overwrite the saved speed with
    /// zero.
    /// </summary>
    bool isMoving = false;

    void Start()
    {
        GameManager.OnLevelStateChanged += HandleOnLevelStateChanged;
        GameManager.OnPauseStateChanged += HandlePauseStateChange;
        FallingPegsHelper.OnFallingPegsStateChanged += HandleFallingPegsStateChange;

        foreach (Collider2D item in StickColliders)
        {
            // The two static colliders must never collide with the stick's own colliders.
            Physics2D.IgnoreCollision(StaticCollider, item);
            Physics2D.IgnoreCollision(StaticCollider2, item);
        }
    }

    void FixedUpdate()
    {
        // Copying the rotation every physics step keeps the connected body turning with the stick.
        ConnectedRigidbody.rotation = StickRigidbody.rotation;
    }

    void OnDestroy()
    {
        GameManager.OnLevelStateChanged -= HandleOnLevelStateChanged;
        GameManager.OnPauseStateChanged -= HandlePauseStateChange;
        FallingPegsHelper.OnFallingPegsStateChanged -= HandleFallingPegsStateChange;
    }

    void HandleOnLevelStateChanged(GameManager.PlayState newState)
    {
        switch (newState)
        {
            case GameManager.PlayState.Playing:
            case GameManager.PlayState.BonusTime:
                MoveStick();
                break;
            case GameManager.PlayState.NotPlaying:
            case GameManager.PlayState.Success:
            case GameManager.PlayState.Failure:
			// Paused is handled here as well as in HandlePauseStateChange; the isMoving guard
			// makes the repeated stop harmless.
			case GameManager.PlayState.Paused:
				StopStick();
                break;
        }
    }

    void HandleFallingPegsStateChange(bool started)
    {
        if (started)
            MoveStick();
        else
            StopStick();
    }

    void HandlePauseStateChange(bool paused)
    {       
        // we should perform this check because game manager will send all callbacks he have to all subscribers if they are dead or not
        if (paused)
            StopStick();
        else if (this && gameObject.activeSelf)
            MoveStick();
    }

    void StopStick()
    {
        if (isMoving)
        {
            isMoving = false;
            // The velocity is saved before the body becomes kinematic, so MoveStick can resume at
            // the same speed.
            tempAngularVelocity = StickRigidbody.angularVelocity;
            StickRigidbody.isKinematic = true;
        }
    }

    void MoveStick()
    {
        if (!isMoving)
        {
            isMoving = true;
            StickRigidbody.isKinematic = false;
            StickRigidbody.angularVelocity = tempAngularVelocity;
        }
    }
}
