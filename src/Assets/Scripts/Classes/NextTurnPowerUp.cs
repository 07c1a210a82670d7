/*
 * A power-up that, when applied late, activates itself and adds its fixed turn count to TurnsLeft.
 * Repeated applications add up.
 */
using UnityEngine;

public class NextTurnPowerUp : PowerUpBase
{
    int numberOfTurns = 0;

    public NextTurnPowerUp(int turns, bool useTurnsIndicator = true)
        :base(useTurnsIndicator)
    {
        numberOfTurns = turns;
    }
    
    public override void LateApplyPowerUp()
    {
        SetActive(true);          
        TurnsLeft += numberOfTurns;
    }
}
