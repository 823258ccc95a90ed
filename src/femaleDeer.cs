/*
 * Drives a female deer that wanders within 10 units of its start point, halts when the target
 * comes within 3 units and, after the target stays within 2 units for over a second, sends
 * increase to the heart object; leaving that range sends decrease. A starting deer exists only on
 * the first run: if PlayerPrefs isBeginning is already 1 it is destroyed, otherwise the flag is
 * set. The goLeft coroutine takes over for 3 seconds, walking left while the rest of the behaviour
 * is skipped. newTarget swaps the tracked target and alreadyUsed blocks the love sequence.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class femaleDeer : MonoBehaviour
{
	public bool startingDeer;
	public GameObject heart;
	private float walkSpeed = 3f;
	private CharacterController controller;
	private GameObject target;
	private bool onPatrol = true;
	private bool dir;
	private bool love;
	private float gravity = 1f;
	private float transSpeed = 2f;
	private float goTime;
	private float patrolCounter = 0.5f;
	private float loveCounter;
	private Vector3 oldVel;
	private Vector3 vel;
	private Vector3 origPos;
	private bool walkingLeft;
	private bool canLove = true;

    public virtual void Start()
    {
        target = GameObject.FindGameObjectWithTag("Player");
        controller = (CharacterController) GetComponent(typeof(CharacterController));
        origPos = transform.position;
        if (startingDeer)
        {
            Physics.IgnoreCollision(target.transform.collider, this.collider);
            if (PlayerPrefs.GetInt("isBeginning") == 1) Destroy(gameObject);
            else PlayerPrefs.SetInt("isBeginning", 1);
        }
    }

	public virtual void Update()
	{
		// Stays 0 when there is no target, but every use of it is guarded by a target check.
		float distance = default(float);
		int choice;
		// Facing follows the sign of x velocity with a fixed scale magnitude of 2.5.
		if (!(controller.velocity.x >= 0))
		{
			if (transform.localScale.x != -2.5f)
			{
				var scale = transform.localScale;
				scale.x = -2.5f;
				transform.localScale = scale;
			}
		}
		if (!(controller.velocity.x <= 0))
		{
			if (transform.localScale.x != 2.5f)
			{
				var scale = transform.localScale;
				scale.x = 2.5f;
				transform.localScale = scale;
			}
		}
		if (!walkingLeft)
		{
			if (target != null)
			{
				distance = Vector3.Distance(target.transform.position, transform.position);
			}
			{
				var pos = transform.position;
				pos.z = 0.5f;
				transform.position = pos;
			}
			if (onPatrol)
			{
				patrolCounter -= Time.deltaTime;
				if (!(patrolCounter >= 0))
				{
					// Same roll as patrol elsewhere: 0 left, 1 right, 2 or 3 idle, with more than
					// 10 units from origPos forcing a turn back.
					choice = UnityEngine.Random.Range(0, 4);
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
					}
				}
			}
			if (target != null)
			{
				// At exactly 3 units neither test passes, so the current patrol state is kept.
				if (!(distance >= 3f) && onPatrol)
				{
					onPatrol = false;
					oldVel = controller.velocity;
					vel = new Vector3(0, 0, 0);
					goTime = 0;
				}
				if (!(distance <= 3f) && !onPatrol)
				{
					onPatrol = true;
				}
			}
			if ((canLove) && (target != null) && (target.tag != "invisible"))
			{
				if (!(distance >= 2f))
				{
					oldVel = controller.velocity;
					vel = new Vector3(0, 0, 0);
					// While close, the deer turns toward the target instead of following its own
					// velocity.
					if (!(transform.position.x <= target.transform.position.x))
					{
						var scale = transform.localScale;
						scale.x = -2.5f;
						transform.localScale = scale;
					}
					if (!(transform.position.x >= target.transform.position.x))
					{
						var scale = transform.localScale;
						scale.x = 2.5f;
						transform.localScale = scale;
					}
					loveCounter += Time.deltaTime;
					// loveCounter only grows while within 2 units and resets on leaving, so the
					// heart needs more than one unbroken second of closeness.
					if (!(loveCounter <= 1f))
					{
						if (!love)
						{
							var deerType = PlayerPrefs.GetInt("deerType");
							// A deerType of 0 in PlayerPrefs never starts the heart.
							if (deerType != 0)
							{
								love = true;
								heart.SendMessage("increase", SendMessageOptions.DontRequireReceiver);
							}
						}
					}
				}
				else
				{
					loveCounter = 0;
					// love guards the heart messages so each increase is paired with at most one
					// decrease.
					if (love)
					{
						love = false;
						heart.SendMessage("decrease", SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
		// Gravity and movement run even while walkingLeft, so goLeft's velocity is still applied.
		if (!controller.isGrounded)
		{
			vel.y = vel.y - (gravity * 50 * Time.deltaTime);
		}
		else
		{
			vel.y = -0.25f;
		}
		goTime += Time.deltaTime;
		controller.Move(Vector3.Lerp(oldVel * Time.deltaTime, vel * Time.deltaTime, goTime));
	}

	public virtual void newTarget(GameObject other)
	{
		if ((other.tag == "Player") || (other.tag == "invisible"))
		{
			target = other;
		}
	}

	public virtual IEnumerator goLeft()
	{
		walkingLeft = true;
		oldVel = controller.velocity;
		vel = new Vector3(-4, 0, 0);
		goTime = 0;
		// After 3 seconds the deer eases to a stop and normal behaviour resumes.
		yield return new WaitForSeconds(3);
		oldVel = controller.velocity;
		vel = new Vector3(0, 0, 0);
		goTime = 0;
		walkingLeft = false;
	}

	public virtual void alreadyUsed()
	{
		canLove = false;
	}

	public virtual void Main()
	{
	}
}
