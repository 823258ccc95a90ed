/*
 * Shows a heart meter that fills while activated, stepping through five textures one second apart,
 * then spawns a light ray and a baby deer and hides for good. At Start it casts a ray straight
 * down and broadcasts returnId to the parent of whatever it hits, passing itself, and can then
 * receive a block id through receiveId that is handed on to the spawned baby. increase and
 * decrease turn the meter on and off with its particles, renderer and sound.
 */
using System;
using UnityEngine;

[Serializable]
public class heart : MonoBehaviour
{
	public Texture[] textures;
	public GameObject lightRay;
	public GameObject babyDeer;
	public AudioClip heartSound;
	private bool isActivated;
	private bool isFinished;
	private float counter;
	private int blockId;

    public virtual void Start()
    {
        RaycastHit hit;
        hit = new RaycastHit();
        if (Physics.Raycast(transform.position, -transform.up, out hit))
        {
            hit.transform.parent.BroadcastMessage("returnId", gameObject, SendMessageOptions.DontRequireReceiver);
        }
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
				// World scale multiplies parent and child scale, so matching the parent's sign
				// keeps the heart from appearing mirrored.
				if (!(transform.parent.localScale.x >= 0))
				{
					scale = transform.localScale;
					scale.x = -0.75f;
					transform.localScale = scale;
				}
				else
				{
					scale = transform.localScale;
					scale.x = 0.75f;
					transform.localScale = scale;
				}
			}
			if (isActivated)
			{
				counter += Time.deltaTime;
			}
			else
			{
				// When inactive the counter drains back to zero instead of going negative.
				counter -= Time.deltaTime;
				if (!(counter >= 0))
				{
					counter = 0;
				}
			}
			// Each band shows one texture, e.g. counter 2.4 selects textures[2]; at an exact
			// integer no band matches and the previous texture stays.
			if (!(counter <= 0))
			{
				if (!(counter >= 1))
				{
					if (renderer.material.mainTexture != textures[0])
					{
						renderer.material.mainTexture = textures[0];
					}
				}
			}
			if (!(counter <= 1))
			{
				if (!(counter >= 2))
				{
					if (renderer.material.mainTexture != textures[1])
					{
						renderer.material.mainTexture = textures[1];
					}
				}
			}
			if (!(counter <= 2))
			{
				if (!(counter >= 3))
				{
					if (renderer.material.mainTexture != textures[2])
					{
						renderer.material.mainTexture = textures[2];
					}
				}
			}
			if (!(counter <= 3))
			{
				if (!(counter >= 4))
				{
					if (renderer.material.mainTexture != textures[3])
					{
						renderer.material.mainTexture = textures[3];
					}
				}
			}
			if (!(counter <= 4))
			{
				if (!(counter >= 5))
				{
					if (renderer.material.mainTexture != textures[4])
					{
						renderer.material.mainTexture = textures[4];
					}
				}
			}
			// Past 5 seconds the heart completes once; isFinished stops all further updates and
			// messages.
			if (!(counter <= 5))
			{
				Instantiate(lightRay, transform.position, Quaternion.Euler(90, 0, 0));
				spawnBaby();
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
			// Deactivating drops all progress at once, so the fill must run again from zero.
			counter = 0;
		}
	}

	public virtual void receiveId(int theId)
	{
		blockId = theId;
	}

	public virtual void spawnBaby()
	{
		if (babyDeer != null)
		{
			GameObject babyClone;
			// The baby appears half a unit above the parent object, not at the heart.
			babyClone = (GameObject) Instantiate(babyDeer, transform.parent.position + new Vector3(0, 0.5f, 0), Quaternion.Euler(0, 0, 0));
			// A blockId of 0 means no id was received, so nothing is passed on.
			if (blockId != 0)
			{
				babyClone.BroadcastMessage("receiveId", blockId, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public virtual void Main()
	{
	}
}
