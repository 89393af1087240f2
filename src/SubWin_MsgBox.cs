/*
 * Shows a message over the other sub-windows. The first instance to wake while no Instance is set
 * becomes the shared Instance, and Init writes a message and its colour into that box's text.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message box shown over the other sub-windows.
/// </summary>
public class SubWin_MsgBox : UI_SubWindow
{
    private static SubWin_MsgBox instance;

    public Text txtMessage;

    public static SubWin_MsgBox Instance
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

    protected override void Awake()
    {
        if (SubWin_MsgBox.Instance == null)
            SubWin_MsgBox.Instance = this;
    }

    public void Init(string message, Color color)
    {
        txtMessage.text = message;
        txtMessage.color = color;
    }
}
