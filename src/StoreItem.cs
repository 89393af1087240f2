using UnityEngine;

/// <summary>
/// Store button that buys either a resource speed-up or a premium upgrade, chosen by its item type.
/// </summary>
public class StoreItem : MonoBehaviour
{
    /// <summary>
    /// Declaration order matters: Rock=0 through Workers=6 are sent to SpeedResources as integers.
    /// </summary>
    public enum StoreTypes
    {
        Rock,
        Wood,
        Grain,
        Iron,
        Gold,
        Horse,
        Workers,
        Premium
    }
    public StoreTypes itemType;

    public void SendData()
    {
        if (itemType != StoreTypes.Premium)
        {
            PremiumHandler.Instance.SpeedResources((int)itemType);
        }
        else
        {
            PremiumHandler.Instance.UpgradePremium();
        }
    }
}
