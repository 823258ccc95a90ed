/*
 * A one-time flower pickup: when a player or invisible-tagged object touches it, it broadcasts
 * presentFlower through triggerObject's hierarchy, spawns a take particle where it stood and
 * destroys itself.
 */
using UnityEngine;

public class flowerTrigger : MonoBehaviour
{
    public GameObject triggerObject;
    public GameObject takeParticle;

    void Start()
    {
    }

    void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" || other.tag == "invisible")
        {
            triggerObject.BroadcastMessage("presentFlower", SendMessageOptions.DontRequireReceiver);
            Instantiate(takeParticle, transform.position, Quaternion.Euler(0, 0, 0));
            Destroy(gameObject);
        }
    }
}
