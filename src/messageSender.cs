/*
 * Broadcasts the configured message string through targetObject's hierarchy each time
 * sendTheMessage is called.
 */
using UnityEngine;

public class messageSender : MonoBehaviour
{
    public GameObject targetObject;
    public string message;

    void sendTheMessage()
    {
        targetObject.BroadcastMessage(message, SendMessageOptions.DontRequireReceiver);
    }
}
