/// <summary>
/// A power-up that, once active, lasts TurnsLeft turns.
/// </summary>
public class PowerUpBase
{
    public bool UseTurnsIndicator { get; private set; }
    public bool IsActive { get; private set; }
    protected int TurnsLeft { get; set; }

    protected PowerUpBase(bool useTurnsIndicator)
    {
        UseTurnsIndicator = useTurnsIndicator;
    }

    public virtual void LateApplyPowerUp()
    {
    }

    protected void SetActive(bool active)
    {
        if (active == IsActive)
            return;
        IsActive = active;
        if (active)
            GameManager.TurnEnded += HandleTurnEnded;
        else
            GameManager.TurnEnded -= HandleTurnEnded;
    }

    void HandleTurnEnded()
    {
        TurnsLeft--;
        if (TurnsLeft <= 0)
            SetActive(false);
    }
}
