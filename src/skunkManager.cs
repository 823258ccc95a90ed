/*
 * Counts removeObject messages down from the length of objects; when none remain it sets the
 * finishString PlayerPrefs flag and destroys itself, so with an empty array the first message
 * finishes it.
 */
using UnityEngine;

public class skunkManager : MonoBehaviour
{
    public string finishString;
    public GameObject[] objects;
    private int amount;

    void Start()
    {
        amount = objects.Length;
    }

    void removeObject()
    {
        amount--;

        if (amount <= 0)
        {
            PlayerPrefs.SetInt(finishString, 1);
            Destroy(gameObject);
        }
    }
}
