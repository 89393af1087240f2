/*
 * Shows one MessageHandler.Message in a list row by copying its text into contentText and keeping
 * the data.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageItem : MonoBehaviour {

    public Text contentText;


    private MessageHandler.Message messageData;

    public void SetMessageData(MessageHandler.Message data)
    {
        messageData = data;
        contentText.text = messageData.message;
    }
}
