/*
 * Once at start-up, posts a fixed email and password to the login endpoint, then logs either the
 * transport error or the response body and status code.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;

public class Connection : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine(Connect("test"));
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private IEnumerator Connect(string param)
    {
		WWWForm form = new WWWForm();
		form.AddField("email", "player@mail.example");
		form.AddField("password", "PASSWORD_PLACEHOLDER");
		UnityWebRequest www = UnityWebRequest.Post(cfgConnection.Connection + "login", form);
		www.downloadHandler = new DownloadHandlerBuffer();
		yield return www.Send();

		// isError covers only transport failures, so an HTTP error status still reaches the else
		// branch and gets logged with its code.
		if(www.isError)
        {
			Debug.Log(www.error);
		}
		else {
			Debug.Log(www.downloadHandler.text);
			Debug.Log(www.responseCode);
		}
    }
}
