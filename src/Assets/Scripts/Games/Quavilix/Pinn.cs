using System.Linq;
using UnityEngine;

public class Pinn : MonoBehaviour
{
    public enum PegMode { White, Blue, Orange, Green }

    static readonly Color[] modeColors =
    {
        new Color(1f, 1f, 1f, 1f), new Color(0.2f, 0.4f, 1f, 1f), new Color(1f, 0.5f, 0f, 1f), new Color(0.2f, 0.8f, 0.2f, 1f)
    };

    public PegMode Mode;
    public Sprite SpriteWhiteOn;
    // a peg that must be cleared to complete the level
    public bool CompletePeg = true;
    public bool HasControlOnColor = true;

    public static int NumberOfCompletePegs
    {
        get { return FindObjectsOfType<Pinn>().Count(pinn => pinn.CompletePeg); }
    }

    void Start()
    {
        RefreshVisuals();
    }

    public void SetMode(PegMode mode)
    {
        Mode = mode;
        RefreshVisuals();
    }

    public void RefreshVisuals()
    {
        if (HasControlOnColor)
            GetComponent<SpriteRenderer>().color = modeColors[(int)Mode];
    }
}
