/*
 * Deactivates the object lifeTime seconds after it starts updating, or destroys it when
 * completeDestroy is set.
 */
using UnityEngine;

[System.Serializable]
public class objectLife : MonoBehaviour
{

	public bool completeDestroy;
	public float lifeTime = 8;
	private float counter;
	public objectLife()
	{
	}

	public virtual void  Update (){
		counter += Time.deltaTime;
		if (counter > lifeTime) {
			if (!completeDestroy)
				transform.gameObject.SetActive(false);
			else
				Destroy(gameObject);
		}
	}
}
