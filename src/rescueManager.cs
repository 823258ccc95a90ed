/*
 * Sets the rescueDeer PlayerPrefs flag whenever an object named exactly "DeerFriendly(Clone)", the
 * name Unity gives an instantiated copy, enters this trigger.
 */
using UnityEngine;

public class rescueManager : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "DeerFriendly(Clone)")
        {
            print("deers were rescued");
            PlayerPrefs.SetInt("rescueDeer", 1);
        }
    }
}
