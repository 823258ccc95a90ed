/*
 * Fades a GUITexture in from clear after startDelay, or a GUIText when isText is set, holds it for
 * timeOnScreen seconds, then fades it out and destroys the object. Start hides the element and
 * raises fadeIn, and Update steps the alpha each frame and starts the doFadeOut coroutine once the
 * peak is reached.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class guiFader : MonoBehaviour
{
	public bool isText;

	public float timeOnScreen;

	public float fadeSpeed;

	public float startDelay;

	public bool canFadeOut;

	private bool fadeIn;

	private bool fadeOut;

	public guiFader()
	{
		timeOnScreen = 4f;
		fadeSpeed = 1f;
		canFadeOut = true;
	}

	public virtual IEnumerator Start()
	{
		if (!isText)
		{
			Color color = guiTexture.color;
			color.a = 0f;
			guiTexture.color = color;
		}
		else
		{
			Color color = guiText.color;
			color.a = 0f;
			guiText.color = color;
		}
		yield return new WaitForSeconds(startDelay);
		fadeIn = true;
	}

	public virtual void Update()
	{
		if (fadeIn)
		{
			if (!isText)
			{
				Color color = guiTexture.color;
				// At fadeSpeed 1 the alpha rises 0.5 per second, so a texture reaches its 0.5 peak
				// in one second and text reaches its full 1 in two.
				color.a = guiTexture.color.a + Time.deltaTime / 2f * fadeSpeed;
				guiTexture.color = color;
				if (!(guiTexture.color.a < 0.5f))
				{
					fadeIn = false;
					StartCoroutine_Auto(doFadeOut());
				}
			}
			else
			{
				Color color = guiText.color;
				color.a = guiText.color.a + Time.deltaTime / 2f * fadeSpeed;
				guiText.color = color;
				if (!(guiText.color.a < 1f))
				{
					fadeIn = false;
					StartCoroutine_Auto(doFadeOut());
				}
			}
		}
		if (fadeOut)
		{
			if (!isText)
			{
				Color color = guiTexture.color;
				color.a = guiTexture.color.a - Time.deltaTime / 2f * fadeSpeed;
				guiTexture.color = color;
				if (!(guiTexture.color.a > 0f))
				{
					fadeOut = false;
					UnityEngine.Object.Destroy(gameObject);
				}
			}
			else
			{
				Color color = guiText.color;
				color.a = guiText.color.a - Time.deltaTime / 2f * fadeSpeed;
				guiText.color = color;
				if (!(guiText.color.a > 0f))
				{
					fadeOut = false;
					UnityEngine.Object.Destroy(gameObject);
				}
			}
		}
	}

	public virtual IEnumerator doFadeOut()
	{
		if (canFadeOut)
		{
			yield return new WaitForSeconds(timeOnScreen);
			fadeOut = true;
		}
		else
		{
			// With canFadeOut off, the element stays at its peak and Update stops running.
			enabled = false;
		}
	}

	public virtual void Main()
	{
	}
}
