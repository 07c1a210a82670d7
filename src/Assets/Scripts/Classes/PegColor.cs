using UnityEngine;

/// <summary>
/// Temporarily overrides a peg's colour and shows an overlay, saving the peg's mode and colour so
/// RestorecColor can undo the change.
/// </summary>
public class PegColor: MonoBehaviour
{
    public GameObject PegOverlay;

    Sprite BaseSprite;
    private Pinn.PegMode prevMode;
    private Color prevColor;

    #region MonoBehaviour

    void Start()
    {
        PegOverlay.SetActive(false);
    }
    #endregion

    /// <summary>
    /// Sets the color of the peg.
    /// </summary>
    /// <param name="color">Color.</param>
    /// <param name="changeMode">Set to true to delegate control after setting the color. Set to false to set mode manually.</param>
    public void SetColor(Color color, bool changeMode = true)
    {
        Pinn pinn = GetComponent<Pinn>();
        // Without a Pinn nothing changes and nothing is saved.
        if (pinn != null)
        {
            // The mode is saved before SetMode changes it, so restoring goes back to the mode the
            // peg had before the override.
            prevMode = pinn.Mode;
            if (changeMode)
            {
                pinn.SetMode(Pinn.PegMode.White);
            }

            SpriteRenderer bgRenderer = GetComponent<SpriteRenderer>();
            prevColor = bgRenderer.color;
            bgRenderer.color = color;

            BaseSprite = pinn.SpriteWhiteOn;
            bgRenderer.sprite = BaseSprite;

            // Clearing HasControlOnColor hands the colour to this component until RestorecColor
            // sets it back.
            pinn.HasControlOnColor = false;

            PegOverlay.SetActive(true);
            PegOverlay.GetComponent<SpriteRenderer>().enabled = true;
        }
    }

    /// <summary>
    /// Restores the peg control after it's been paused to change color.
    /// </summary>
    public void RestorecColor(bool shouldChangeMode = true)
    {
        Pinn pinn = GetComponent<Pinn>();     
        pinn.HasControlOnColor = true;

        if (shouldChangeMode)
        {
            pinn.SetMode(prevMode);
        }           
            
        SpriteRenderer bgRenderer = GetComponent<SpriteRenderer>();
        bgRenderer.color = prevColor;
        pinn.RefreshVisuals();

        PegOverlay.SetActive(false);
    }

    /// <summary>
    /// The peg and its overlay both move to the dark layer so they are drawn on the same layer.
    /// </summary>
    public void SetTopSortingLayer()
    {       
        SpriteRenderer sprite;
        sprite = GetComponent<SpriteRenderer>();
        sprite.sortingLayerID = GameDarkScreen.darkLayerID;

        sprite = PegOverlay.GetComponent<SpriteRenderer>();
        sprite.sortingLayerID = GameDarkScreen.darkLayerID;  
    }
}
