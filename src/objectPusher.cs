/*
 * Pushes non-kinematic rigidbodies that a character controller walks into, setting their velocity
 * to the flat move direction times pushPower.
 */
using UnityEngine;

[System.Serializable]
public class objectPusher : MonoBehaviour
{

	public float pushPower = 4;
	public objectPusher()
	{
	}

	public virtual void  OnControllerColliderHit ( ControllerColliderHit  hit  ){
		var body = hit.collider.attachedRigidbody;
		if (body == null || body.isKinematic)
			return;
		// Steep downward moves, such as landing on a body, do not push it.
		if (hit.moveDirection.y < -0.3f)
			return;
		var pushDir = new Vector3(hit.moveDirection.x, 0, hit.moveDirection.z);
		body.velocity = pushDir * pushPower;
	}
}
