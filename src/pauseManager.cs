using UnityEngine;
using System;

/// <summary>
/// The pause menu, parent of the pauseButtons: escape pauses the game and shows the buttons;
/// their messages resume, go back to the menu (level 0) or quit.
/// </summary>
[Serializable]
public class pauseManager : MonoBehaviour
{
	public virtual void Start ()
	{
		showButtons(false);
	}
	
	public virtual void Update ()
	{
		if(Input.GetKeyDown("escape"))
		{
			Time.timeScale = 0;
			showButtons(true);
		}
	}
	
	public virtual void resumeGame ()
	{
		Time.timeScale = 1;
		showButtons(false);
	}
	
	public virtual void loadMenu ()
	{
		Application.LoadLevel(0);
	}
	
	public virtual void quitGame ()
	{
		Application.Quit();
	}
	
	private void showButtons (bool show)
	{
		foreach(Transform button in transform)
			button.guiTexture.enabled = show;
	}
}
