/*
 * Draws a deer HUD with health, hunger and energy bars and an experience icon. Each bar method
 * takes a value on a 0 to 10 scale and stretches its bar out from a fixed left edge. Update
 * refills energy by one point per second until it reaches 10. updateExp sets the texture on this
 * object's own GUITexture by experience band, and at the top band it starts resetExp, which drops
 * experience back to zero a second later.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class deerGuiManager : MonoBehaviour
{
	public GUITexture healthBar;

	public GUITexture hungerBar;

	public GUITexture energyBar;

	public Texture[] invTextures;

	private float healthAmount;

	private float hungerAmount;

	private float energyAmount;

	private int expAmount;

	private float energyCounter;

	public deerGuiManager()
	{
		healthAmount = 10f;
		hungerAmount = 10f;
		energyAmount = 10f;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		// While energy is below 10, deltaTime builds up, and each full second adds one point and
		// redraws the bar, so refilling from 7 takes about three seconds.
		if (!(energyAmount >= 10f))
		{
			energyCounter += Time.deltaTime;
			if (energyCounter >= 1f)
			{
				energyCounter = 0f;
				energyAmount++;
				updateEnergy(energyAmount);
			}
		}
		else
		{
			// An overshoot is clamped back to 10 here without redrawing the bar.
			energyAmount = 10f;
		}
	}

	public virtual void updateHealth(int health)
	{
		healthAmount = health;
		if (healthAmount >= 0)
		{
			Vector3 localScale = healthBar.transform.localScale;
			// Scale x is value / 10, so 10 gives the full width 1 and 4 gives 0.4.
			localScale.x = healthAmount / 10;
			healthBar.transform.localScale = localScale;
			Vector3 localPosition = healthBar.transform.localPosition;
			// The centre goes half the width right of 0.215, so a width of 0.4 puts it at 0.415
			// and the bar grows rightward from 0.215.
			localPosition.x = 0.215f + healthBar.transform.localScale.x / 2;
			healthBar.transform.localPosition = localPosition;
		}
		else
		{
			// A negative value collapses the bar to zero width at 0.215 instead of giving it a
			// negative scale.
			Vector3 localScale = healthBar.transform.localScale;
			localScale.x = 0;
			healthBar.transform.localScale = localScale;
			Vector3 localPosition = healthBar.transform.localPosition;
			localPosition.x = 0.215f;
			healthBar.transform.localPosition = localPosition;
		}
	}

	public virtual void updateHunger(float hunger)
	{
		hungerAmount = hunger;
		if (hungerAmount >= 0)
		{
			Vector3 localScale = hungerBar.transform.localScale;
			localScale.x = hungerAmount / 10;
			hungerBar.transform.localScale = localScale;
			Vector3 localPosition = hungerBar.transform.localPosition;
			localPosition.x = 0.215f + hungerBar.transform.localScale.x / 2;
			hungerBar.transform.localPosition = localPosition;
		}
		else
		{
			Vector3 localScale = hungerBar.transform.localScale;
			localScale.x = 0;
			hungerBar.transform.localScale = localScale;
			Vector3 localPosition = hungerBar.transform.localPosition;
			localPosition.x = 0.215f;
			hungerBar.transform.localPosition = localPosition;
		}
	}

	public virtual void updateEnergy(float energy)
	{
		energyAmount = energy;
		if (energyAmount >= 0)
		{
			Vector3 localScale = energyBar.transform.localScale;
			localScale.x = energyAmount / 10;
			energyBar.transform.localScale = localScale;
			Vector3 localPosition = energyBar.transform.localPosition;
			localPosition.x = 0.215f + energyBar.transform.localScale.x / 2;
			energyBar.transform.localPosition = localPosition;
		}
		else
		{
			Vector3 localScale = energyBar.transform.localScale;
			localScale.x = 0;
			energyBar.transform.localScale = localScale;
			Vector3 localPosition = energyBar.transform.localPosition;
			localPosition.x = 0.215f;
			energyBar.transform.localPosition = localPosition;
		}
	}

	/// <summary>
	/// Picks one of ten icons by experience, with band widths scaled by deerType + 1. For deerType
	/// 1, bandScale is 2, so exp 30 falls in 24 to 44 and shows icon 1. Reaching 100 * bandScale shows the last
	/// icon and starts a reset.
	/// </summary>
	public virtual void updateExp(int exp)
	{
		// The value comes from saved preferences, and a missing key reads as 0, which gives
		// bandScale 1 and the bands 0-11, 12-22 and so on up to 100.
		int bandScale = PlayerPrefs.GetInt("deerType");
		bandScale++;
		// A deerType of 4 or higher gives a bandScale of 5 or more, which leaves both the icon and
		// the stored experience unchanged.
		if (bandScale < 5)
		{
			expAmount = exp;
			// Each band has integer bounds: for bandScale 2, exp 23 lies between 22 and 24 and matches
			// no band, so the icon keeps its old texture.
			if (expAmount >= 0 * bandScale && expAmount <= 11 * bandScale)
			{
				guiTexture.texture = invTextures[0];
			}
			if (expAmount >= 12 * bandScale && expAmount <= 22 * bandScale)
			{
				guiTexture.texture = invTextures[1];
			}
			if (expAmount >= 23 * bandScale && expAmount <= 33 * bandScale)
			{
				guiTexture.texture = invTextures[2];
			}
			if (expAmount >= 34 * bandScale && expAmount <= 44 * bandScale)
			{
				guiTexture.texture = invTextures[3];
			}
			if (expAmount >= 45 * bandScale && expAmount <= 55 * bandScale)
			{
				guiTexture.texture = invTextures[4];
			}
			if (expAmount >= 56 * bandScale && expAmount <= 66 * bandScale)
			{
				guiTexture.texture = invTextures[5];
			}
			if (expAmount >= 67 * bandScale && expAmount <= 77 * bandScale)
			{
				guiTexture.texture = invTextures[6];
			}
			if (expAmount >= 78 * bandScale && expAmount <= 88 * bandScale)
			{
				guiTexture.texture = invTextures[7];
			}
			if (expAmount >= 89 * bandScale && expAmount <= 99 * bandScale)
			{
				guiTexture.texture = invTextures[8];
			}
			// For bandScale 1, any exp of 100 or more shows the last icon.
			if (expAmount >= 100 * bandScale)
			{
				guiTexture.texture = invTextures[9];
				StartCoroutine_Auto(resetExp());
			}
		}
	}

	public virtual IEnumerator resetExp()
	{
		// Experience is zeroed at once, and one second later updateExp(0) switches the icon back
		// to the first band.
		expAmount = 0;
		yield return new WaitForSeconds(1f);
		updateExp(expAmount);
	}

	public virtual void Main()
	{
	}
}
