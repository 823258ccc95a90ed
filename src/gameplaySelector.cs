/*
 * Runs a six-slot item bar. Number keys, the bumper buttons or switchAssign pick the active slot
 * and move the selector highlight over it, and the power button sends that slot's stored item to
 * the Player object. updateSlotId fills the parallel slotId and slotAmount lists and the count
 * labels. Three seconds after the last slot change the bar slides down toward y -0.1, and resetBar
 * brings it back. Start creates both lists and finds the player, so it must run before Update or
 * updateSlotId.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class gameplaySelector : MonoBehaviour
{
	public GUITexture selector;

	public GUITexture[] slots;

	public GUIText[] amounts;

	public GUITexture mobilePowerButton;

	/// <summary>
	/// assignSlot runs from 1 to 6, and every array lookup subtracts one.
	/// </summary>
	private int assignSlot;

	private float counter;

	private float goTime;

	/// <summary>
	/// Both lists are indexed 0 to 5, one entry per slot, and Start fills each with six zeros.
	/// </summary>
	private Array slotId;

	private Array slotAmount;

	private GameObject player;

	private int reincarnationType;

	private bool canUsePower;

	private bool mobilePositionState;

	public gameplaySelector()
	{
		assignSlot = 1;
		canUsePower = true;
		mobilePositionState = true;
	}

	public virtual void Start()
	{
		slotId = new Array();
		slotId.Add(0, 0, 0, 0, 0, 0);
		slotAmount = new Array();
		slotAmount.Add(0, 0, 0, 0, 0, 0);
		player = GameObject.Find("Player");
		reincarnationType = PlayerPrefs.GetInt("reincarnationType");
	}

	public virtual void Update()
	{
		// Slot and power input is read only when timeScale is exactly 1.
		if (Time.timeScale == 1)
		{
			// The power fires only when the saved reincarnationType is 0 and playerIsToad is not
			// holding canUsePower off.
			if (((Input.GetButtonDown("key1power") || Input.GetButtonDown("p1power")) && reincarnationType == 0) && canUsePower)
			{
				// Sends the Vector2 (slot number, item id) to checkAssignType on Player and its
				// children, and the id is unboxed as the float that updateSlotId stored.
				player.BroadcastMessage("checkAssignType", new Vector2(assignSlot, RuntimeServices.UnboxSingle(slotId[assignSlot - 1])), SendMessageOptions.DontRequireReceiver);
			}
			if (Input.GetKeyDown("1"))
			{
				assignSlot = 1;
				Vector3 position = selector.transform.position;
				position.x = slots[0].transform.position.x;
				selector.transform.position = position;
				resetBar();
			}
			if (Input.GetKeyDown("2"))
			{
				assignSlot = 2;
				Vector3 position = selector.transform.position;
				position.x = slots[1].transform.position.x;
				selector.transform.position = position;
				resetBar();
			}
			if (Input.GetKeyDown("3"))
			{
				assignSlot = 3;
				Vector3 position = selector.transform.position;
				position.x = slots[2].transform.position.x;
				selector.transform.position = position;
				resetBar();
			}
			if (Input.GetKeyDown("4"))
			{
				assignSlot = 4;
				Vector3 position = selector.transform.position;
				position.x = slots[3].transform.position.x;
				selector.transform.position = position;
				resetBar();
			}
			if (Input.GetKeyDown("5"))
			{
				assignSlot = 5;
				Vector3 position = selector.transform.position;
				position.x = slots[4].transform.position.x;
				selector.transform.position = position;
				resetBar();
			}
			if (Input.GetKeyDown("6"))
			{
				assignSlot = 6;
				Vector3 position = selector.transform.position;
				position.x = slots[5].transform.position.x;
				selector.transform.position = position;
				resetBar();
			}
			if (Input.GetButtonDown("p1leftbumper") || Input.GetButtonDown("key1barleft"))
			{
				// At slot 1 the selector stays put, but resetBar still runs and brings the bar
				// back up.
				if (assignSlot > 1)
				{
					assignSlot--;
					Vector3 position = selector.transform.position;
					position.x = slots[assignSlot - 1].transform.position.x;
					selector.transform.position = position;
				}
				resetBar();
			}
			if (Input.GetButtonDown("p1rightbumper") || Input.GetButtonDown("key1barright"))
			{
				if (assignSlot < 6)
				{
					assignSlot++;
					Vector3 position = selector.transform.position;
					position.x = slots[assignSlot - 1].transform.position.x;
					selector.transform.position = position;
				}
				resetBar();
			}
		}
		counter += Time.deltaTime;
		// Past 3 seconds goTime grows, and the lerp factor reaches 1 one second later, which
		// leaves y at exactly -0.1.
		if (counter > 3f)
		{
			goTime += Time.deltaTime;
			Vector3 position = transform.position;
			position.y = Mathf.Lerp(transform.position.y, -0.1f, goTime);
			transform.position = position;
		}
		// The mobile power button copies the selected slot's icon every frame.
		mobilePowerButton.texture = slots[assignSlot - 1].texture;
	}

	public virtual void resetBar()
	{
		Vector3 position = transform.position;
		// 0.045 is the shown height, and zeroing both timers restarts the three-second wait.
		position.y = 0.045f;
		transform.position = position;
		counter = 0f;
		goTime = 0f;
	}

	public virtual void updateSlotId(Vector3 param)
	{
		// Here param.x is a 0-based slot index, unlike assignSlot, while param.y holds the item id
		// and param.z the count.
		slotId[(int)param.x] = param.y;
		slotAmount[(int)param.x] = param.z;
		// A count of 1 or less clears the label, so a single item shows no number and three items
		// show "3".
		if (param.z > 1)
		{
			amounts[(int)param.x].guiText.text = slotAmount[(int)param.x].ToString();
		}
		else
		{
			amounts[(int)param.x].guiText.text = null;
		}
	}

	/// <summary>
	/// The names slot1 to slot6 select the same slots as keys 1 to 6, and any other name changes
	/// nothing.
	/// </summary>
	public virtual void switchAssign(string name)
	{
		if (name == "slot1")
		{
			assignSlot = 1;
			Vector3 position = selector.transform.position;
			position.x = slots[0].transform.position.x;
			selector.transform.position = position;
			resetBar();
		}
		if (name == "slot2")
		{
			assignSlot = 2;
			Vector3 position = selector.transform.position;
			position.x = slots[1].transform.position.x;
			selector.transform.position = position;
			resetBar();
		}
		if (name == "slot3")
		{
			assignSlot = 3;
			Vector3 position = selector.transform.position;
			position.x = slots[2].transform.position.x;
			selector.transform.position = position;
			resetBar();
		}
		if (name == "slot4")
		{
			assignSlot = 4;
			Vector3 position = selector.transform.position;
			position.x = slots[3].transform.position.x;
			selector.transform.position = position;
			resetBar();
		}
		if (name == "slot5")
		{
			assignSlot = 5;
			Vector3 position = selector.transform.position;
			position.x = slots[4].transform.position.x;
			selector.transform.position = position;
			resetBar();
		}
		if (name == "slot6")
		{
			assignSlot = 6;
			Vector3 position = selector.transform.position;
			position.x = slots[5].transform.position.x;
			selector.transform.position = position;
			resetBar();
		}
	}

	public virtual IEnumerator playerIsToad()
	{
		// The power button stays blocked for ten seconds.
		canUsePower = false;
		yield return new WaitForSeconds(10f);
		canUsePower = true;
	}

	public virtual void dropItemBar()
	{
		mobilePositionState = false;
	}

	public virtual void recoverItemBar()
	{
		mobilePositionState = true;
	}

	public virtual void Main()
	{
	}
}
