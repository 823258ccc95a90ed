/*
 * A collectible that sets a PlayerPrefs flag named itemName, moves the saved quest to questStage
 * and, for relics, records relicStage. Start destroys it if saved progress is already past its
 * stage, ignores collision with the player and allows pickup after half a second. On pickup it
 * spawns a GUI animation at the item's place on screen, using the gameplay camera, then a take
 * particle, and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class questItem : MonoBehaviour
{
    public string itemName;
    public Texture guiTxtr;
    public GameObject guiAnimation;
    public GameObject takeParticle;
    public int questId;
    public int questStage = 2;
    public bool isRelic;
    public int relicNumber;
    private GameObject cam;
    private bool canPickup;
    private GameObject target;

    IEnumerator Start()
    {
        int checkId = PlayerPrefs.GetInt("questNum");
        int checkStage = PlayerPrefs.GetInt("questStage");

        // The item stays while the saved stage is at or below questStage, e.g. questStage 2
        // survives stage 2 but not stage 3; any higher quest number removes it.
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

        target = GameObject.FindGameObjectWithTag("Player");
        Physics.IgnoreCollision(target.collider, collider);

        cam = GameObject.Find("001 - Camera/Gameplay Camera");
        yield return new WaitForSeconds(0.5f);
        canPickup = true;
    }

    void OnTriggerEnter(Collider other)
    {
        // && binds tighter than ||, so this reads: either tag, and only once canPickup is set.
        if (other.tag == "Player" && canPickup == true || other.tag == "invisible" && canPickup == true)
        {
            canPickup = false;
            GameObject gui = GameObject.Find("GUI");
            PlayerPrefs.SetInt(itemName, 1);

            // WorldToScreenPoint gives pixels; dividing by the screen size gives 0 to 1 viewport
            // values, which GUITexture positions use, e.g. pixel 480 on a 960-wide screen becomes
            // 0.5.
            Vector3 objPos = cam.camera.WorldToScreenPoint(transform.position);
            objPos.x = objPos.x / Screen.width;
            objPos.y = objPos.y / Screen.height;
            objPos.z = 0;
            GameObject guiItem = (GameObject)Instantiate(guiAnimation, objPos, Quaternion.Euler(0, 0, 0));
            guiItem.transform.guiTexture.texture = guiTxtr;
            Instantiate(takeParticle, transform.position, Quaternion.Euler(0, 0, 0));

            PlayerPrefs.SetInt("questNum", questId);
            PlayerPrefs.SetInt("questStage", questStage);

            if (isRelic == true)
            {
                PlayerPrefs.SetInt("relicStage", relicNumber);
            }

            Destroy(gameObject);
        }
    }

    void alreadyUsed()
    {
    }
}
