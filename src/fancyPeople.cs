/*
 * Drives a character with a CharacterController that trails a player or invisible-tagged object
 * after losing its flower, and can be sent on a timed run on cue. Messages wire it up:
 * presentFlower shows the flower and tells the heart holder to activate, lostFlower breaks the
 * heart and then turns following on, and doRunIn switches Update from following to running.
 * OnTriggerEnter keeps the first player or invisible-tagged collider it meets as the target, so
 * following needs a target caught before lostFlower ends.
 */
using UnityEngine;
using System.Collections;

public class fancyPeople : MonoBehaviour
{
    public bool holdingFlower;
    public GameObject flowerItem;
    public GameObject heartHolder;
    public GameObject churchTrigger;
    public bool hasHeart;
    public GameObject heartObject;
    /// <summary>
    /// Horizontal gap, in world units, kept from the target; the character only walks while the gap
    /// is larger than this.
    /// </summary>
    public float distanceFromDeer = 4.0f;
    public float speed = 6.0f;
    private float yVel;
    private float xMove;
    private CharacterController controller;
    private GameObject target;
    private bool followTarget;
    /// <summary>
    /// Unsigned width of the scale, made positive in Start; facing is set by writing +origX or
    /// -origX, so repeated flips never compound.
    /// </summary>
    private float origX;
	
	public float runInTime = 1.0f;
	private bool inChurch;
	private bool churchRun;

    void Start()
    {
        controller = GetComponent(typeof(CharacterController)) as CharacterController;
        origX = transform.localScale.x;
        if (origX < 0)
            origX *= -1;
    }

    void Update()
    {
        // Gravity adds 50 units per second of falling speed each second while airborne; on the
        // ground a small constant -3 keeps pressing the controller down so isGrounded keeps
        // reporting true.
        if (!controller.isGrounded)
        {
            yVel -= 50 * Time.deltaTime;
        }
        else
        { yVel = -3; }
		
		if(!inChurch)
		{
			if (followTarget)
			{
				float followDist = transform.position.x - target.transform.position.x;
				if (followDist < 0)
					followDist *= -1;
	
				if (followDist > distanceFromDeer)
				{
					// Only a target on the left sets a walking speed, with the sprite flipped to
					// face left; a target on the right leaves it standing.
					if (transform.position.x > target.transform.position.x)
					{
						Vector3 newScale = transform.localScale;
						newScale.x = -origX;
						transform.localScale = newScale;
						xMove = -speed;
					}
					else
					{
						xMove = 0;
					}
				}
				else
				{
					xMove = 0;
				}
			}
		}
		else if(churchRun == true)
		{
			// Inside the church it walks toward positive x while churchRun is set, and stands once
			// doRunIn clears it.
			xMove = speed;
		}
		else
		{
			xMove = 0;
		}
		
		controller.Move(new Vector3(xMove * Time.deltaTime, yVel * Time.deltaTime, 0));
    }

    void presentFlower()
    {
        if (holdingFlower == true)
        {
            flowerItem.SetActive(true);
            BroadcastMessage("holdingFlower", SendMessageOptions.DontRequireReceiver);
            heartHolder.BroadcastMessage("activateHeart", SendMessageOptions.DontRequireReceiver);
        }
    }

    IEnumerator lostFlower()
    {
        if (holdingFlower == true)
        {
            heartHolder.SendMessage("lostFlower", SendMessageOptions.DontRequireReceiver);
        }
		
        if (hasHeart == true)
        {
            heartObject.SendMessage("breakHeart", SendMessageOptions.DontRequireReceiver);
        }
		
		// Following and the church trigger start half a second after the flower and heart messages
		// go out.
		yield return new WaitForSeconds(0.5f);
		followTarget = true;
		
		if(churchTrigger != null)
		{
			churchTrigger.SetActive(true);
		}
    }

    void OnTriggerEnter(Collider other)
    {
        if (target == null)
        {
            if (other.tag == "Player" || other.tag == "invisible")
            {
                target = other.gameObject;
            }
        }

        if (other.tag == "Player" || other.tag == "invisible" || other.tag == "Enemy" || other.tag == "Friendly")
        {
			// Keeps Physics.IgnoreCollision from being asked to pair this collider with itself.
			if(other.collider!=collider)
			{
  	          Physics.IgnoreCollision(other.collider, collider);
			}
        }
    }

	IEnumerator doRunIn()
	{
		inChurch = true;
		churchRun = true;
		// Faces right, matching the positive xMove that Update uses during the run.
		Vector3 newScale = transform.localScale;
		newScale.x = origX;
		transform.localScale = newScale;
		yield return new WaitForSeconds(runInTime);
		churchRun = false;
	}
}
