using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Fades a texture to half alpha or a text to full alpha, holds for timeOnScreen, then fades to
/// zero and destroys its object.
/// </summary>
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

	/// <summary>
	/// Starts invisible and waits startDelay before fading in.
	/// </summary>
	public virtual IEnumerator Start()
	{
		if (!isText)
		{
			float num = 0f;
			Color color = guiTexture.color;
			float num2 = color.a = num;
			Color color2 = guiTexture.color = color;
		}
		else
		{
			float num3 = 0f;
			Color color3 = guiText.color;
			float num4 = color3.a = num3;
			Color color4 = guiText.color = color3;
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
				// Alpha rises fadeSpeed / 2 per second: at fadeSpeed 1 a texture needs 1 second to
				// reach 0.5, a text 2 seconds to reach 1.
				float num = guiTexture.color.a + Time.deltaTime / 2f * fadeSpeed;
				Color color = guiTexture.color;
				float num2 = color.a = num;
				Color color2 = guiTexture.color = color;
				if (!(guiTexture.color.a < 0.5f))
				{
					fadeIn = false;
					StartCoroutine_Auto(doFadeOut());
				}
			}
			else
			{
				float num3 = guiText.color.a + Time.deltaTime / 2f * fadeSpeed;
				Color color3 = guiText.color;
				float num4 = color3.a = num3;
				Color color4 = guiText.color = color3;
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
				float num5 = guiTexture.color.a - Time.deltaTime / 2f * fadeSpeed;
				Color color5 = guiTexture.color;
				float num6 = color5.a = num5;
				Color color6 = guiTexture.color = color5;
				if (!(guiTexture.color.a > 0f))
				{
					fadeOut = false;
					UnityEngine.Object.Destroy(gameObject);
				}
			}
			else
			{
				float num7 = guiText.color.a - Time.deltaTime / 2f * fadeSpeed;
				Color color7 = guiText.color;
				float num8 = color7.a = num7;
				Color color8 = guiText.color = color7;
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
			// Without fade-out the element stays visible and this component stops updating.
			enabled = false;
		}
	}

	public virtual void Main()
	{
	}
}
