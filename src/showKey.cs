/*
 * Shows a key prompt while a player or invisible-tagged object is inside this trigger, hides it on
 * exit or key1down, and mirrors it to match this object's facing. deactivateKey and activateKey
 * suspend and restore it, and deleteKey destroys the prompt and disables this script.
 */
using UnityEngine;

public class showKey : MonoBehaviour
{
    public GameObject key;
    private bool keyOn;
    private float origX;
    private bool canUseKey = true;

    void Start()
    {
        origX = key.transform.localScale.x;
        key.renderer.enabled = false;
    }

    void Update()
    {
        // The renderer is only switched when its state differs from what keyOn or canUseKey calls
        // for.
        if (canUseKey == true)
        {
            if (keyOn == true && key.renderer.enabled == false)
            {
                key.renderer.enabled = true;
            }

            if (keyOn == false && key.renderer.enabled == true)
            {
                key.renderer.enabled = false;
            }
        }
        else
        {
            if (key.renderer.enabled == true)
            {
                key.renderer.enabled = false;
            }
        }

        // A press hides the prompt until the player leaves and enters again.
        if (Input.GetButtonDown("key1down"))
        {
            if (keyOn == true)
            {
                keyOn = false;
            }
        }

        // The key's x scale takes the sign of this object's, e.g. a negative x scale here gives
        // -origX.
        Vector3 keyScale = key.transform.localScale;
        if (transform.localScale.x < 0)
        {
            keyScale.x = -origX;
        }
        else
        {
            keyScale.x = origX;
        }
        key.transform.localScale = keyScale;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" || other.tag == "invisible")
        {
            keyOn = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player" || other.tag == "invisible")
        {
            keyOn = false;
        }
    }

    void deleteKey()
    {
        Destroy(key);
        // Disabling stops Update, which would otherwise keep reading the destroyed key's renderer.
        enabled = false;
    }

    void deactivateKey()
    {
        canUseKey = false;
    }

    void activateKey()
    {
        canUseKey = true;
    }
}
