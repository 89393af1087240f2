using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens sub-windows by their SubWindows value; one is active at a time, and the message box opens over
/// it without taking its place.
/// </summary>
public class SubWindowManager : MonoBehaviour
{
    private static SubWindowManager instance;

    /// <summary>
    /// Indexed by SubWindows value; index 0 (None) stays empty.
    /// </summary>
    public List<UI_SubWindow> subWindows;
    public GameObject focusPanel;

    UI_SubWindow activeWindow;

    public static SubWindowManager Instance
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

    private void Awake()
    {
        if (SubWindowManager.Instance == null)
            SubWindowManager.Instance = this;
    }

    public void Open(int window)
    {
        UI_SubWindow subWindow = subWindows[window];

        if (window != (int)SubWindows.SubWin_MsgBox)
        {
            if (activeWindow != null && activeWindow != subWindow)
                activeWindow.Hide();
            activeWindow = subWindow;
        }

        setFocus(true);
        subWindow.Open();
    }

    public void CloseActiveWindow()
    {
        if (activeWindow != null)
        {
            activeWindow.Close();
            activeWindow = null;
        }
    }

    /// <summary>
    /// Shows or hides the panel that dims the screen behind the sub-windows.
    /// </summary>
    public void setFocus(bool value)
    {
        focusPanel.SetActive(value);
    }
}
