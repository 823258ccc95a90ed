/*
 * Spawns the lightray prefab here, rotated -90 degrees on x, 1.5 seconds after Start. fakeDeath
 * does the same after 2.5 seconds when run as a coroutine.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class lightrayspawner : MonoBehaviour
{

	public GameObject lightray;
	public lightrayspawner()
	{
	}
	
	public virtual IEnumerator  Start (){
		yield return new WaitForSeconds (1.5f);
		Instantiate(lightray, transform.position, Quaternion.Euler(-90, 0, 0));
	}
		
	public virtual IEnumerator  fakeDeath (){
		yield return new WaitForSeconds (2.5f);
		Instantiate(lightray, transform.position, Quaternion.Euler(-90, 0, 0));
	}
}
