using UnityEngine;

/// The offer-wall network plug-in in the scene.
public class MonetizationPlugin : MonoBehaviour
{
    public string ProviderName = "None";
}
