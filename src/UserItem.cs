/*
 * Conversation list entry that shows a sender with unread count, e.g. "name (3)", and forwards
 * that user to MessageHandler.ReadMessage.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class UserItem : MonoBehaviour
{
    public Text txtSender;
    public MessageHandler.User messageData;

    public void SetUser(MessageHandler.User data)
    {
        messageData = data;
        txtSender.text = messageData.user.username + " (" + messageData.unread + ")";
    }

    public void ReadMessage()
    {
        MessageHandler.Instance.ReadMessage(this.messageData.user);
    }
}
