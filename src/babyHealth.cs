/*
 * Each OnDamage call removes one point whatever the amount; at zero or below, or at once on
 * spikeHit, it spawns the optional death effect and destroys the object.
 */
using UnityEngine;

[System.Serializable]
public class babyHealth : MonoBehaviour
{
	public int health = 5;
    public GameObject deathAnimation;

	public virtual void OnDamage (int amount){
		health--;
		
		if(health <= 0)
		{
			if (deathAnimation != null)
		    	Instantiate(deathAnimation, transform.position, Quaternion.Euler(0, 0, 0));
                
			Destroy(gameObject);
		}
	}

	public virtual void spikeHit (){
		if (deathAnimation != null)
		    Instantiate(deathAnimation, transform.position, Quaternion.Euler(0, 0, 0));
        
		Destroy(gameObject);
	}
}
