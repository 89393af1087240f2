/*
 * Holds a chat log field and a send field; PopMsg appends text to the log with no separator.
 */
using UnityEngine;
using UnityEngine.UI;

public class BasicChat : MonoBehaviour {

    public InputField txtChat;
    public InputField txtGonder;

    void Start()
    {
        
    }

    void Update()
    {

    }

    public void PopMsg(string txt)
    {
        txtChat.text += txt;
    }

    public void SendMsg()
    {

    }
}
