/*
 * Tracks the player's health, hunger, energy and experience, saving each change to PlayerPrefs and
 * pushing it to the GUI bars by message. Start loads the saved values and delays vulnerability,
 * and Update runs the timers for hunger, energy refill, regeneration, starvation and buffs. Other
 * scripts send messages to OnDamage, the attack and item methods, and the food, health and
 * experience methods. doDeath either uses a stored life essence to revive in place, or ends the
 * life and picks the next step from the babies, karma and saved flags.
 */
using UnityEngine;
using System.Collections;

public class playerHealth : MonoBehaviour 
{
	public int health = 10;			
	public float hunger = 10;			
	public float energy = 10;
	public int experience;
	
	public GUITexture essenceFader;
	
	public AudioClip deathSound;
	
	private GameObject gui;
	
	private float hungerCounter;
	private float energyCounter;
	private float healthCounter;
	private float regenCounter;
	private float defenseCounter;
	private float guiCounter;
	private float hazelCounter;
	
	private bool isDead;
	private bool isAttacking;
	private bool canGetHurt;
	private bool healthRegening;
	private bool usingHazel;
	private bool guiOn;
	private bool highDefense;
	
	private bool inSpikes;
	
	private GameObject cam;
	
	/// <summary>
	/// Runs as a coroutine, so the player cannot be hurt for about five seconds after load (0.2
	/// plus 4.8 seconds, plus 0.1 more after a spikes teleport).
	/// </summary>
	IEnumerator Start()
	{	
		gui = GameObject.Find("GUI/Bars");
		
		cam = GameObject.Find("001 - Camera/Gameplay Camera");
		
		health = PlayerPrefs.GetInt("health");
		hunger = PlayerPrefs.GetFloat("hunger");
		energy = PlayerPrefs.GetFloat("energy");
		experience = PlayerPrefs.GetInt("experience");
		
		gui.SendMessage("updateHealth", health, SendMessageOptions.DontRequireReceiver);
		gui.SendMessage("updateHunger", hunger, SendMessageOptions.DontRequireReceiver);
		gui.SendMessage("updateEnergy", energy, SendMessageOptions.DontRequireReceiver);
		gui.SendMessage("updateExp", experience, SendMessageOptions.DontRequireReceiver);
		
		yield return new WaitForSeconds(0.2f);
		
		// A spikes death saved this flag so the reloaded player is moved out of the spikes before
		// play resumes.
		if(PlayerPrefs.GetInt("killedInSpikes") == 1)
		{
			// Teleport player
			BroadcastMessage("teleport", SendMessageOptions.DontRequireReceiver);
			yield return new WaitForSeconds(0.1f);
			PlayerPrefs.SetInt("killedInSpikes", 0);
		}
		
		yield return new WaitForSeconds(4.8f);
		
		canGetHurt = true;
	}
	
	void Update () 
	{
		if(usingHazel)
		{
			hazelCounter += Time.deltaTime;
			if(hazelCounter > 20)
				usingHazel = false;
		}
		
		// Hunger
		if(hunger != 0)
		{
			hungerCounter += Time.deltaTime;
			if(hungerCounter > 30/2.5f)
			{
				hunger --;
				if(hunger < 0)
					hunger = 0;
				gui.SendMessage("updateHunger", hunger, SendMessageOptions.DontRequireReceiver);
				PlayerPrefs.SetFloat("hunger", hunger);
				hungerCounter = 0;
			}
		}
		
		// Energy
		if(energy < 10)
		{
			energyCounter += Time.deltaTime;
			if(energyCounter >= 1)
            {
                energyCounter = 0;
                energy += 1;
				BroadcastMessage("energyAmount", energy, SendMessageOptions.DontRequireReceiver);
				PlayerPrefs.SetFloat("energy", energy);
            }
		}
		
		// Health/Regeneration
		if(hunger != 0 && health != 10 || healthRegening)
		{
			if(healthRegening)
				healthCounter += Time.deltaTime * 2;
			else
            	healthCounter += (Time.deltaTime/15) * hunger;
			if(healthCounter > 1)
			{
				healthCounter = 0;
				health ++;
				if(health > 10)
					health = 10;
				gui.SendMessage("updateHealth", health, SendMessageOptions.DontRequireReceiver);
				PlayerPrefs.SetInt("health", health);
			}
		}
		
		// Starvation
		if(hunger <= 0)
		{
			healthCounter += Time.deltaTime / 10;
			if(healthCounter > 1)
				OnDamage(1);
		}
		
		// Death / Fall Pit
		if(transform.position.y < -500 && !isDead)
		{
			isDead = true;
			StartCoroutine(doDeath());
		}
		
		// Timer stuff
		if(healthRegening)
		{
			regenCounter += Time.deltaTime;
			if(regenCounter > 30)
				healthRegening = false;
		}
		if(highDefense)
		{
			defenseCounter += Time.deltaTime;
			if(defenseCounter > 30)
				highDefense = false;
		}
	}
	
	/// <summary>
	/// Hurt Player
	/// </summary>	
	public virtual void OnDamage(int amount)
	{
		// Hits are ignored during the 0.3 second attack window and during the grace period. Hazel
		// blocks the health loss, yet the shake, GUI update and counter reset still happen.
		if(!isAttacking && canGetHurt)
		{
			if(!highDefense)
			{
				if(!usingHazel)
					health -= amount;
						
			}
			else
			{
				// The int Range excludes its upper bound, so this yields 0 or 1 and high defense
				// blocks about half the hits.
				int decision = Random.Range(0, 2);
				if(decision == 1 && !usingHazel)
					health -= amount;			
			}
			cam.BroadcastMessage("startShaking", 0.25f, SendMessageOptions.DontRequireReceiver);
			gui.SendMessage("updateHealth", health, SendMessageOptions.DontRequireReceiver);
			PlayerPrefs.SetInt("health", health);
			healthCounter = 0;
			if(health <= 0)
				StartCoroutine(doDeath());
		}		
	}
	
	/// <summary>
	/// Dash
	/// </summary>
	public virtual void dashed()
	{
		StartCoroutine(attack());
		doEnergy(3);
	}
	
	/// <summary>
	/// Attack
	/// </summary>
	public virtual void smallAttack()
	{
		StartCoroutine(attack());
		doEnergy(2);
	}
	
	/// <summary>
	/// Charge
	/// </summary>
	public virtual void attacked()
	{
		StartCoroutine(attack());
		doEnergy(3);
	}
	
	/// <summary>
	/// Razor Hoof
	/// </summary>	
	public virtual void razorHoof()
	{
		StartCoroutine(attack());
		doEnergy(2);
	}
	
	/// <summary>
	/// Energy is subtracted without a lower bound; both the GUI and the child components receive
	/// the new value.
	/// </summary>
	public virtual void doEnergy(float amount)
	{
		energy -= amount;
		gui.SendMessage("updateEnergy", energy, SendMessageOptions.DontRequireReceiver);
		BroadcastMessage("energyAmount", energy, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void returnEnergy()
	{
		SendMessage("powerWithEnergy", energy, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Dies!
	/// </summary>	
	public virtual IEnumerator doDeath()
	{
		audio.PlayOneShot(deathSound);

		// With no saved life essence the death is final.
		if(PlayerPrefs.GetInt("lifeEssence") == 0)
		{
			GameObject music = GameObject.Find("Music");
			music.SendMessage("musicFade");
			
			GameObject[] babies = GameObject.FindGameObjectsWithTag("Friendly");
			float xDist =0;
            GameObject furthestBaby = null;
			// Picks the babyDeer with the greatest x; xDist starts at 0, so babies at x of 0 or
			// less are never chosen.
			for(int i = 0; i < babies.Length;i++)
			{
				if(babies[i].name=="babyDeer"){
                    if (babies[i].transform.position.x > xDist)
                    {
                        xDist = babies[i].transform.position.x;
                        furthestBaby = babies[i];
                    }
				}
			}
			
			BroadcastMessage("died", SendMessageOptions.DontRequireReceiver);
			
			// Resets the saved stats so the next life starts as deer type 0 with full bars and no
			// experience.
			PlayerPrefs.SetInt("deerType", 0);
			PlayerPrefs.SetInt("health", 10);
			PlayerPrefs.SetFloat("hunger", 10f);
			PlayerPrefs.SetFloat("energy", 10f);
			PlayerPrefs.SetInt("experience", 0);
			
			GameObject fader = GameObject.Find("GUI/Fader");
            if (furthestBaby != null)
            {
                furthestBaby.BroadcastMessage("setBlock", SendMessageOptions.DontRequireReceiver);
				fader.SendMessage("doFade", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                // Check karma to see if punishment is due
                float darkKarma = PlayerPrefs.GetFloat("darkKarma");
                float lightKarma = PlayerPrefs.GetFloat("lightKarma");
                // For example, dark 8 and light 2 give 0.8, which exceeds 0.75. With both at zero
                // the result is NaN, the comparison is false and the delete path runs.
                float karmaDif = darkKarma / (darkKarma + lightKarma);
                // Punishment applies only when a last kill is saved and no reincarnation type has
                // been set yet.
                if (karmaDif > 0.75f && PlayerPrefs.GetInt("lastKill")!=0 && PlayerPrefs.GetInt("reincarnationType") == 0)
                {
                    // Player shall be punished!
                    PlayerPrefs.SetInt("reincarnationType", PlayerPrefs.GetInt("lastKill"));
                    fader.SendMessage("doPunishFade", SendMessageOptions.DontRequireReceiver);
                }
                else
                { 
                    fader.SendMessage("doDeleteFade", SendMessageOptions.DontRequireReceiver);
                    // Delete playerBlock
                    PlayerPrefs.SetInt("playerBlock",-1);
                }
            }
			// Stops Update so hunger, regen and fall checks no longer run, and hits no longer hurt.
			enabled = false;
			canGetHurt = false;
		}
		else
		{
			// Revival path: consumes the essence, refills health and food, and fades the essence
			// overlay in and out before control returns.
			canGetHurt = false;
			BroadcastMessage("fakeDeath", SendMessageOptions.DontRequireReceiver);
			essenceFader.SendMessage("fadeIn", SendMessageOptions.DontRequireReceiver);
			yield return new WaitForSeconds(2);
			// inSpikes comes from the trigger callbacks and moves the player out before revival so
			// the spikes do not hit again.
			if(inSpikes)
				BroadcastMessage("teleport", SendMessageOptions.DontRequireReceiver);
			BroadcastMessage("showHead", SendMessageOptions.DontRequireReceiver);
			gotHealth(10);
			gotFood(10);
			PlayerPrefs.SetInt("lifeEssence", 0);
			
			yield return new WaitForSeconds(1);
			essenceFader.SendMessage("fadeOut", SendMessageOptions.DontRequireReceiver);
			yield return new WaitForSeconds(1.5f);
			BroadcastMessage("resumeLife", SendMessageOptions.DontRequireReceiver);
			PlayerPrefs.SetInt("killedInSpikes", 0);
			canGetHurt = true;
			// Clearing isDead lets the fall pit check trigger death again.
			isDead = false;
		}
	}
	
	/// <summary>
	/// Got Food!
	/// </summary>
	public virtual void gotFood(int amount)
	{
		hunger += amount;
		if(hunger > 10)
			hunger = 10;
		// Eating restarts the 12 second hunger countdown. Hunger is not saved to PlayerPrefs here.
		hungerCounter = 0;
		gui.SendMessage("updateHunger", hunger, SendMessageOptions.DontRequireReceiver);
		BroadcastMessage("eatAnimation", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Got Experience!
	/// </summary>
	public virtual void gotExp(int amount)
	{
		experience += amount;
		gui.SendMessage("updateExp", experience, SendMessageOptions.DontRequireReceiver);
		PlayerPrefs.SetInt("experience", experience);
		// The threshold is 100 times (deerType + 1): type 0 needs 100, type 3 needs 400, and type
		// 4 gives deer 5, so it no longer grows. Growing resets experience to 0.
		int deer = PlayerPrefs.GetInt("deerType");
		deer ++;
		if(experience >= 100 * deer && deer < 5)
		{
			BroadcastMessage("growUp", SendMessageOptions.DontRequireReceiver);
			experience = 0;
			PlayerPrefs.SetInt("experience", experience);
		}
	}
	
	/// <summary>
	/// Got Health!
	/// </summary>
	public virtual void gotHealth(int amount)
	{
		health += amount;
		if(health > 10)
			health = 10;
		gui.SendMessage("updateHealth", health, SendMessageOptions.DontRequireReceiver);
		PlayerPrefs.SetInt("health", health);
	}
	
	public virtual void OnTriggerStay(Collider other)
	{
		if(other.tag == "spikes")
			inSpikes = true;
	}
	public virtual void OnTriggerExit(Collider other)
	{
		if(other.tag == "spikes")
			inSpikes = false;
	}
	
	
	/// <summary>
	/// Sets the window during which OnDamage ignores hits; each of the four attack moves starts it.
	/// </summary>
	public virtual IEnumerator attack()
	{
		isAttacking = true;
		yield return new WaitForSeconds(0.3f);
		isAttacking = false;
	}
	
	public virtual void usedHoneycomb()
	{
		healthRegening = true;
		regenCounter = 0;
	}
	
	public virtual void usedHazel()
	{
		usingHazel = true;
		hazelCounter = 0;
	}
	
	public virtual void usedPinecone()
	{
		highDefense = true;
		defenseCounter = 0;
	}
}
