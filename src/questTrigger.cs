/*
 * A quest marker that, when a player or invisible-tagged object enters, sets a flag named
 * triggerName, moves the saved quest to questStage and destroys itself. Start disables the
 * collider, waits a quarter second and destroys the trigger if saved progress is past its stage or
 * quest.
 */
using UnityEngine;
using System.Collections;

public class questTrigger : MonoBehaviour
{
    public string triggerName;
    public int questId;
    public int questStage = 2;
    public bool canReuse = true;

    IEnumerator Start()
    {
        // Takes no touch until it has decided; enabled again, it tells a player already inside.
        collider.enabled = false;
        int checkId = PlayerPrefs.GetInt("questNum");
        int checkStage = PlayerPrefs.GetInt("questStage");

        // Logs the saved quest number and stage.
        print(checkId + " " + checkStage);
		yield return new WaitForSeconds(0.25f);

        if (checkId == questId)
        {
            if (checkStage > questStage)
            {
                Destroy(gameObject);
            }
        }
        else if (checkId > questId)
        {
            Destroy(gameObject);
        }
        collider.enabled = true;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" || other.tag == "invisible")
        {
            PlayerPrefs.SetInt(triggerName, 1);
            PlayerPrefs.SetInt("questNum", questId);
            PlayerPrefs.SetInt("questStage", questStage);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Removes the trigger only when canReuse is false.
    /// </summary>
    void alreadyUsed()
    {
        if (canReuse == false)
        {
            Destroy(gameObject);
        }
    }
}
