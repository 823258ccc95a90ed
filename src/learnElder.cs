/*
 * Shows a learning meter above an elder and grants that elder's skill when it completes, or
 * immediately when doLearn arrives. The meter fills at three times real time through six textures,
 * so about 2 seconds of activation finishes it. learnedSkill records quest progress and the power
 * flag in PlayerPrefs, shows a learn icon at the elder's screen position and a text caption, sends
 * finished to this object and its ancestors, tells target addPower and tells the GUI object to
 * refresh skills. target is expected to arrive earlier through a playerTarget message.
 */
using System;
using UnityEngine;

[Serializable]
public class learnElder : MonoBehaviour
{
	public bool firstElder;
	public bool secondElder;
	public bool thirdElder;
	public bool fourthElder;
	public int questId;
	public int questStage;
	public Texture[] textures;
	public GameObject lightRay;
	public GUIText learnText;
	public GUITexture learnGUI;
	public AudioClip heartSound;
	private bool isActivated;
	private bool isFinished;
	private float counter;
	private GameObject target;

    public virtual void Start()
    {
        // Starts hidden and inactive until increase is called.
        decrease();
    }

	public virtual void Update()
	{
		if (!isFinished)
		{
			{
				var pos = transform.position;
				Vector3 scale;
				pos.z = -0.5f;
				transform.position = pos;
				if (!(transform.parent.localScale.x >= 0))
				{
					scale = transform.localScale;
					scale.x = -0.25f;
					transform.localScale = scale;
				}
				else
				{
					scale = transform.localScale;
					scale.x = 0.25f;
					transform.localScale = scale;
				}
			}
			if (isActivated)
			{
				// Triple rate: counter reaches 6 after 2 seconds active, versus 6 seconds to drain
				// back to zero.
				counter += Time.deltaTime * 3;
			}
			else
			{
				counter -= Time.deltaTime;
				if (!(counter >= 0))
				{
					counter = 0;
				}
			}
			// Same banding as the heart: counter 4.5 shows textures[4], and exact integers keep
			// the previous texture.
			if (!(counter <= 0))
			{
				if (!(counter >= 1))
				{
					if (renderer.material.mainTexture != textures[0])
						renderer.material.mainTexture = textures[0];
				}
			}
			if (!(counter <= 1))
			{
				if (!(counter >= 2))
				{
					if (renderer.material.mainTexture != textures[1])
						renderer.material.mainTexture = textures[1];
				}
			}
			if (!(counter <= 2))
			{
				if (!(counter >= 3))
				{
					if (renderer.material.mainTexture != textures[2])
						renderer.material.mainTexture = textures[2];
				}
			}
			if (!(counter <= 3))
			{
				if (!(counter >= 4))
				{
					if (renderer.material.mainTexture != textures[3])
						renderer.material.mainTexture = textures[3];
				}
			}
			if (!(counter <= 4))
			{
				if (!(counter >= 5))
				{
					if (renderer.material.mainTexture != textures[4])
						renderer.material.mainTexture = textures[4];
				}
			}
			if (!(counter <= 5))
			{
				if (!(counter >= 6))
				{
					if (renderer.material.mainTexture != textures[5])
						renderer.material.mainTexture = textures[5];
				}
			}
			if (!(counter <= 6))
			{
				Instantiate(lightRay, transform.position, Quaternion.Euler(90, 0, 0));
				learnedSkill();
				particleSystem.Stop();
				renderer.enabled = false;
				isFinished = true;
			}
		}
	}

	public virtual void increase()
	{
		if (!isFinished)
		{
			isActivated = true;
			particleSystem.Play();
			renderer.enabled = true;
			audio.PlayOneShot(heartSound);
		}
	}

	public virtual void decrease()
	{
		if (!isFinished)
		{
			isActivated = false;
			particleSystem.Stop();
			renderer.enabled = false;
			counter = 0;
		}
	}

	public virtual void playerTarget(GameObject tg)
	{
		target = tg;
	}

	public virtual void doLearn()
	{
		var canLearn = true;
		// A skill already stored as learned blocks granting it again, so the meter stays
		// untouched.
		if ((firstElder) && (PlayerPrefs.GetInt("jumpPower") == 1)) canLearn = false;
		if ((secondElder) && (PlayerPrefs.GetInt("dashPower") == 1)) canLearn = false;
		if ((thirdElder) && (PlayerPrefs.GetInt("razorPower") == 1)) canLearn = false;
		if ((fourthElder) && (PlayerPrefs.GetInt("antlerPower") == 1)) canLearn = false;

		if (canLearn)
		{
			Instantiate(lightRay, transform.position, Quaternion.Euler(90, 0, 0));
			learnedSkill();
			particleSystem.Stop();
			renderer.enabled = false;
			isFinished = true;
		}
	}

	public virtual void learnedSkill()
	{
		PlayerPrefs.SetInt("questNum", questId);
		PlayerPrefs.SetInt("questStage", questStage);
		var used = false;
		// An ancestor's finished handler runs here; on an elderDeer it disables further talking.
		SendMessageUpwards("finished", SendMessageOptions.DontRequireReceiver);
		var cam = GameObject.Find("001 - Camera/Gameplay Camera");
		var screenPos = cam.camera.WorldToScreenPoint(transform.position);
		// WorldToScreenPoint returns pixels; dividing by the screen size gives 0 to 1 positions,
		// with z cleared.
		screenPos.x = screenPos.x / Screen.width;
		screenPos.y = screenPos.y / Screen.height;
		screenPos.z = 0;
		Instantiate(learnGUI, screenPos, Quaternion.Euler(0, 0, 0));
		// The caption is placed at bottom centre, 15 percent up the screen.
		var learnedText = (GUIText) Instantiate(learnText, new Vector3(0.5f, 0.15f, 0), Quaternion.Euler(0, 0, 0));
		// used makes only the first set flag apply if several are set.
		if (firstElder && !used)
		{
			learnedText.guiText.text = "Learned Double Jump";
			PlayerPrefs.SetInt("jumpPower", 1);
			used = true;
		}
		if (secondElder && !used)
		{
			learnedText.guiText.text = "Learned Dash";
			PlayerPrefs.SetInt("dashPower", 1);
			used = true;
		}
		if (thirdElder && !used)
		{
			learnedText.guiText.text = "Learned Razor Hoof";
			PlayerPrefs.SetInt("razorPower", 1);
			used = true;
		}
		if (fourthElder && !used)
		{
			learnedText.guiText.text = "Learned Piercing Antler";
			PlayerPrefs.SetInt("antlerPower", 1);
			used = true;
		}
		// target must have been set by playerTarget before this point.
		target.SendMessage("addPower", SendMessageOptions.DontRequireReceiver);
		var gui = GameObject.Find("GUI");
		gui.BroadcastMessage("updateSkills", SendMessageOptions.DontRequireReceiver);
	}

	public virtual void alreadyUsed()
	{
		// An already used meter still forwards finished, so its elder stops offering dialogue.
		SendMessageUpwards("finished", SendMessageOptions.DontRequireReceiver);
	}

	public virtual void Main()
	{
	}
}
