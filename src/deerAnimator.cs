/*
 * Swaps the renderer's texture through frame arrays: idle frames when the x speed is zero, walk
 * frames when it is above 0.1, at a rate scaled by speed. counter accumulates elapsed frame time
 * and i is the next frame index; both go back to zero once counter passes the end of the array.
 * After each idle cycle, canIdle stays false until the resetIdle coroutine restores it.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class deerAnimator : MonoBehaviour
{
	public bool canWalk = true;
	public float frameRate = 8f;
	public Texture[] idleTextures;
	public Texture[] walkTextures;
	private CharacterController controller;
	private float counter;
	private int i;
	private bool canIdle = true;

    public virtual void Start()
    {
        controller = (CharacterController) GetComponent(typeof(CharacterController));
    }

	public virtual void Update()
	{
		// Only horizontal velocity counts, made non-negative on the next lines, so walking left or
		// right animates the same way.
		var speed = controller.velocity.x;
		if (!(speed >= 0))
		{
			speed *= -1;
		}
		if (canWalk)
		{
			// Walk frames advance with speed, e.g. speed 4 and frameRate 8 add 16 per second.
			counter += Time.deltaTime * speed * (frameRate / 2);
			if ((speed == 0) && canIdle)
			{
				counter += Time.deltaTime * frameRate;
				if (!(counter >= idleTextures.Length - 1) && !(counter <= i))
				{
					renderer.material.mainTexture = idleTextures[i];
					i++;
				}
				if (!(counter <= idleTextures.Length - 1))
				{
					counter = 0;
					i = 0;
					canIdle = false;
					StartCoroutine(resetIdle());
				}
			}
			if (!(speed <= 0.1f))
			{
				if (!(counter >= walkTextures.Length) && !(counter <= i))
				{
					// i only moves on when the texture actually changes, so a frame already shown
					// is not skipped.
					if (renderer.material.mainTexture != walkTextures[i])
					{
						renderer.material.mainTexture = walkTextures[i];
						i++;
					}
				}
				if (!(counter <= walkTextures.Length))
				{
					counter = 0;
					i = 0;
				}
			}
		}
		else
		{
			if (canIdle)
			{
				counter += Time.deltaTime * frameRate;
				if (!(counter >= idleTextures.Length - 1) && !(counter <= i))
				{
					renderer.material.mainTexture = idleTextures[i];
					i++;
				}
				if (!(counter <= idleTextures.Length - 1))
				{
					counter = 0;
					i = 0;
					canIdle = false;
					StartCoroutine(resetIdle());
				}
			}
		}
	}

	public virtual void finished()
	{
		canWalk = true;
	}

	public virtual IEnumerator resetIdle()
	{
		// The pause between idle cycles is random, from 1.5 to 4 seconds.
		var idleTime = UnityEngine.Random.Range(1.5f, 4f);
		yield return new WaitForSeconds(idleTime);
		canIdle = true;
	}

	public virtual void Main()
	{
	}
}
