/*
 * Makes a GUI texture act as a main-menu button. OnMouseEnter and OnMouseExit track hovering, and
 * OnMouseDown darkens the texture. On any left-button release, Update restores the grey and, if
 * the cursor is still over the button, sends the messages chosen by the four flags to the menu and
 * options objects.
 */
using UnityEngine;
using System;

[Serializable]
public class menuButton : MonoBehaviour
{
	public bool continueButton;
	public bool newGameButton;
	public bool optionsButton;
	public bool quitButton;
	public GameObject menu;
	public GameObject options;
	private bool over;
	
	
	public virtual  void  OnMouseEnter ()
	{
		over = true;
	}
	
	
	public virtual  void  OnMouseExit ()
	{
		over = false;	
	}
	
	
	public virtual  void  OnMouseDown ()
	{
		guiTexture.color = new Vector4(.25f,.25f,.25f,1);
		
	}
	
	public virtual  void  Update ()
	{
		if(Input.GetMouseButtonUp(0))
		{
			guiTexture.color = new Vector4(.5f,.5f,.5f,1);
			// If several flags are set on one button, all of their actions fire.
			if(over)
			{
				if(continueButton)
				{
					menu.BroadcastMessage("gotLoadGameButton",SendMessageOptions.DontRequireReceiver);
				}
				
				if(newGameButton)
				{
					menu.BroadcastMessage("gotNewGameButton",SendMessageOptions.DontRequireReceiver);
				}
				
				if(optionsButton)
				{
					menu.BroadcastMessage("turnOffMenu",SendMessageOptions.DontRequireReceiver);
					options.BroadcastMessage("turnOnOptions",SendMessageOptions.DontRequireReceiver);
				}
				
				if(quitButton)
					Application.Quit();
				
				
			}
			
		}
		
		
	}
	
	public virtual  void  Main ()
	{
	}
}
