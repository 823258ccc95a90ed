/*
 * Hides the cursor after more than 3 seconds without horizontal movement on the mousex axis, and
 * shows it again on any such movement.
 */
using UnityEngine;
using System;

[Serializable]
public class mouseManager : MonoBehaviour
{
	private bool mouseOn= true;
	private float mouseCounter;
		
	
	// Use this for initialization
	public virtual  void  Start ()
	{
	}
	
	// Update is called once per frame
	public virtual  void  Update ()
	{
		
		
		if(mouseOn)
		{		
			mouseCounter +=Time.deltaTime;
			if(mouseCounter > 3)
			{
				Screen.showCursor = false;
				mouseOn = false;
			}
			
		}
		
		if(Input.GetAxis("mousex") > 0 || Input.GetAxis("mousex") < 0)
		{
			if(!mouseOn)
			{
				mouseOn = true;
				Screen.showCursor = true;
			}
				// Any movement restarts the 3-second count, even while the cursor is already
				// visible.
				mouseCounter = 0;
		}
		
	}
	
	public virtual  void  Main ()
	{
	}
}
