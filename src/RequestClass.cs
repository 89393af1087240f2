/*
 * Posts login and registration forms using the legacy WWW API. Start immediately sends a login
 * with a fixed email and password. On success the reply is parsed into LoginHandler.LoginData, and
 * the key and secret are kept in _ReqValues. Registration posts to a separate address and passes
 * the reply to a parser whose body is empty. Both coroutines share _wWwForm and _wWw, so
 * overlapping calls replace each other's references.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Holds the key and secret from the last successful login; _sMessage is never written here.
/// </summary>
public class ReqValues
{
    public string _sLoginApiKey;
    public string _sLoginApiSecret;
    public string _sMessage;
};


public class RequestClass : MonoBehaviour
{
    WWWForm _wWwForm;
    WWW _wWw;
    /// <summary>
    /// This is built once when the component is created, from the connection base at that time.
    /// </summary>
    string _sLoginPage = cfgConnection.Connection + "login";
    string _sRegisterPage = "203.0.113.10/api/v1/register";
    ReqValues _ReqValues = new ReqValues();

    void Start()
    {
        StartCoroutine(_iSendLoginData("player@demo.example", "PASSWORD_PLACEHOLDER"));
    }
    void Update()
    {

    }

    public void _vLoginParser(string jsonString)
    {
        LoginHandler.LoginData keys = JsonUtility.FromJson<LoginHandler.LoginData>(jsonString);
        _ReqValues._sLoginApiKey = keys.api_key;
        _ReqValues._sLoginApiSecret = keys.api_secret;

        Debug.Log("Api Key: " + _ReqValues._sLoginApiKey);
    }
    public void _vRegisterParser(string jsonString)
    {

       

    }

    public IEnumerator _iSendLoginData(string _sEmail, string _sPassword)
    {


        _wWwForm = new WWWForm();


        // An empty email or password ends the coroutine before any request is sent; null values
        // pass this check.
        if (_sEmail == string.Empty || _sPassword == string.Empty)
        {
            Debug.Log("Kullanıcı adı veya şifre boş bırakılamaz!");
            yield break;
        }

        _wWwForm.AddField("email", _sEmail);
        _wWwForm.AddField("password", _sPassword);

        _wWw = new WWW(_sLoginPage, _wWwForm);
        yield return _wWw;

        // Only a null error counts as success, and the body is then read as login JSON.
        if (_wWw.error == null)

        {
            _vLoginParser(_wWw.text);



        }

        else

        {
            Debug.Log(_wWw.error);
        }

    }

    public IEnumerator _iSendRegisterData(string _sName, string _sUsername, string _sEmail, string _sPassword)
    {
        _wWwForm = new WWWForm();


        _wWwForm.AddField("name", _sName);
        _wWwForm.AddField("username", _sUsername);
        _wWwForm.AddField("email", _sEmail);
        _wWwForm.AddField("password", _sPassword);
        

        _wWw = new WWW(_sRegisterPage, _wWwForm);
        yield return _wWw;

        if (_wWw.error == null)

        {

            Debug.Log(_wWw.text);
            _vRegisterParser(_wWw.text);
        }

        else

        {
            Debug.Log(_wWw.error);
        }

    }
}
