/*
 * Fades a light ray in, holds it, then fades it out and destroys it. Start plays the clip and
 * zeroes the light and tint alpha. Update raises alphaCounter to 0.5, and waitForFade then holds
 * four seconds before setting fadeOut, which lowers it back to 0.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class lightrayfader : MonoBehaviour
{

	public AudioClip lifeSound;
	public Light rayLight;
	private bool fadeIn = true;
	private bool fadeOut;
	private float alphaCounter;
	public lightrayfader()
	{
	}

	public virtual void  Start (){
		audio.PlayOneShot (lifeSound);
		rayLight.light.intensity = 0;
		renderer.material.SetColor("_TintColor", new Vector4(0.016f, 0.016f, 0.008f, 0));
	}
	
	public virtual void  Update (){
		if (fadeIn) {
			// alphaCounter rises by deltaTime/6, so reaching 0.5 takes three seconds. Light
			// intensity tracks it at four times, peaking near 2.
			alphaCounter += Time.deltaTime / 6;
			rayLight.light.intensity = alphaCounter * 4;
			renderer.material.SetColor("_TintColor", new Vector4(0.016f, 0.016f, 0.008f, alphaCounter));
			if (alphaCounter >= 0.5f) {
				// Clearing fadeIn here keeps the coroutine from being started again next frame.
				fadeIn = false;
				StartCoroutine(waitForFade());
			}
		}
		if (fadeOut) {
			alphaCounter -= Time.deltaTime / 6;
			rayLight.light.intensity = alphaCounter * 4;
			renderer.material.SetColor("_TintColor", new Vector4(0.016f, 0.016f, 0.008f, alphaCounter));
			if (alphaCounter <= 0) {
				fadeOut = false;
				Destroy(gameObject);
			}
		}
	}
	
	public virtual IEnumerator  waitForFade (){
		yield return new WaitForSeconds (4.0f);
		fadeOut = true;
	}
}
