/*
 * Tracks a breakable object's health and, when it breaks, spawns a death prefab, scatters random
 * item drops and destroys itself. gotHit, razorHit and projectileHit all lead into reduceHealth. A
 * player touch with destroyOnTouch set runs delay and then destroy instead, which hides the object
 * and drops items after dropDelay.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class objectHealth : MonoBehaviour
{

	public int health = 1;
	public bool needsDash = true;
	public bool needsRazorHoof;
	public bool destroyOnTouch;
	public float destroyDelay = 1;
	public GameObject deathPrefab;
	public GameObject[] itemDrop;
	public float dropDelay;
	public bool useDropLimit = true;
	public int dropLimit = 2;
	public bool useCameraShake;
	private bool cantUse;
	public objectHealth()
	{
	}

	public virtual void  Start (){
		// Random.Range with ints excludes the maximum, so a limit of 2 becomes 0, 1 or 2 drops.
		// With the limit off, there is one drop per array entry.
		if (useDropLimit)
			dropLimit = Random.Range(0, dropLimit + 1);
		else
			dropLimit = itemDrop.Length;
	}
	
	public virtual void  gotHit ( int  amount  ){
		// Razor-only objects ignore these hits. Otherwise a hit counts when the saved dashPower is
		// nonzero or the object does not need a dash.
		if (!needsRazorHoof) {
			if (PlayerPrefs.GetInt("dashPower") != 0 || !needsDash)
				reduceHealth(amount);
		}
	}
	
	public virtual void  razorHit ( int  amount  ){
		reduceHealth(amount);
	}
	
	public virtual void  reduceHealth ( int  amount  ){
		health -= amount;
		if (health <= 0) {
			var luck = 0;
			if (useDropLimit)
				luck = PlayerPrefs.GetInt("luck");
			else
				luck = 0;
			// After alreadyUsed, a limited object drops nothing, luck bonus included.
			if (cantUse && useDropLimit) {
				dropLimit = 0;
				luck = 0;
			}
			if (collider != null)
				collider.enabled = false;
			Instantiate(deathPrefab, transform.position, Quaternion.Euler(0, 0, 0));
			var i = 0;
			// Each pass picks a random entry, so one item can drop several times. An empty array
			// drops nothing. Velocities span x -14 to 14 and y 10 to 22.
			for (; i < dropLimit + luck; i++) {
				if (itemDrop.Length > 0) {
					var randVel = new Vector3(Random.Range(-14f, 14f), Random.Range(10f, 22f), 0);
					var randItem = Random.Range(0, itemDrop.Length);
					var obj = (GameObject)Instantiate(itemDrop[randItem], transform.position, Quaternion.Euler(0,0,0));
					obj.transform.rigidbody.velocity = randVel;
				}
			}
			if (useCameraShake) {
				var cam = GameObject.Find("001 - Camera/Gameplay Camera");				
				cam.BroadcastMessage("startShaking", 0.33f, SendMessageOptions.DontRequireReceiver);
			}
			Destroy(gameObject);
		}
	}
	
	public virtual void  projectileHit ( int  amount  ){
		// This clears needsDash for good, so later gotHit calls skip the dash check too.
		needsDash = false;
		gotHit (amount);
	}
	
	public virtual IEnumerator  destroy (){
		// Unlike reduceHealth, this path always adds the saved luck and ignores alreadyUsed.
		var luck = PlayerPrefs.GetInt("luck");
		if (collider != null)
			collider.enabled = false;
		Instantiate(deathPrefab, transform.position, Quaternion.Euler(0, 0, 0));
		if (useCameraShake) {
			var cam = GameObject.Find("001 - Camera/Gameplay Camera");
			cam.BroadcastMessage("startShaking", 0.33f, SendMessageOptions.DontRequireReceiver);
		}
		if (renderer != null)
			renderer.enabled = false;
		// The renderer is already hidden, so the object looks gone while waiting to drop items.
		yield return new WaitForSeconds (dropDelay);
		var i = 0;
		for (; i < dropLimit + luck; i++) {
			if (itemDrop.Length > 0) {
				var randVel = new Vector3(Random.Range(-14f, 14f), Random.Range(10f, 22f), 0);
				var randItem = Random.Range(0, itemDrop.Length);
				var obj = (GameObject)Instantiate(itemDrop[randItem], transform.position, Quaternion.Euler(0, 0, 0));
				// Velocity is set only on drops with a non-kinematic rigidbody.
				if (obj.transform.rigidbody != null && !obj.transform.rigidbody.isKinematic)
					obj.transform.rigidbody.velocity = randVel;
			}
		}
		Destroy(gameObject);
	}
	
	public virtual void  OnTriggerEnter ( Collider  other  ){
		if (other.tag == "Player" || other.tag == "invisible") {
			if (destroyOnTouch) {
				// Clearing the flag stops repeated touches from starting more delay coroutines.
				destroyOnTouch = false;
				StartCoroutine(delay());
			}
		}
	}
	
	public virtual IEnumerator  delay (){
		yield return new WaitForSeconds (destroyDelay);
		StartCoroutine(destroy());
	}
	
	public virtual void  alreadyUsed (){
		cantUse = true;
	}
}
