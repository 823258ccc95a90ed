/*
 * Each subtractFood message lowers foodTotal, and at zero or below the breakable object is shown
 * and the placeholder hidden. Update watches for breakable to be destroyed, then once saves quest
 * progress and the item flag, shows bubbles and, 1.5 s later, broadcasts startAnimation to sub.
 */
using UnityEngine;
using System.Collections;

public class subQuestManager : MonoBehaviour
{
    public int questId;
    public int questStage = 2;
    public string requiredItem;
    public int foodTotal;
    public GameObject breakable;
    public GameObject placeholder;
    public GameObject sub;
    public GameObject bubbles;
    private bool finishedQuest;

    void Start()
    {

    }

    void Update()
    {
        if (finishedQuest == false)
        {
            // Unity's null check is true for a destroyed object, so this fires once breakable is
            // destroyed; finishedQuest stops it repeating.
            if (breakable == null)
            {
                finishedQuest = true;
                StartCoroutine(doFinalTasks());
            }
        }
    }

    void subtractFood()
    {
        foodTotal -= 1;

        if (foodTotal <= 0)
        {
            print("next part of sub quest should start");
            breakable.SetActive(true);
            placeholder.SetActive(false);
        }
    }

    IEnumerator doFinalTasks()
    {
        PlayerPrefs.SetInt("questNum", questId);
        PlayerPrefs.SetInt("questStage", questStage);
        PlayerPrefs.SetInt(requiredItem, 1);
        bubbles.SetActive(true);

        yield return new WaitForSeconds(1.5f);

        sub.BroadcastMessage("startAnimation", SendMessageOptions.DontRequireReceiver);
    }
}
