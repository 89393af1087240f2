/*
 * Opens the window chosen in targetWindow through WindowManager, passing the enum's integer value.
 */
using UnityEngine;

public class WindowOpener : MonoBehaviour {

	public Windows targetWindow;
	
	public void Open () {
        WindowManager.Instance.Open((int)targetWindow);
    }
}
