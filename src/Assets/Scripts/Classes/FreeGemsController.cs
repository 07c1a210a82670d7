using UnityEngine;

public enum FreeGemsMode { FreeGems, OfferWall }

/// <summary>
/// The offer-wall (free gems) button of the map or the store: shown and in which dialog mode, as OffersManager says.
/// </summary>
public class FreeGemsController : MonoBehaviour
{
    public bool InStore;
    public bool Visible;
    public FreeGemsMode Mode;

    void Start()
    {
        SetState();
    }

    public void SetState()
    {
        OffersManager offers = Singleton<OffersManager>.Instance;
        Visible = InStore ? offers.ShowOfferWallButtonInStore : offers.ShowOfferWallButtonOnMap;
        Mode = InStore ? offers.DialogMoreStore : offers.DialogModeMap;
    }
}
