/*
 * Posts gold or horse trades to the market endpoints. Both trades share one coroutine. On status
 * 200 it reloads the profile without a full load, so only onProfileDataUpdate listeners, such as
 * the resource bar and the clan reload, run. Any other status goes to MessageDispatcher.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Trades gold for resources or horses at the market.
/// </summary>
public class MarketHandler : MonoBehaviour
{
    private static MarketHandler instance;

    public bool ShowDataOnConsole;

    public static MarketHandler Instance
    {
        get
        {
            return instance;
        }

        set
        {
            instance = value;
        }
    }

    private void Awake()
    {
        if (MarketHandler.Instance == null)
            MarketHandler.Instance = this;
    }

    /// <summary>
    /// resourceType is 0 rock, 1 wood, 2 grain, 3 iron.
    /// </summary>
    public void TradeGold(int gold, int resourceType)
    {
        WWWForm form = new WWWForm();
        form.AddField("gold", gold);
        form.AddField("type", resourceType);
        // Example: trading 100 gold for wood posts gold=100 and type=1.
        StartCoroutine(sendTrade("market/trade_gold", form));
    }

    public void TradeHorse(int horse)
    {
        WWWForm form = new WWWForm();
        form.AddField("horse", horse);
        // The horse trade posts a single horse count and no type.
        StartCoroutine(sendTrade("market/trade_horse", form));
    }

    IEnumerator sendTrade(string path, WWWForm form)
    {
        UnityWebRequest www = UnityWebRequest.Post(cfgConnection.Connection + path, form);
        www.SetRequestHeader("Authorization", LoginHandler.AuthBasic);
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.Send();

        if (www.responseCode == 200)
        {
            if (ShowDataOnConsole)
                Debug.Log(www.downloadHandler.text);

            ProfileHandler.Instance.UpdateProfile();
        }
        else
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
    }
}
