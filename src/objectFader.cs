/*
 * Cycles a material's alpha between 0 and 0.5. Start hides it and waits startDelay before fading
 * in. The doFadeOut and doFadeIn coroutines keep it visible for timeOnScreen or hidden for
 * timeOffScreen before flipping the flags. With canLoop off, the object is destroyed after its
 * first fade out.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class objectFader : MonoBehaviour
{

	public float timeOnScreen = 4;
	public float timeOffScreen = 4;
	public float startDelay;
	public float fadeTime = 2;
	public bool canLoop = true;
	private bool fadeIn;
	private bool fadeOut;
	public objectFader()
	{
	}
	
	public virtual IEnumerator  Start (){
		var color = renderer.material.color;
		color.a = 0;
		renderer.material.color = color;
		yield return new WaitForSeconds (startDelay);
		fadeIn = true;
	}
	
	public virtual void  Update (){
		if (fadeIn) {
			var color = renderer.material.color;
			// Alpha moves by deltaTime/fadeTime per frame and stops at 0.5, so each fade takes
			// half of fadeTime: one second at the default 2.
			color.a = renderer.material.color.a + Time.deltaTime / fadeTime;
			renderer.material.color = color;
			if (renderer.material.color.a >= 0.5f) {
				// Clearing the flag before starting the coroutine keeps only one hold timer
				// running.
				fadeIn = false;
				StartCoroutine(doFadeOut());
			}
		}
		if (fadeOut) {
			var color = renderer.material.color;
			color.a = renderer.material.color.a - Time.deltaTime / fadeTime;
			renderer.material.color = color;
			if (renderer.material.color.a <= 0) {
				fadeOut = false;
				if (canLoop)
					StartCoroutine(doFadeIn());
				else
					Destroy(gameObject);
			}
		}
	}
	
	public virtual IEnumerator  doFadeOut (){
		yield return new WaitForSeconds (timeOnScreen);
		fadeOut = true;
	}
	
	public virtual IEnumerator  doFadeIn (){
		yield return new WaitForSeconds (timeOffScreen);
		fadeIn = true;
	}
}
