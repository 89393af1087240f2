/*
 * Sends store requests to the server: speeding up a resource, upgrading to premium, and redeeming
 * an ePin for diamonds. Each public method starts a coroutine that sends an authorized GET to a
 * path under cfgConnection.Connection. On status 200 it logs the body; otherwise it passes the
 * body to MessageDispatcher.HandleErrorMessage. Nothing is returned to the caller, so results show
 * only in logs or in MessageDispatcher.errorMsg.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using SimpleJSON;

public class PremiumHandler : MonoBehaviour {

    static PremiumHandler instance;
    public static PremiumHandler Instance
    {
        get { return instance; }
        set { instance = value; }
    }

    private void Awake()
    {
        // The first instance to wake becomes the singleton; any later instances stay alive but
        // cannot be reached through Instance.
        if (PremiumHandler.Instance == null)
            PremiumHandler.Instance = this;
    }

    /// <summary>
    /// Returns at once; the request runs over later frames on this component and stops if the
    /// object is deactivated or destroyed.
    /// </summary>
    public void SpeedResources(int resID)
    {
        StartCoroutine(speedResources(resID));
    }
    public void UpgradePremium()
    {
        StartCoroutine(upgradePremium());
    }
    public void BuyDiamonds(string epin)
    {
        StartCoroutine(buyDiamonds(epin));
    }


    // Speed up the given resource
    IEnumerator speedResources(int resourcesID)
    {
        // The resource ID is appended as a path segment, so 3 gives store/speed_resource/3.
        UnityWebRequest www = UnityWebRequest.Get(cfgConnection.Connection + "store/speed_resource/" + resourcesID);
        www.SetRequestHeader("Authorization", LoginHandler.AuthBasic);
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.Send();
        // Any status other than 200, including 0 when no response arrives, goes to the error
        // handler.
        if (www.responseCode == 200)
        {
            Debug.LogWarning(www.downloadHandler.text);
        }
        else
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
    }


    // Premium upgrade to the user
    IEnumerator upgradePremium()
    {
        UnityWebRequest www = UnityWebRequest.Get(cfgConnection.Connection + "store/upgrade_premium");
        www.SetRequestHeader("Authorization", LoginHandler.AuthBasic);
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.Send();
        if (www.responseCode == 200)
        {
            Debug.LogWarning(www.downloadHandler.text);
        }
        else
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
    }


    // Buying diamonds with the premium ePin
    IEnumerator buyDiamonds(string epin)
    {
        // The ePin string is placed in the path as given, with no escaping.
        UnityWebRequest www = UnityWebRequest.Get(cfgConnection.Connection + "epin/buy_diamond/" + epin);
        www.SetRequestHeader("Authorization", LoginHandler.AuthBasic);
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.Send();
        if (www.responseCode == 200)
        {
            Debug.LogWarning(www.downloadHandler.text);
        }
        else
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
    }
}
