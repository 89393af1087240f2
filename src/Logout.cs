/*
 * Logs the user out: raises onLogOut, clears the login key, then opens the login window.
 */
using UnityEngine;
using UnityEngine.UI;

public class Logout : MonoBehaviour {

	public delegate void LogOut();
    public static event LogOut onLogOut;

    public void DoLogout(){
        // The null check skips raising the event when there are no subscribers.
        if (onLogOut != null)
            onLogOut();
        LoginHandler.Instance.ResetKey();
        WindowManager.Instance.Open((int)Windows.Win_Login);
    }
}
