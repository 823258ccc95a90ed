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

	/// <summary>
	/// Energy refills one point per whole second of play until it reaches 10, and each step redraws
	/// the bar.
	/// </summary>
	public virtual void Update()
	{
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
			// Pins energy at 10 if it was set above the maximum.
			energyAmount = 10f;
		}
	}

	/// <summary>
	/// Scales the bar to health/10 and shifts it by half its width so the left edge stays at 0.215.
	/// Negative input collapses the bar to zero width at that edge.
	/// </summary>
	public virtual void updateHealth(int health)
	{
		healthAmount = health;
		if (healthAmount >= 0)
		{
			// Integer health reaches a float field, so this divides as float: health 7 gives scale
			// 0.7 and x = 0.215 + 0.35 = 0.565.
			Vector3 localScale = healthBar.transform.localScale;
			localScale.x = healthAmount / 10;
			healthBar.transform.localScale = localScale;
			Vector3 localPosition = healthBar.transform.localPosition;
			localPosition.x = 0.215f + healthBar.transform.localScale.x / 2;
			healthBar.transform.localPosition = localPosition;
		}
		else
		{
			Vector3 localScale = healthBar.transform.localScale;
			localScale.x = 0;
			healthBar.transform.localScale = localScale;
			Vector3 localPosition = healthBar.transform.localPosition;
			localPosition.x = 0.215f;
			healthBar.transform.localPosition = localPosition;
		}
	}

	/// <summary>
	/// Same bar layout as updateHealth, driven by hunger on a 0 to 10 scale.
	/// </summary>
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

	/// <summary>
	/// Same bar layout as updateHealth; also stores the value that Update refills from.
	/// </summary>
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
	/// 1, num is 2, so exp 30 falls in 24 to 44 and shows icon 1. Reaching 100 * num shows the last
	/// icon and starts a reset.
	/// </summary>
	public virtual void updateExp(int exp)
	{
		int num = PlayerPrefs.GetInt("deerType");
		num++;
		// deerType 4 or higher leaves the icon unchanged.
		if (num < 5)
		{
			expAmount = exp;
			// Each band has integer bounds: for num 2, exp 23 lies between 22 and 24 and matches
			// no band, so the icon keeps its old texture.
			if (expAmount >= 0 * num && expAmount <= 11 * num)
			{
				guiTexture.texture = invTextures[0];
			}
			if (expAmount >= 12 * num && expAmount <= 22 * num)
			{
				guiTexture.texture = invTextures[1];
			}
			if (expAmount >= 23 * num && expAmount <= 33 * num)
			{
				guiTexture.texture = invTextures[2];
			}
			if (expAmount >= 34 * num && expAmount <= 44 * num)
			{
				guiTexture.texture = invTextures[3];
			}
			if (expAmount >= 45 * num && expAmount <= 55 * num)
			{
				guiTexture.texture = invTextures[4];
			}
			if (expAmount >= 56 * num && expAmount <= 66 * num)
			{
				guiTexture.texture = invTextures[5];
			}
			if (expAmount >= 67 * num && expAmount <= 77 * num)
			{
				guiTexture.texture = invTextures[6];
			}
			if (expAmount >= 78 * num && expAmount <= 88 * num)
			{
				guiTexture.texture = invTextures[7];
			}
			if (expAmount >= 89 * num && expAmount <= 99 * num)
			{
				guiTexture.texture = invTextures[8];
			}
			if (expAmount >= 100 * num)
			{
				guiTexture.texture = invTextures[9];
				StartCoroutine_Auto(resetExp());
			}
		}
	}

	/// <summary>
	/// Zeroes experience at once, then redraws the icon as the first band one second later.
	/// </summary>
	public virtual IEnumerator resetExp()
	{
		expAmount = 0;
		yield return new WaitForSeconds(1f);
		updateExp(expAmount);
	}

	public virtual void Main()
	{
	}
}
