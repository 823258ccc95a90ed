/*
 * Runs an elder deer that turns to face the player and opens dialogue when the player is inside
 * its trigger and presses key1down or pushes p1vertical past 0.75. At Start it removes itself if
 * all four power flags in PlayerPrefs are 1. Dialogue sends startDialogue and finishedObject to
 * the dialogueBox object and startedTalking to the player; finished, stoppedTalking and cutShort
 * arrive back as messages. Each frame ends by moving the CharacterController with gravity and a
 * velocity eased from oldVel to vel.
 */
using System;
using UnityEngine;

[Serializable]
public class elderDeer : MonoBehaviour
{
	public string[] dialogue;
	public Texture[] layTextures;
	private GameObject target;
	private CharacterController controller;
	private float goTime;
	private float gravity = 1f;
	private float learnCounter;
	private float patrolCounter = 0.5f;
	private float origX;
	private bool isLaying = true;
	private bool learning;
	private bool onPatrol;
	private bool dir;
	private Vector3 oldVel;
	private Vector3 vel;
	private Vector3 origPos;
	private bool playerHere;
	private bool isTalking;
	private bool mobilePressed;
	private bool canTalk = true;

    public virtual void Start()
    {
        target = GameObject.FindGameObjectWithTag("Player");
        // The player walks through the elder rather than colliding with it.
        Physics.IgnoreCollision(target.collider, this.collider);
        controller = (CharacterController) GetComponent(typeof(CharacterController));
        origX = transform.localScale.x;
        var jump = PlayerPrefs.GetInt("jumpPower");
        var dash = PlayerPrefs.GetInt("dashPower");
        var razor = PlayerPrefs.GetInt("razorPower");
        var antler = PlayerPrefs.GetInt("antlerPower");
        if ((jump == 1) && (dash == 1) && (razor == 1) && (antler == 1)) Destroy(gameObject);
    }

	public virtual void findPlayer()
	{
		target = GameObject.FindGameObjectWithTag("Player");
	}

	public virtual void Update()
	{
		if (target == null) findPlayer();
		{
			// This block has no condition, so z is pinned to 0.5 every frame.
			var pos = transform.position;
			pos.z = 0.5f;
			transform.position = pos;
		}
		if (!onPatrol)
		{
			if (canTalk)
			{
				// Both input routes need canTalk, playerHere and no dialogue already running, so
				// holding the stick does not restart a conversation.
				if ((Input.GetButtonDown("key1down") && playerHere && !isTalking) ||
				    (!(Input.GetAxis("p1vertical") <= 0.75f) && playerHere && !isTalking))
				{
					isTalking = true;
					var box = GameObject.Find("dialogueBox");
					box.SendMessage("startDialogue", dialogue, SendMessageOptions.DontRequireReceiver);
					box.SendMessage("finishedObject", gameObject, SendMessageOptions.DontRequireReceiver);
					target.SendMessage("startedTalking", SendMessageOptions.DontRequireReceiver);
				}
			}
			// Facing uses the sign of x scale; when both x positions are equal neither branch runs
			// and the current facing stays.
			if (!(target.transform.position.x >= transform.position.x))
			{
				if (transform.localScale.x != -origX)
				{
					var scale = transform.localScale;
					scale.x = -origX;
					transform.localScale = scale;
				}
			}
			if (!(target.transform.position.x <= transform.position.x))
			{
				if (transform.localScale.x != origX)
				{
					var scale = transform.localScale;
					scale.x = origX;
					transform.localScale = scale;
				}
			}
		}
		else
		{
			patrolCounter -= Time.deltaTime;
			if (!(patrolCounter >= 0))
			{
				// Random.Range with ints excludes the upper bound, so choice is 0 (walk left), 1
				// (walk right) or 2 to 3 (stand still for 1.5 to 4 s). More than 10 units from
				// origPos, the choice is forced back toward it.
				var choice = UnityEngine.Random.Range(0, 4);
				patrolCounter = UnityEngine.Random.Range(1f, 2f);
				if (!(transform.position.x - origPos.x <= 10))
				{
					choice = 0;
				}
				if (!(transform.position.x - origPos.x >= -10))
				{
					choice = 1;
				}
				if (choice == 0)
				{
					dir = false;
					oldVel = controller.velocity;
					vel = new Vector3(-4, 0, 0);
					goTime = 0;
				}
				if (choice == 1)
				{
					dir = true;
					oldVel = controller.velocity;
					vel = new Vector3(4, 0, 0);
					goTime = 0;
				}
				if (choice >= 2)
				{
					patrolCounter = UnityEngine.Random.Range(1.5f, 4f);
					oldVel = controller.velocity;
					vel = new Vector3(0, 0, 0);
					goTime = 0;
					var idleRoll = UnityEngine.Random.Range(0, 2);
					if (idleRoll == 1)
					{
						BroadcastMessage("doIdle", SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			if (!(controller.velocity.x >= 0))
			{
				if (transform.localScale.x != -origX)
				{
					var scale = transform.localScale;
					scale.x = -origX;
					transform.localScale = scale;
				}
			}
			if (!(controller.velocity.x <= 0))
			{
				if (transform.localScale.x != origX)
				{
					var scale = transform.localScale;
					scale.x = origX;
					transform.localScale = scale;
				}
			}
		}
		if (!controller.isGrounded)
		{
			// While airborne, vel.y falls by 50 per second squared; on the ground -0.25 keeps
			// pushing the controller down so it stays grounded.
			vel.y = vel.y - (gravity * 50 * Time.deltaTime);
		}
		else
		{
			vel.y = -0.25f;
		}
		goTime += Time.deltaTime;
		// Lerp clamps goTime at 1, so the motion eases from the old to the new velocity over one
		// second; e.g. at goTime 0.5 from 0 to -4 it moves at -2 units per second.
		controller.Move(Vector3.Lerp(oldVel * Time.deltaTime, vel * Time.deltaTime, goTime));
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		// Objects tagged invisible count as the player here too.
		if ((other.tag == "Player") || (other.tag == "invisible"))
		{
			if (isLaying)
			{
				isLaying = false;
				// Only the first entry tells children who the player is.
				BroadcastMessage("playerTarget", other.gameObject, SendMessageOptions.DontRequireReceiver);
			}
			playerHere = true;
		}
	}

	public virtual void OnTriggerExit(Collider other)
	{
		if ((other.tag == "Player") || (other.tag == "invisible"))
		{
			playerHere = false;
		}
	}

	public virtual void finished()
	{
		canTalk = false;
		playerHere = false;
	}

	public virtual void stoppedTalking()
	{
		// After dialogue ends, children grant the skill and run deleteKey; talking is then
		// disabled for good.
		BroadcastMessage("doLearn", SendMessageOptions.DontRequireReceiver);
		BroadcastMessage("deleteKey", SendMessageOptions.DontRequireReceiver);
		canTalk = false;
		playerHere = false;
	}

	public virtual void cutShort()
	{
		// Lets a fresh conversation start, provided canTalk is still true.
		isTalking = false;
	}

	public virtual void Main()
	{
	}
}
