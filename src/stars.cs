/*
 * Fades a star layer's alpha toward 0 after doDay and toward 0.5 after doNight, at 1/speed per
 * second. Each call cancels the other mode.
 */
using UnityEngine;

[System.Serializable]
public class stars : MonoBehaviour
{

	public float speed = 32;
	private bool doingDay;
	private bool doingNight;
	public stars()
	{
	}

	public virtual void  Start (){
	}
	
	public virtual void  Update (){
		if (doingDay)
			if (renderer.material.color.a > 0) {
				var color = renderer.material.color;
				color.a = renderer.material.color.a - Time.deltaTime / speed;
				renderer.material.color = color;
			}
		if (doingNight)
			if (renderer.material.color.a < 0.5f) {
				var color = renderer.material.color;
				color.a = renderer.material.color.a + Time.deltaTime / speed;
				renderer.material.color = color;
			}
	}
	
	public virtual void  doNight (){
		doingNight = true;
		doingDay = false;
	}
	
	public virtual void  doDay (){
		doingDay = true;
		doingNight = false;
	}
}
