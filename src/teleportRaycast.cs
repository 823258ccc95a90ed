/*
 * Keeps a probe 100 units above and 10 ahead of its parent, on the side the parent faces. teleport
 * casts down from the probe and puts the parent 1.5 units above the first hit, with a particle
 * effect attached.
 */
using UnityEngine;

[System.Serializable]
public class teleportRaycast : MonoBehaviour
{
	public GameObject teleportParticle;

	private RaycastHit hit;
	private RaycastHit hit2;
	private GameObject target;

	public virtual void Start (){
		target = transform.parent.gameObject;
	}

	public virtual void Update (){
		if(target.transform.localScale.x > 0)
			transform.position = target.transform.position + new Vector3(10, 100, 0);
		else
			transform.position = target.transform.position + new Vector3(-10, 100, 0);
	}

	public virtual void teleport (){
		if(Physics.Raycast(transform.position, -transform.up, out hit))
			if(hit.transform.tag != "spikes"){
				target.transform.position = hit.point + new Vector3(0, 1.5f, 0);
				
				GameObject particleClone = (GameObject)Instantiate(teleportParticle, target.transform.position, Quaternion.Euler(0, 0, 0));
				
				particleClone.transform.parent = target.transform;
				
				particleClone.transform.localPosition = Vector3.zero;
			}else{
				// On spikes the parent moves 3 right and 4 up from the hit, and the cast repeats.
				target.transform.position = hit.point + new Vector3(3, 4, 0); //slightly over ground, this is only reached if bullet is teleporting onto spikes
				
				teleport ();
			}
	}
}
