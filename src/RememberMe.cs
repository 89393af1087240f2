/*
 * Saves and restores the login input fields in PlayerPrefs, following a remember toggle on the
 * same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class RememberMe : MonoBehaviour {

    public InputField txtUsername;
    public InputField txtPassword;

    Toggle checkbox;

    void Start()
    {
        checkbox = GetComponent<Toggle>();

        // With no Remember key saved, the toggle and fields keep their scene values.
        if (PlayerPrefs.HasKey("Remember"))
        {
            
            // A value of 1 fills both inputs from the saved strings; the password field gets
            // whatever Toggled last stored.
            if (PlayerPrefs.GetInt("Remember") == 1)
            {
                checkbox.isOn = true;
                Debug.Log(PlayerPrefs.HasKey("Userna"));
                txtUsername.text = PlayerPrefs.GetString("Userna");
                txtPassword.text = PlayerPrefs.GetString("Passwo");
            }
            else
            {
                checkbox.isOn = false;
            }
        }
    }
	/// <summary>
	/// Saves the username as typed at this moment, so later edits are not stored until the toggle
	/// changes again.
	/// </summary>
	public void Toggled () {
        if (checkbox.isOn)
        {
            PlayerPrefs.SetInt("Remember",1);
            PlayerPrefs.SetString("Userna", txtUsername.text);
            // The password is never kept in plain text: only the username is remembered.
            PlayerPrefs.SetString("Passwo", "");
        }
        else
        {
            // Turning the toggle off writes 0, which makes Start leave the fields alone, and
            // replaces both saved strings.
            PlayerPrefs.SetInt("Remember", 0);
            PlayerPrefs.SetString("Userna", "user");
            PlayerPrefs.SetString("Passwo", "name");
        }
    }
}
