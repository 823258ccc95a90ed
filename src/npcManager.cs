/*
 * An NPC that talks to the player through an object named "dialogueBox", picking its lines from
 * quest progress kept in PlayerPrefs. Start and setupDialogue read the saved quest number, stage
 * and a flag named by requiredItem: flag 0 gives the first dialogue, 1 the completed dialogue, and
 * a finished or later quest only the post dialogue. The dialogue box is handed this object through
 * finishedObject, and stoppedTalking then saves the new stage and shows an item or spawns a
 * reward. A talk starts on key1down or an upward stick push while a player or invisible-tagged
 * object is in the trigger, which also turns the NPC to face it.
 */
using UnityEngine;
using System.Collections;

public class npcManager : MonoBehaviour
{
    public string requiredItem;
    public bool itemIsCommon;
    public string postBroadcast;
    public int questId;
    public int firstStage = 1;
    public string[] firstDialogue;
    public GameObject activateItem;
    public int completedStage = 2;
    public string[] completedDialogue;
    public string[] postDialogue;
    public GameObject rewardObject;
    public AudioClip itemSound;
    public GameObject itemParticle;
    private bool playerHere;
    private bool isTalking;
    private bool isCompleted;
    private GameObject target;
    private float origX;

    /// <summary>
    /// The item flag read when a talk starts: 0 not done, 1 done, -1 post dialogue; stoppedTalking
    /// acts on it.
    /// </summary>
    int state;
    /// <summary>
    /// False once this quest is finished or passed, which routes every later talk to postDialogue.
    /// </summary>
    bool canTalk = true;
    bool mobilePressed;

    void Start()
    {
        origX = transform.localScale.x;

        int checkId = PlayerPrefs.GetInt("questNum");
        int checkStage = PlayerPrefs.GetInt("questStage");

        // Progress is one global pair: this quest at or past completedStage, or any higher quest
        // number, means this NPC is done; e.g. questNum 3 closes the NPCs of quests 1 and 2.
        if (checkId == questId)
        {
            if (checkStage >= completedStage)
            {
                canTalk = false;
            }
        }
        if (checkId > questId)
        {
            canTalk = false;
        }

        // A flag already set at load also closes the talks, so the completed dialogue only plays
        // when the flag turns 1 after this scene loaded.
        state = PlayerPrefs.GetInt(requiredItem);
        if (state == 1)
        {
            canTalk = false;
        }
    }

    void Update()
    {
        // A button press or a stick held above 0.75 both start a talk; isTalking keeps a held
        // stick from restarting it every frame.
        if (Input.GetButtonDown("key1down"))
        {
            if (playerHere == true && isTalking == false)
            {
                setupDialogue();
            }
        }
        else if (Input.GetAxis("p1vertical") > 0.75f)
        {
            if (playerHere == true && isTalking == false)
            {
                setupDialogue();
            }
        }

        // Mirrors the scale to face the target: -origX when the target stands to the left.
        if (target != null)
        {
            Vector3 newScale = transform.localScale;
            if (target.transform.position.x < transform.position.x)
            {
                newScale.x = -origX;
            }
            else
            {
                newScale.x = origX;
            }
            transform.localScale = newScale;
        }
    }

    void setupDialogue()
    {
        // For common items the GUI gets checkForCommon first, before the flag is read below.
        if (itemIsCommon == true)
        {
            GameObject gui = GameObject.Find("GUI");
            gui.BroadcastMessage("checkForCommon", requiredItem, SendMessageOptions.DontRequireReceiver);
        }

        if (canTalk == true)
        {
            isTalking = true;
            // The flag is read again here because it can change after Start, e.g. when a questItem
            // with that name is picked up.
            state = PlayerPrefs.GetInt(requiredItem);

            if (state == 0)
            {
                sendFirstDialogue();
            }

            if (state == 1)
            {
                sendCompletedDialogue();
            }
        }
        else
        {
            // With no post dialogue isTalking is reset at once so the button isn't locked out.
            // Ending post dialogue saves no progress, so state is neither 0 nor 1.
            isTalking = true;
            state = -1;
            if (postDialogue.Length != 0)
            {
                sendPostDialogue();
            }
            else
            {
                isTalking = false;
            }
        }
    }

    /// <summary>
    /// Each send passes the lines to the dialogue box, registers this object to be called back when
    /// they end, and tells the target that talking began.
    /// </summary>
    void sendFirstDialogue()
    {
        GameObject talk = GameObject.Find("dialogueBox");
        talk.SendMessage("startDialogue", firstDialogue, SendMessageOptions.DontRequireReceiver);
        talk.SendMessage("finishedObject", gameObject, SendMessageOptions.DontRequireReceiver);
        target.SendMessage("startedTalking", SendMessageOptions.DontRequireReceiver);
    }

    void sendCompletedDialogue()
    {
        GameObject talk = GameObject.Find("dialogueBox");
        talk.SendMessage("startDialogue", completedDialogue, SendMessageOptions.DontRequireReceiver);
        talk.SendMessage("finishedObject", gameObject, SendMessageOptions.DontRequireReceiver);
        target.SendMessage("startedTalking", SendMessageOptions.DontRequireReceiver);
    }

    void sendPostDialogue()
    {
        GameObject talk = GameObject.Find("dialogueBox");
        talk.SendMessage("startDialogue", postDialogue, SendMessageOptions.DontRequireReceiver);
        talk.SendMessage("finishedObject", gameObject, SendMessageOptions.DontRequireReceiver);
        target.SendMessage("startedTalking", SendMessageOptions.DontRequireReceiver);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" || other.tag == "invisible")
        {
            // Passes the entering object to child scripts through playerTarget.
            BroadcastMessage("playerTarget", other.gameObject, SendMessageOptions.DontRequireReceiver);
            target = other.gameObject;

            playerHere = true;
        }
    }

    /// <summary>
    /// Leaving clears playerHere but keeps target, so the NPC still turns to face it.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player" || other.tag == "invisible")
        {
            playerHere = false;
        }
    }

    /// <summary>
    /// isTalking stays true for 0.1 s after the dialogue ends, so input in that window starts
    /// nothing.
    /// </summary>
    IEnumerator stoppedTalking()
    {
        yield return new WaitForSeconds(0.1f);
        isTalking = false;

        // Completion: the reward spawns only while canTalk is still true; then talks close, the
        // stage is saved, showKey's prompt is removed via deleteKey and postBroadcast is sent.
        if (state == 1)
        {
            if (rewardObject != null)
            {
                if (canTalk == true)
                {
                    spawnReward();
                }
            }

            canTalk = false;
            PlayerPrefs.SetInt("questNum", questId);
            PlayerPrefs.SetInt("questStage", completedStage);
            SendMessage("deleteKey", SendMessageOptions.DontRequireReceiver);
            // An empty postBroadcast sends nothing.
            if (postBroadcast != string.Empty)
            {
                BroadcastMessage(postBroadcast, SendMessageOptions.DontRequireReceiver);
            }
        }

        // Accepting the quest saves firstStage and turns on activateItem when one is set.
        if (state == 0)
        {
            PlayerPrefs.SetInt("questNum", questId);
            PlayerPrefs.SetInt("questStage", firstStage);
            if (activateItem != null)
            {
                activateItem.SetActive(true);
            }
        }
    }
	

    void spawnReward()
    {
        // The sound needs both a clip and an AudioSource and the particle is optional, but the
        // reward always spawns at the NPC's position.
        if (itemSound != null)
        {
            if (audio != null)
            {
                audio.PlayOneShot(itemSound);
            }
        }

        if (itemParticle != null)
        {
            Instantiate(itemParticle, transform.position, Quaternion.Euler(0, 0, 0));
        }

        GameObject reward = (GameObject)Instantiate(rewardObject, transform.position, Quaternion.Euler(0, 0, 0));
    }
	
	/// <summary>
	/// Ends the talk lock without saving any progress.
	/// </summary>
	void cutShort()
	{
		isTalking = false;
	}
}
