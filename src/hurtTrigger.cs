/*
 * Deals repeated contact damage with a half-second cooldown. Update counts time and reopens
 * canHurt once counter passes 0.5. OnTriggerStay, while canHurt is set, messages the touching
 * object and spawns blood between the two, then closes canHurt until the timer reopens it.
 */
using UnityEngine;

[System.Serializable]
public class hurtTrigger : MonoBehaviour
{

	public GameObject blood;
	private float counter;
	private bool canHurt = true;
	private GameObject cam;
	public hurtTrigger()
	{
	}

	public virtual void  Update (){
		// The camera is looked up every frame, and OnTriggerStay broadcasts to it without a null
		// check.
		cam = GameObject.Find("001 - Camera/Gameplay Camera");
		counter += Time.deltaTime;
		if (counter > 0.5f) {
			counter = 0;
			canHurt = true;
		}
	}
	
	public virtual void  OnTriggerStay ( Collider  other  ){
		// && binds tighter than ||, so this reads (Player and canHurt) or (invisible and canHurt).
		// Only these tags get OnDamage and camera shake, while enemies and friendlies get gotHit
		// below.
		if (other.tag == "Player" && canHurt || other.tag == "invisible" && canHurt) {
			other.BroadcastMessage("OnDamage", 1, SendMessageOptions.DontRequireReceiver);
			cam.BroadcastMessage("startShaking", 0.33f, SendMessageOptions.DontRequireReceiver);
			var bloodPosition = new Vector3();
			// Blood goes at the midpoint of the parent (or this object) and the other collider.
			// With the parent at x 0 and the other at x 4, it lands at x 2.
			if (transform.parent != null)
				bloodPosition = ((transform.parent.transform.position + other.transform.position) / 2);
			else
				bloodPosition = ((transform.position + other.transform.position) / 2);
			if (blood != null)
				Instantiate(blood, bloodPosition, Quaternion.Euler(0,0,0));
			canHurt = false;
			// Resetting counter restarts the full 0.5 second cooldown from this hit.
			counter = 0;
		}
		if (other.tag == "Enemy" && canHurt || other.tag == "Friendly" && canHurt) {
			other.BroadcastMessage("gotHit", 1, SendMessageOptions.DontRequireReceiver);
			var bloodPosition = new Vector3();
			if (transform.parent != null)
				bloodPosition = ((transform.parent.transform.position + other.transform.position) / 2);
			else
				bloodPosition = ((transform.position + other.transform.position) / 2);
			if (blood != null)
				Instantiate(blood, bloodPosition, Quaternion.Euler(0,0,0));
			canHurt = false;
			counter = 0;
		}
	}
}
