/*
 * Moves a sun, or with invert a moon, through a day/night cycle and keeps its state across loads
 * with PlayerPrefs. Start restores y, goTime and the mode flags from sun- or moon-keyed entries.
 * Update eases y toward 20 by day or -20 by night, scales the body, and saves about once a second.
 * In doDay and doNight, the rising body waits ten seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class sun : MonoBehaviour
{

	public bool invert;
	public bool changeSize = true;
	public float speed = 12000;
	private bool doingDay;
	private bool doingNight;
	private float goTime;
	private float posCounter;
	public sun()
	{
	}

	public virtual void  Start (){
		if (!invert) {
			var savedY = PlayerPrefs.GetFloat("sunPos");
			// A saved y of 0 counts as unsaved, since GetFloat returns 0 for a missing key, so the
			// scene position stays.
			if (savedY != 0) {
				transform.localPosition = new Vector3(transform.localPosition.x, savedY, transform.localPosition.z);
			}
			goTime = PlayerPrefs.GetFloat("sunGoTime");
			var dayBool = PlayerPrefs.GetString("sunDay");
			var nightBool = PlayerPrefs.GetString("sunNight");
			// The flags change only for exactly True or False, the forms bool.ToString writes. A
			// missing key leaves them false.
			if (dayBool == "True")
				doingDay = true;
			if (dayBool == "False")
				doingDay = false;
			if (nightBool == "True")
				doingNight = true;
			if (nightBool == "False")
				doingNight = false;
		} else {
			var savedY = PlayerPrefs.GetFloat("moonPos");
			if (savedY != 0) {
				transform.localPosition = new Vector3(transform.localPosition.x, savedY, transform.localPosition.z);
			}
			goTime = PlayerPrefs.GetFloat("moonGoTime");
			var dayBool = PlayerPrefs.GetString("moonDay");
			var nightBool = PlayerPrefs.GetString("moonNight");
			if (dayBool == "True")
				doingDay = true;
			if (dayBool == "False")
				doingDay = false;
			if (nightBool == "True")
				doingNight = true;
			if (nightBool == "False")
				doingNight = false;
		}
	}
	
	public virtual void  Update (){
		if (doingDay)
			if (Time.timeScale > 0) {
				// Rising, goTime grows by 3 * deltaTime / speed, so at 12000 it needs 4000 seconds
				// to reach 1. Lerping from the current y each frame eases the approach to 20.
				goTime += Time.deltaTime / (speed / 3);
				var newY = Mathf.Lerp(transform.localPosition.y, 20, goTime);
				transform.localPosition = new Vector3(transform.localPosition.x, newY, transform.localPosition.z);
			}
		if (doingNight)
			if (Time.timeScale > 0) {
				goTime -= Time.deltaTime / speed;
				// Setting, goTime falls from 1, and Lerp(-20, y, goTime) pulls y harder toward -20
				// as it drops. At or below 0, Lerp clamps t and returns -20.
				var newY = Mathf.Lerp(-20, transform.localPosition.y, goTime);
				transform.localPosition = new Vector3(transform.localPosition.x, newY, transform.localPosition.z);
			}
		if (changeSize) {
			// The body grows as it sinks: y 20 gives scale 10, y 0 gives 20, and y -20 gives 30.
			var scalar = transform.localPosition.y / -2 + 20;
			transform.localScale = new Vector3(scalar, scalar, 1);
		}
		posCounter += Time.deltaTime;
		// Saving goTime and the flags about once a second lets a reload resume mid-cycle rather
		// than restart.
		if (posCounter > 1) {
			if (!invert) {
				PlayerPrefs.SetFloat("sunPos", transform.localPosition.y);
				PlayerPrefs.SetFloat("sunGoTime", goTime);
				PlayerPrefs.SetString("sunDay", doingDay.ToString());
				PlayerPrefs.SetString("sunNight", doingNight.ToString());
			} else {
				PlayerPrefs.SetFloat("moonPos", transform.localPosition.y);
				PlayerPrefs.SetFloat("moonGoTime", goTime);
				PlayerPrefs.SetString("moonDay", doingDay.ToString());
				PlayerPrefs.SetString("moonNight", doingNight.ToString());
			}
			posCounter = 0;
		}
	}
	
	public virtual IEnumerator  doDay (){
		if (!invert) {
			yield return new WaitForSeconds (10.0f);
			doingDay = true;
			doingNight = false;
			// Rising starts goTime at 0 and setting at 1, so each lerp begins from the current
			// position.
			goTime = 0;
		}
		else {
			doingNight = true;
			doingDay = false;
			goTime = 1;
		}
	}
	
	public virtual IEnumerator  doNight (){
		if (!invert) {
			doingNight = true;
			doingDay = false;
			goTime = 1;
		}
		else {
			yield return new WaitForSeconds (10.0f);
			doingDay = true;
			doingNight = false;
			goTime = 0;
		}
	}
}
