/*
 * A one-shot trigger: when a player or invisible-tagged object enters, it saves the quest number,
 * stage and a task flag to PlayerPrefs. Then, half a second apart, it tells the man and then the
 * woman to doRunIn, moves each to the spawn point and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class moveFancyPeople : MonoBehaviour
{
    public GameObject fancyMan;
    public GameObject fancyWoman;
    public GameObject spawnPoint;
    public int questId;
    public int questStage;
    public string requiredTask;
    private bool didSpawn;

    void OnTriggerEnter(Collider other)
    {
        if (didSpawn == false)
        {
            if (other.tag == "Player" || other.tag == "invisible")
            {
                // Set before the coroutine starts, so further entries during its delays cannot
                // spawn the pair again.
                didSpawn = true;
                StartCoroutine(spawnPeople());
            }
        }
    }

    IEnumerator spawnPeople()
    {
        PlayerPrefs.SetInt("questNum", questId);
        PlayerPrefs.SetInt("questStage", questStage);
		PlayerPrefs.SetInt(requiredTask, 1);
		
		yield return new WaitForSeconds(0.5f);
		fancyMan.SendMessage("doRunIn", SendMessageOptions.DontRequireReceiver);
		fancyMan.transform.position = spawnPoint.transform.position;
		
		yield return new WaitForSeconds(0.5f);
		fancyWoman.SendMessage("doRunIn", SendMessageOptions.DontRequireReceiver);
		fancyWoman.transform.position = spawnPoint.transform.position;
		
        Destroy(gameObject);
    }
}
