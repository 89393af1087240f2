/*
 * A login window that passes the typed username and password to LoginHandler, either from a button
 * or when Return is pressed.
 */
using UnityEngine;
using UnityEngine.UI;


public class WinLogin : UI_Window {
    public InputField usernameInput;
    public InputField passwordInput;

    public void Login()
    {
        LoginHandler.Instance.Login(usernameInput.text,passwordInput.text);
    }

    public void EndEdit()
    {
        if(Input.GetKeyDown(KeyCode.Return))
        {
            Login();
        }
    }
	
}
