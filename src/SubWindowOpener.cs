/*
 * Opens the sub-window chosen in targetWindow; Awake hooks Open to a Button on the same object, if
 * one exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubWindowOpener : MonoBehaviour {

    public SubWindows targetWindow;
    void Awake()
    {
        if (GetComponent<Button>())
        {
            GetComponent<Button>().onClick.AddListener(Open);
        }
    }

    public void Open()
    {
        SubWindowManager.Instance.Open((int)targetWindow);
    }
}
