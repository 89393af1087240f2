/*
 * Search result row that stores a nickname and user id, and when Invite is called posts that id to
 * the clan invitation endpoint, removing itself on success.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using System.Text;
using UnityEngine.UI;
using UnityEngine.Networking;

public class UserSearchItem : MonoBehaviour
{
    public Text txtNick;
    int userID;

    public void SetUser(string nick, int id)
    {
        this.txtNick.text = nick;
        this.userID = id;
    }

    public void Invite()
    {
        StartCoroutine(SendInviteUser());
    }

    private IEnumerator SendInviteUser()
    {
        WWWForm form = new WWWForm();
        form.AddField("user_id", this.userID.ToString());
        UnityWebRequest www = UnityWebRequest.Post(cfgConnection.Connection + "clan/invitation/send", form);
        // Basic authentication header built as Base64 of api_key:api_secret from the current login
        // data.
        www.SetRequestHeader("Authorization", "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(LoginHandler.Instance.loginData.api_key + ":" + LoginHandler.Instance.loginData.api_secret)));
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.Send();

        // Only a 200 response destroys the row; any other code, including a failed connection,
        // leaves it in place and passes the response text to MessageDispatcher.
        if (www.responseCode == 200)
        {
            Debug.Log(www.downloadHandler.text);
            Destroy(this.gameObject);
        }
        else
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
    }
}
