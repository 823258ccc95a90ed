/*
 * Fades a full-screen GUITexture overlay from half opacity down to clear, waits delayTime seconds,
 * then fades it back to half and loads a named level. Update drives both fades from the fadeIn and
 * fadeOut flags, and the doFadeOut coroutine raises fadeOut after the wait. A jump button, left
 * click or space skips straight to the fade back.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class deerGodFader : MonoBehaviour
{
	public float delayTime;

	public string loadLevel;

	private bool fadeIn;

	private bool fadeOut;

	public deerGodFader()
	{
		delayTime = 2f;
		loadLevel = "mainLevel";
		fadeIn = true;
	}

	public virtual void Start()
	{
		Time.timeScale = 1f;
		Color color = guiTexture.color;
		color.a = 0.5f;
		guiTexture.color = color;
	}

	public virtual void Update()
	{
		if (fadeIn)
		{
			Color color = guiTexture.color;
			// Taking deltaTime / 5 off the alpha each frame clears it from 0.5 in about 2.5
			// seconds.
			color.a = guiTexture.color.a - Time.deltaTime / 5f;
			guiTexture.color = color;
			if (!(guiTexture.color.a > 0f))
			{
				fadeIn = false;
				StartCoroutine_Auto(doFadeOut());
			}
		}
		if (fadeOut)
		{
			Color color = guiTexture.color;
			color.a = guiTexture.color.a + Time.deltaTime / 5f;
			guiTexture.color = color;
			if (!(guiTexture.color.a < 0.5f))
			{
				fadeOut = false;
				// With an empty loadLevel the overlay stops at half and no level loads.
				if (loadLevel != string.Empty)
				{
					Application.LoadLevel(loadLevel);
				}
			}
		}
		if (((Input.GetButtonDown("p1jump") || Input.GetMouseButtonDown(0)) || Input.GetKeyDown("space")) && loadLevel != string.Empty)
		{
			fadeIn = false;
			fadeOut = true;
		}
	}

	/// <summary>
	/// The menu hands the level to load: the overlay fades back to half, then loads it.
	/// </summary>
	public virtual void fadeToLoad(string level)
	{
		loadLevel = level;
		fadeIn = false;
		fadeOut = true;
	}

	public virtual IEnumerator doFadeOut()
	{
		yield return new WaitForSeconds(delayTime);
		if (loadLevel != string.Empty)
		{
			fadeOut = true;
		}
	}

	public virtual void Main()
	{
	}
}
