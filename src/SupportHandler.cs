/*
 * Sends support-troop requests to the server through coroutines that the public methods start.
 * Every request posts a form with HTTP Basic authorization built from the logged-in user's key and
 * secret, so LoginHandler must hold login data first. Error replies go to MessageDispatcher.
 * Success replies are logged only when ShowDataOnConsole is set, and the list request also opens
 * the support-list sub-window without parsing the body.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

public class SupportHandler : MonoBehaviour
{
    private static SupportHandler instance;


    public bool ShowDataOnConsole ;


    public static SupportHandler Instance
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
        // The first component to wake becomes the shared instance; later ones leave it unchanged.
        if (SupportHandler.Instance == null)
            SupportHandler.Instance = this;
    }
    public void GetSupportedList()
    {
        // Types 1 and 2 select different lists on the server, and the same coroutine serves both.
        StartCoroutine(getSupportSoldierList(1));
    }
    public void GetSupportList()
    {
        StartCoroutine(getSupportSoldierList(2));
    }
    public void SendBackSupport(int giver, int taker)
    {
        StartCoroutine(sendBackSupport(giver, taker));
    }
    public void TakeBackSupport(int giver, int taker)
    {
        StartCoroutine(takeBackSupport(giver, taker));
    }

    IEnumerator getSupportSoldierList(int type)
    {
        WWWForm form = new WWWForm();
        // Uses the active village's id, so VillageHandler must have an active village before this
        // call.
        form.AddField("village_id", VillageHandler.Instance.GetActiveVillage().id);
        form.AddField("type", type);
        UnityWebRequest www = UnityWebRequest.Post(cfgConnection.Connection + "soldier/get_supporting_list", form);
        // The "key:secret" text is encoded as ASCII bytes, then as Base64.
        www.SetRequestHeader("Authorization", "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(LoginHandler.Instance.loginData.api_key + ":" + LoginHandler.Instance.loginData.api_secret)));

        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.Send();
        if (www.responseCode != 200)
        {
            // Failures are also written to the error log before being dispatched, unlike in the
            // other two requests.
            Debug.LogError(www.downloadHandler.text);
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
        else
        {
            if (ShowDataOnConsole)
            {
                Debug.Log(www.downloadHandler.text);
            }
            // The reply body is not parsed here; the window opens only after a 200 reply.
            SubWindowManager.Instance.Open((int)SubWindows.SubWin_SupportList);
        }
    }

    /// <summary>
    /// Posts the giving and taking village ids to the sendback endpoint; takeBackSupport posts the
    /// same form to a different endpoint.
    /// </summary>
    IEnumerator sendBackSupport(int give_village_id, int take_village_id)
    {
        WWWForm form = new WWWForm();
        form.AddField("give_village_id", give_village_id.ToString());
        form.AddField("take_village_id", take_village_id.ToString());
        UnityWebRequest www = UnityWebRequest.Post(cfgConnection.Connection + "soldier/sendback_taked_support", form);
        www.SetRequestHeader("Authorization", "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(LoginHandler.Instance.loginData.api_key + ":" + LoginHandler.Instance.loginData.api_secret)));
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.Send();
        // Only the status code is checked; a 200 reply's body is ignored unless logging is on.
        if (www.responseCode != 200)
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
        else
        {
            if (ShowDataOnConsole)
            {
                Debug.Log(www.downloadHandler.text);
            }
        }
    }
    IEnumerator takeBackSupport(int give_village_id, int take_village_id)
    {
        WWWForm form = new WWWForm();
        form.AddField("give_village_id", give_village_id.ToString());
        form.AddField("take_village_id", take_village_id.ToString());
        UnityWebRequest www = UnityWebRequest.Post(cfgConnection.Connection + "soldier/back_support", form);
        www.SetRequestHeader("Authorization", "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(LoginHandler.Instance.loginData.api_key + ":" + LoginHandler.Instance.loginData.api_secret)));
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.Send();
        if (www.responseCode != 200)
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
        else
        {
            if (ShowDataOnConsole)
            {
                Debug.Log(www.downloadHandler.text);
            }
        }
    }
}
