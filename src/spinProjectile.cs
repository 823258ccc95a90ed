/*
 * Spins the object around z at speed degrees per second (90 by default), leaving x and y rotation
 * unchanged.
 */
using UnityEngine;

[System.Serializable]
public class spinProjectile : MonoBehaviour
{

	public float speed = 90;
	public spinProjectile()
	{
	}

	public virtual void  Update (){
		var angleZ = transform.eulerAngles.z + speed * Time.deltaTime;
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, angleZ);
	}
}
