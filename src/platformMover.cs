/*
 * Carries a player on a moving platform by parenting the player's transform to it. After a 0.25
 * second start delay, OnTriggerEnter adopts a Player or invisible object above the platform.
 * Update releases it once it drops below the platform's y, and OnTriggerExit releases it when it
 * leaves.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class platformMover : MonoBehaviour
{

	private GameObject target;
	private bool canHappen;
	public platformMover()
	{
	}
	
	public virtual IEnumerator  Start (){
		yield return new WaitForSeconds (0.25f);
		canHappen = true;
	}
	
	public virtual void  Update (){
		if (target != null)
			if (!(target.transform.position.y >= transform.position.y)) {
				target.transform.parent = null;
				target = null;
			}
	}

	public virtual void  OnTriggerEnter ( Collider  other  ){
		// The object must be over 0.25 units above the platform's origin, so touching from the
		// side or below does not attach.
		if (other.transform.position.y > transform.position.y + 0.25f && canHappen && other.tag == "Player" || other.transform.position.y > transform.position.y + 0.25f && canHappen && other.tag == "invisible") {
			other.transform.parent = transform;
			target = other.gameObject;
		}
	}
	
	public virtual void  OnTriggerExit ( Collider  other  ){
		if (other.transform.parent == transform) {
			other.transform.parent = null;
			target = null;
			// After unparenting, the saved deerType is passed to any getScale receiver on the
			// object.
			other.SendMessage("getScale", PlayerPrefs.GetInt("deerType"), SendMessageOptions.DontRequireReceiver);
		}
	}
}
