using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows one full-screen window at a time.
/// </summary>
public class WindowManager : MonoBehaviour
{
    private static WindowManager instance;

    /// <summary>
    /// In Windows order: Win_Main, Win_Map, Win_Login.
    /// </summary>
    public List<UI_Window> windows;

    public static WindowManager Instance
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
        if (WindowManager.Instance == null)
            WindowManager.Instance = this;
    }

    /// <summary>
    /// Shows the window of that Windows value and hides the others.
    /// </summary>
    public void Open(int window)
    {
        for (int i = 0; i < windows.Count; i++)
        {
            windows[i].gameObject.SetActive(i + 1 == window);
        }
    }
}
