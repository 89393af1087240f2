/*
 * One row of a pending clan invitation. Init fills the labels and stores the clan ID, and the
 * Accept and Refuse buttons each start a coroutine that posts that ID to the server. Both requests
 * use HTTP Basic credentials built from the logged-in user's API key and secret. A successful
 * accept refreshes the profile, a successful refusal destroys the row, and any other response body
 * goes to MessageDispatcher.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Networking;
public class ClanInviteItem : MonoBehaviour
{
    public Text txtID, txtClan;
    public int clanID;

    public void Init(int ID, string ClanName, string ClanShort, int ClanID)
    {
        txtID.text = ID.ToString();
        txtClan.text = ClanName + " (" + ClanShort + ")";
        clanID = ClanID;
    }

    public void Accept()
    {
        StartCoroutine(accept());
    }
    public void Refuse()
    {

        StartCoroutine(reject());
    }
    private IEnumerator accept()
    {
        WWWForm form = new WWWForm();
        form.AddField("clan_id", clanID.ToString());

        UnityWebRequest www = UnityWebRequest.Post(cfgConnection.Connection + "clan/invitation/accept", form);
        // The header value is Base64 of the ASCII text "api_key:api_secret", so
        // LoginHandler.Instance.loginData must already be filled in.
        www.SetRequestHeader("Authorization", "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes((LoginHandler.Instance.loginData.api_key + ":" + LoginHandler.Instance.loginData.api_secret))));
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.Send();

        // Only status 200 counts as success, and after an accept this row is left in place, unlike
        // after a refusal.
        if (www.responseCode == 200)
        {
            Debug.Log(www.downloadHandler.text);
            ProfileHandler.Instance.UpdateProfile();
        }
        else
        {
            Debug.Log(www.downloadHandler.text);
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
    }

    private IEnumerator reject()
    {
        WWWForm form = new WWWForm();
        form.AddField("clan_id", clanID.ToString());

        UnityWebRequest www = UnityWebRequest.Post(cfgConnection.Connection + "clan/invitation/reject", form);
        www.SetRequestHeader("Authorization", "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes((LoginHandler.Instance.loginData.api_key + ":" + LoginHandler.Instance.loginData.api_secret))));
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.Send();

        if (www.responseCode == 200)
        {
            Debug.Log(www.downloadHandler.text);
            Destroy(gameObject);
        }
        else
        {
            Debug.Log(www.downloadHandler.text);
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
    }
}
