/*
 * Drives a registration that spans several windows. RegisterStep1 checks the typed fields and
 * opens the second step. SelectRace stores a race and opens the third step. SelectSection stores a
 * map zone, closes the active window and posts everything to the server. Race and section are
 * instance fields, so all three steps must be wired to this same component for their values to
 * reach the request; a value never selected is sent as 0. A 200 reply shows a green message and
 * clears the inputs, and any other code only logs the reply body.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class SubWinRegister : UI_SubWindow
{
    public InputField txtUsername;
    public InputField txtEmail;
    public InputField txtPassword;
    public InputField txtPasswordAgain;

    int race;
    int section;
    public void Next()
    {

    }
    public void RegisterStep1()
    {
        if (txtUsername.text != string.Empty)
        {
            if (txtEmail.text != string.Empty)
            {
                // Both password fields must be non-empty and identical. A failure here or in the
                // checks above opens the message box with a red error and then closes the active
                // window.
                if (txtPassword.text != string.Empty && txtPasswordAgain.text != string.Empty && txtPassword.text == txtPasswordAgain.text)
                {
                    SubWindowManager.Instance.Open((int)SubWindows.SubWin_RegisterStep2);
                }
                else
                {
                    SubWindowManager.Instance.Open((int)SubWindows.SubWin_MsgBox);
                    SubWin_MsgBox.Instance.Init("Parololar Uyuşmuyor Kayıt Başarısız",Color.red);
                    SubWindowManager.Instance.CloseActiveWindow();
                }
            }
            else
            {
                SubWindowManager.Instance.Open((int)SubWindows.SubWin_MsgBox);

                SubWin_MsgBox.Instance.Init("Email Boş Bırakılamaz!", Color.red);
                SubWindowManager.Instance.CloseActiveWindow();
            }
        }
        else
        {
            SubWindowManager.Instance.Open((int)SubWindows.SubWin_MsgBox);

            SubWin_MsgBox.Instance.Init("Kullanıcı Adı Boş Bırakılamaz!", Color.red);
            SubWindowManager.Instance.CloseActiveWindow();
        }


    }

    public void SelectRace(int selection)
    {
        race = selection;
        SubWindowManager.Instance.Open((int)SubWindows.SubWin_RegisterStep3);

    }
    public void SelectSection(int selection)
    {
        section = selection;
        SubWindowManager.Instance.CloseActiveWindow();

        RegisterData();

    }
    public void RegisterData()
    {
        // Reads the input fields at call time, so they must still hold the step-one values when
        // SelectSection runs.
        StartCoroutine(sendRegisterData(txtUsername.text, txtEmail.text, txtPassword.text, race, section));
    }

    IEnumerator sendRegisterData(string username, string email, string password, int race, int zone)
    {

        WWWForm form = new WWWForm();
        form.AddField("username", username);
        form.AddField("email", email);
        form.AddField("password", password);
        form.AddField("race", race.ToString());
        // The village name is built from the username with a fixed suffix appended.
        form.AddField("village_name", username + " Köyü");
        form.AddField("map_zone", zone.ToString());

        UnityWebRequest www = UnityWebRequest.Post(cfgConnection.Connection + "register", form);
         www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.Send();
        if (www.responseCode != 200)
        {
            Debug.Log(www.downloadHandler.text);
        }
        else
        {
            SubWindowManager.Instance.Open((int)SubWindows.SubWin_MsgBox);
            SubWin_MsgBox.Instance.Init("Kayıt Başarılı", Color.green);
            txtEmail.text = string.Empty;
            txtPassword.text = string.Empty;
            txtPasswordAgain.text = string.Empty;
            txtUsername.text = string.Empty;
            SubWindowManager.Instance.CloseActiveWindow();
        }

    }
}
