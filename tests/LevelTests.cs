using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using PS = GameManager.PlayState;

public class LevelTests : GameTest
{
    static GameManager Game { get { return GameManager.Instance; } }

    // as a scene holds it: components added and set while inactive, then activated
    static T Make<T>(string name, Action<T> set = null, GameObject parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.SetParent(parent == null ? null : parent.transform);
        T c = go.AddComponent<T>();
        if (set != null) set(c);
        go.SetActive(true);
        return c;
    }

    static Rigidbody2D NewBall(float vx = 0, float vy = 0)
    {
        var body = Make<Rigidbody2D>("ball", b => b.velocity = new Vector2(vx, vy));
        body.gameObject.AddComponent<Collider2D>();
        body.gameObject.AddComponent<Ball>();
        return body;
    }

    static void Send(Component to, string message, Component arg = null)
    {
        to.gameObject.SendMessage(message, arg == null ? null : message.StartsWith("OnTrigger") ? arg.GetComponent<Collider2D>() : new Collision2D(arg.gameObject));
    }

    static Animator Anim(Component c) { return c.GetComponent<Animator>(); }

    [Fact]
    public void Portal_SendsBallToTargetAQuarterSecondLater_IgnoresOthers_RenamesDuplicates()
    {
        Portal exit = Make<Portal>("exit", p => { p.gameObject.AddComponent<Animator>(); p.transform.position = new Vector3(3, 4, 0); });
        Portal entry = Make<Portal>("entry", p => { p.gameObject.AddComponent<Animator>(); p.Target = exit; p.portalSFX = new AudioClip(); });
        Collider2D stone = Make<Collider2D>("stone");
        Send(entry, "OnTriggerEnter2D", stone);
        Assert.True(stone.gameObject.activeSelf);
        Assert.Empty(Anim(entry).Triggers);

        Rigidbody2D ball = NewBall(2, -1);
        Host.Step();
        Send(entry, "OnTriggerEnter2D", ball);
        Assert.False(ball.gameObject.activeSelf);
        Assert.Equal(new[] { "Enter", "Exit" }, new[] { Anim(entry).Triggers[0], Anim(exit).Triggers[0] });
        Assert.Same(entry.portalSFX, Game.LastFx);
        Host.Step(0.2f);
        Assert.False(ball.gameObject.activeSelf);
        Host.Step(0.1f);
        Assert.Equal(new Vector3(3, 4, 0), ball.transform.position);
        Assert.Equal(new Vector2(2, -1), ball.velocity);

        entry.PortalName = exit.PortalName = "p";
        Send(entry, "OnValidate");
        Send(exit, "OnValidate");
        Assert.StartsWith("portal_", entry.PortalName);
        Assert.Equal("p", exit.PortalName);
    }

    static SpikeBall NewSpikeBall()
    {
        var spike = Make<SpikeBall>("spike", s =>
        {
            s.gameObject.AddComponent<Animator>();
            s.body = s.gameObject.AddComponent<SpriteRenderer>();
            s.explodingBallContainer = new GameObject("exploding");
            s.shakingContainer = new GameObject("shaking");
            s.spikes = new GameObject("spikes");
            s.spikes.SetActive(false);
        });
        Host.Step();
        return spike;
    }

    [Fact]
    public void SpikeBall_AwakensThenTrapsAndPopsTheNextBall_EndingTheTurn()
    {
        SpikeBall spike = NewSpikeBall();
        Send(spike, "OnCollisionEnter2D", NewBall(1, 1));
        Send(spike, "OnAnimEndAwakening");
        Assert.True(spike.spikes.activeSelf);

        Rigidbody2D ball = NewBall(1, 1);
        Send(spike, "OnCollisionEnter2D", ball);
        Assert.Equal(new[] { "Awake", "PopBall" }, Anim(spike).Triggers);
        Assert.True(ball.isKinematic && ball.velocity.Equals(new Vector2(0, 0)));
        Assert.Same(spike.shakingContainer.transform, ball.transform.parent);

        int turns = 0;
        Action counter = () => turns++;
        GameManager.TurnEnded += counter;
        Send(spike, "OnAnimEndPopping");
        GameManager.TurnEnded -= counter;
        Assert.False(ball);
        Assert.Equal(1, turns);
        Assert.False(spike.spikes.activeSelf);
    }

    [Fact]
    public void SpikeBall_DestroyedByGrenadeBigBallOrPowerUp()
    {
        Rigidbody2D big = NewBall();
        big.gameObject.AddComponent<BigBallDamageRadius>();
        foreach (Component by in new Component[] { Make<GrenadeExplosion>("grenade"), big, null })
        {
            SpikeBall spike = NewSpikeBall();
            if (by != null) Send(spike, "OnCollisionEnter2D", by); else spike.DestroyByPowerUp();
            Assert.False(spike);
        }
    }

    [Fact]
    public void Stick_TurnsWhilePlayingOrPegsFall_StopsKeepingItsSpin()
    {
        Stick stick = Make<Stick>("stick", s =>
        {
            s.StickRigidbody = s.gameObject.AddComponent<Rigidbody2D>();
            s.ConnectedRigidbody = new GameObject("connected").AddComponent<Rigidbody2D>();
            s.StaticCollider = s.StaticCollider2 = s.gameObject.AddComponent<Collider2D>();
            s.StickColliders = new Collider2D[0];
            s.StickRigidbody.isKinematic = true;
        });
        Rigidbody2D body = stick.StickRigidbody;
        Host.Step();
        Game.SetLevelState(PS.Playing);
        body.angularVelocity = 90;
        body.rotation = 30;
        Host.Step();
        Assert.Equal(30, stick.ConnectedRigidbody.rotation);

        Game.SetGamePaused(true);
        Assert.True(body.isKinematic);
        body.angularVelocity = 0;
        Game.SetGamePaused(false);
        Assert.False(body.isKinematic);
        Assert.Equal(90, body.angularVelocity);

        Game.SetLevelState(PS.Failure);
        Assert.True(body.isKinematic);
        Game.SetLevelState(PS.BonusTime);
        Assert.False(body.isKinematic);
        FallingPegsHelper.SetFallingPegs(false);
        Assert.True(body.isKinematic);
        FallingPegsHelper.SetFallingPegs(true);
        Assert.False(body.isKinematic);
    }

    static TimeBomb NewBomb(int turns)
    {
        return Make<TimeBomb>("bomb", b =>
        {
            b.gameObject.AddComponent<Collider2D>();
            b.gameObject.AddComponent<Animator>();
            b.TurnsLeft = turns;
            b.TurnsText = Make<tk2dTextMesh>("text", null, b.gameObject);
            b.VisualObject = new GameObject("visual");
            b.ExplodeObject = new GameObject("warning");
            b.hitSFX = new AudioClip();
            b.explosionSFX = new AudioClip();
            Make<ParticleSystem>("particles", null, b.gameObject);
        });
    }

    static void NewPeg() { Make<Pinn>("peg", p => p.gameObject.AddComponent<SpriteRenderer>()); }

    [Fact]
    public void TimeBomb_CountsTurnsDown_AtZeroWarnsThenExplodesAndFailsTheLevel()
    {
        NewPeg();
        Game.NumberOfBalls = 3;
        TimeBomb bomb = NewBomb(4);
        Game.EndTurn();
        Assert.True(bomb.TurnsText.text == "3" && !bomb.ExplodeObject.activeSelf);
        Game.EndTurn();
        Assert.True(bomb.ExplodeObject.activeSelf);
        Game.EndTurn();
        Game.EndTurn();
        Host.RunFrames(120); // the bomb explodes long after the level began

        Object.FindObjectOfType<BombAboutToExplodeController>().Close();
        Assert.True(Game.IsPaused);
        Assert.Equal("1", Game.GameEndValues["bomb_exploded"]);
        Host.RunFrames(30);
        Assert.Equal(new[] { "Explode" }, Anim(bomb).Triggers);
        Assert.Same(bomb.explosionSFX, Game.LastFx);
        Assert.Null(Object.FindObjectOfType<LevelFailedController>());
        Host.RunFrames(40);
        Assert.Equal(PS.Failure, Game.LevelState);
        Assert.NotNull(Object.FindObjectOfType<LevelFailedController>());
    }

    [Fact]
    public void TimeBomb_HitOrPowerUpDisarms()
    {
        foreach (var message in new[] { "OnCollisionEnter2D", "DestroyByPowerUpWithBlue" })
        {
            TimeBomb bomb = NewBomb(5);
            Send(bomb, message, NewBall());
            Assert.False(bomb.GetComponent<Collider2D>().enabled || bomb.VisualObject);
            Assert.Equal(message != "DestroyByPowerUpWithBlue", Game.LastFx == bomb.hitSFX);
            Assert.Equal(1, bomb.GetComponentInChildren<ParticleSystem>().PlayCount);
            Game.EndTurn();
            Assert.Equal(5, bomb.TurnsLeft);
            Host.RunFrames(31);
            Assert.False(bomb);
        }
    }

    [Fact]
    public void TimeBomb_WithNoBallsWaitsForBallsThenAddsTheSettingsTurnsToEveryBomb()
    {
        NewPeg();
        TimeBomb last = NewBomb(1), other = NewBomb(6);
        Game.EndTurn();
        Host.RunFrames(10);
        Assert.Equal(0, last.TurnsLeft);
        Assert.Null(Object.FindObjectOfType<BombAboutToExplodeController>());

        Game.NumberOfBalls = 1;
        Host.Step();
        Assert.Equal(5, last.TurnsLeft);
        Assert.Equal("10", other.TurnsText.text);

        Game.NumberOfBalls = 0; // the level is left while waiting for balls: the next level's bomb still warns
        last.TurnsLeft = 1;
        Game.EndTurn();
        Host.Reset();
        NewPeg();
        Game.NumberOfBalls = 1;
        NewBomb(1);
        Game.EndTurn();
        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<BombAboutToExplodeController>()));
    }

    [Fact]
    public void RubberAndWall_BounceSound_RubberAnimatesAndNudgesSlowBalls()
    {
        Wall wall = Make<Wall>("wall", w => w.BounceSound = new AudioClip());
        Send(wall, "OnCollisionEnter2D", Make<Collider2D>("stone"));
        Assert.Null(Game.LastFx);
        Send(wall, "OnCollisionEnter2D", NewBall());
        Assert.Same(wall.BounceSound, Game.LastFx);

        Rubber rubber = Make<Rubber>("rubber", r => { r.AnimatorControl = r.gameObject.AddComponent<Animator>(); r.BounceSound = new AudioClip(); });
        Rigidbody2D slow = NewBall(0.1f, -2), fast = NewBall(-1, -2);
        Send(rubber, "OnCollisionEnter2D", slow);
        Assert.Same(rubber.BounceSound, Game.LastFx);
        Assert.Equal("StartAnim", rubber.AnimatorControl.CurrentState);
        Assert.InRange(slow.velocity.x, 0.5f, 0.7f);
        Send(rubber, "OnCollisionEnter2D", fast);
        Assert.Equal(-1, fast.velocity.x);
    }

    [Fact]
    public void WindObstacle_HitTogglesFanFieldAndSound_BonusTimeTurnsItOffForGood()
    {
        WindObstacle fan = Make<WindObstacle>("fan", w =>
        {
            w.gameObject.AddComponent<Animator>();
            Make<ForceField>("field", null, w.gameObject);
            w.WindForce = 2;
            w.WindForceBigBall = 1;
            w.onSoundFX = new AudioClip();
        });
        var field = fan.GetComponentInChildren<ForceField>();
        Host.Step();
        Rigidbody2D ball = NewBall(), big = NewBall();
        big.gameObject.AddComponent<BigBallDamageRadius>();

        Send(fan, "OnCollisionEnter2D", ball);
        Assert.True(Anim(fan).GetBool("TurnedOn") && field.TurnedOn);
        var sound = Object.FindObjectOfType<SoundPoolItem>();
        Assert.True(sound.Clip == fan.onSoundFX && sound.Loop);
        Send(field, "OnTriggerStay2D", ball);
        Send(field, "OnTriggerStay2D", big);
        Assert.Equal(new[] { 2f, 1f }, new[] { ball.velocity.y, big.velocity.y });

        Send(fan, "OnCollisionEnter2D", ball);
        Assert.False(field.TurnedOn || sound.gameObject.activeSelf);

        Send(fan, "OnCollisionEnter2D", ball);
        Game.SetLevelState(PS.BonusTime);
        Assert.False(Anim(fan).GetBool("TurnedOn"));
        Assert.Null(Object.FindObjectOfType<SoundPoolItem>());
        Send(fan, "OnCollisionEnter2D", ball);
        Host.Step();
        Assert.False(fan.TurnedOn || field.TurnedOn);
    }

    [Fact]
    public void BallEaterBehaviours_ShakeExitGrows_ExplodeStateExplodesThenClears_IdleEyeTriggersIdle()
    {
        BallEaterObstacle eater = Make<BallEaterObstacle>("eater", e => { e.Body = new GameObject("body"); e.explosionSFX = new AudioClip(); });
        var anim = eater.gameObject.AddComponent<Animator>();
        anim.AddBehaviour("IdleEye", new TriggerIdleEyeMovement());
        anim.AddBehaviour("Shake", new TriggerBallEaterShake());
        anim.AddBehaviour("Explode", new TriggerExplodeBallEater());

        anim.Play("IdleEye", 0, 0);
        anim.Play("Shake", 0, 0);
        anim.Play("Explode", 0, 0);
        Assert.Equal(new[] { "Idle", "GrowBeforeExplode" }, anim.Triggers);
        Assert.False(eater.Body.activeSelf);
        Assert.Same(eater.explosionSFX, Game.LastFx);
        Assert.True(eater);
        anim.Play("Gone", 0, 0);
        Assert.False(eater);
    }

    [Fact]
    public void PegColor_RecoloursTakingControl_RestoresModeAndColour_MovesToDarkLayer()
    {
        var sprite = Sprite.Create(new Texture2D(1, 1, TextureFormat.RGB24, false), new Rect(0, 0, 1, 1), new Vector2(0, 0), 100);
        PegColor peg = Make<PegColor>("peg", c =>
        {
            c.gameObject.AddComponent<SpriteRenderer>();
            var p = c.gameObject.AddComponent<Pinn>();
            p.Mode = Pinn.PegMode.Orange;
            p.SpriteWhiteOn = sprite;
            c.PegOverlay = Make<SpriteRenderer>("overlay").gameObject;
        });
        Host.Step();
        var pinn = peg.GetComponent<Pinn>();
        var renderer = peg.GetComponent<SpriteRenderer>();
        Color orange = renderer.color;

        peg.SetColor(Color.cyan);
        pinn.RefreshVisuals();
        Assert.Equal(Pinn.PegMode.White, pinn.Mode);
        Assert.Equal(Color.cyan, renderer.color);
        Assert.Same(sprite, renderer.sprite);
        Assert.True(!pinn.HasControlOnColor && peg.PegOverlay.activeSelf);

        peg.RestorecColor();
        Assert.Equal(Pinn.PegMode.Orange, pinn.Mode);
        Assert.Equal(orange, renderer.color);
        Assert.True(pinn.HasControlOnColor && !peg.PegOverlay.activeSelf);

        peg.SetTopSortingLayer();
        Assert.Equal(new[] { GameDarkScreen.darkLayerID, GameDarkScreen.darkLayerID },
            new[] { renderer.sortingLayerID, peg.PegOverlay.GetComponent<SpriteRenderer>().sortingLayerID });
    }

    [Fact]
    public void NextTurnPowerUp_ActiveForItsTurnsThenEnds()
    {
        var powerUp = new NextTurnPowerUp(2);
        powerUp.LateApplyPowerUp();
        Assert.True(powerUp.IsActive);
        NewBall().GetComponent<Ball>().DestroyBall(false);
        Assert.True(powerUp.IsActive);
        Game.EndTurn();
        Assert.False(powerUp.IsActive);
    }
}
