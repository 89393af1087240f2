/*
 * Chat window that sends a reply typed by the user and redraws the conversation. Messages from the
 * other user use one prefab and all others use a second.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubWinMessage : UI_SubWindow {
    public InputField txtEntry;
    public GameObject prefabOtherMessage, prefabMyMessage;
    public Transform parent;

    public void SendEntry()
    {
        MessageHandler.Instance.sendReply(txtEntry.text);
    }
    public void SetMessages(MessageHandler.MessagesClass data)
    {
        // Old message rows are destroyed before rebuilding so the view matches the data passed in.
        MessageItem[] items = GetComponentsInChildren<MessageItem>();
        for (int i = 0; i < items.Length; i++)
        {
            Destroy(items[i].gameObject);
        }

        foreach (var item in data.messages)
        {
            // Only the sender id is compared; any message not from the other user is drawn as the
            // player's own.
            if (item.s_id == MessageHandler.Instance.GetOtherUser().id)
            {
                GameObject go = Instantiate(prefabOtherMessage, parent);
                go.GetComponent<MessageItem>().SetMessageData(item);
            }
            else
            {
                GameObject go = Instantiate(prefabMyMessage, parent);
                go.GetComponent<MessageItem>().SetMessageData(item);
            }
        }
    }
}
