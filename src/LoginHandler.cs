/*
 * Logs the player in by posting email and password, the one request here sent without an
 * authorization header. A 200 reply is parsed into loginData, Logged is set, onLoginSuccess is
 * raised and the main window opens; other replies go to MessageDispatcher. AuthBasic builds the
 * header from loginData on every read, so each request uses the key and secret stored when it is
 * built.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Logs the player in and keeps the api key and secret that every other request sends.
/// </summary>
public class LoginHandler : MonoBehaviour
{
    private static LoginHandler instance;

    public bool ShowDataOnConsole;

    [Serializable]
    public class LoginData
    {
        public string api_key;
        public string api_secret;
    }

    public LoginData loginData;

    public static bool Logged;

    public delegate void LoginSuccess();
    /// <summary>
    /// Raised after loginData is stored, so listeners such as the profile loader can already build
    /// AuthBasic.
    /// </summary>
    public static event LoginSuccess onLoginSuccess;

    public static LoginHandler Instance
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

    /// <summary>
    /// Basic auth: Base64 of "api_key:api_secret" in ASCII.
    /// </summary>
    public static string AuthBasic
    {
        get
        {
            // Read through Instance, so a LoginHandler must have woken before any request builds
            // its header. Example: key k and secret s give "k:s", which becomes "Basic azpz".
            return "Basic " + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(Instance.loginData.api_key + ":" + Instance.loginData.api_secret));
        }
    }

    private void Awake()
    {
        if (LoginHandler.Instance == null)
            LoginHandler.Instance = this;
    }

    public void Login(string email, string password)
    {
        StartCoroutine(sendLogin(email, password));
    }

    public void ResetKey()
    {
        // After this, AuthBasic no longer carries the previous credentials.
        loginData.api_key = string.Empty;
        loginData.api_secret = string.Empty;
        Logged = false;
    }

    IEnumerator sendLogin(string email, string password)
    {
        WWWForm form = new WWWForm();
        form.AddField("email", email);
        form.AddField("password", password);

        UnityWebRequest www = UnityWebRequest.Post(cfgConnection.Connection + "login", form);
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.Send();

        if (www.responseCode == 200)
        {
            if (ShowDataOnConsole)
                Debug.Log(www.downloadHandler.text);

            loginData = JsonUtility.FromJson<LoginData>(www.downloadHandler.text);
            Logged = true;

            if (onLoginSuccess != null)
                onLoginSuccess();
            WindowManager.Instance.Open((int)Windows.Win_Main);
        }
        else
        {
            MessageDispatcher.HandleErrorMessage(www.downloadHandler.text);
        }
    }
}
