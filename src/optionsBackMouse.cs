/*
 * Makes a GUI texture a back button on the options screen. A press while hovering darkens it, any
 * release restores the grey, and a release while hovering sends backToMenu to this object and its
 * parents.
 */
using UnityEngine;
using System;

[Serializable]
public class optionsBackMouse : MonoBehaviour
{
	private bool over;
	
	
	public virtual  void  OnMouseEnter ()
	{
		over = true;
	}
	
	public virtual  void  OnMouseExit ()
	{
		over = false;	
	}
	
	public virtual  void  Update ()
	{
		if(Input.GetMouseButtonDown(0))
			if(over)
				guiTexture.color = new Vector4(.25f,.25f,.25f,.5f);
			
		
		if(Input.GetMouseButtonUp(0))
		{
			if(guiTexture.color == new Vector4(.25f,.25f,.25f,.5f))
				guiTexture.color = new Vector4(.5f,.5f,.5f,.5f);
			
			// The action depends only on hovering at release, not on where the press began.
			if(over)
			{
				 SendMessageUpwards("backToMenu",SendMessageOptions.DontRequireReceiver);	
			}
				
		}

		
	}
	
	public virtual  void  Main ()
	{
	}
}
