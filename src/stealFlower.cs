/*
 * Sends lostFlower up its parent chain when a player or invisible-tagged object touches it, then
 * destroys itself.
 */
using UnityEngine;

public class stealFlower : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" || other.tag == "invisible")
        {
            SendMessageUpwards("lostFlower", SendMessageOptions.DontRequireReceiver);
            Destroy(gameObject);
        }
    }
}
