/*
 * Sends the field's text through MessageHandler.sendReply and clears it only when OnEnd runs on
 * the frame Return is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
public class EntryInput : MonoBehaviour
{
    public InputField txtEntry;
    public void OnEnd()
    {
        if(Input.GetKeyDown(KeyCode.Return))
        {
            MessageHandler.Instance.sendReply(txtEntry.text);
            txtEntry.text = string.Empty;
        }
    }
}
