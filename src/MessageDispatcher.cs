/*
 * Logs a server error body and parses it into the static errorMsg, which holds only the most
 * recent error.
 */
using UnityEngine;
using UnityEngine.Networking;



public class MessageDispatcher : MonoBehaviour {

    [System.Serializable]
    public class ErrorMessage
    {
        public string message;
        public int status_code;
    }



    public static ErrorMessage errorMsg;

    public static void HandleErrorMessage(string msg)
    {
        Debug.LogError(msg);
        // The body is expected to be JSON with message and status_code fields, and each call
        // overwrites the previous value.
        errorMsg = JsonUtility.FromJson<ErrorMessage>(msg);
    }

   
}
