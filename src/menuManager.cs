/*
 * Runs the main menu for keyboard and controller. The index controllerPos picks continue (0), new
 * game (1), options (2) or quit (3); Update moves it, highlights entries through updateSelected
 * and acts when the button is released. Start reads saved progress to decide whether continue is
 * offered. newGame rewrites the save file and resets PlayerPrefs while keeping graphics and volume
 * settings, then asks the fader to load the start level, while loadGame asks it to load the saved
 * level. turnOffMenu hides the menu and blocks its input while options are open.
 */
using UnityEngine;
using System;
using System.Xml;
using System.IO;


[Serializable]
public class menuManager : MonoBehaviour
{
	public string loadLevelName = "mainLevel";
	
	public string startLevelName = "nightScene";
	
	public GameObject continueButton;
	public GameObject newGameButton;
	public GameObject optionsButton;
	public GameObject quitButton;
	public GameObject fader;
	public GameObject options;
	public GUITexture title;
	
	private Texture blankGfx;
	/// <summary>
	/// Up and down navigation never moves this below posLimit or above 3.
	/// </summary>
	private int controllerPos = 1;
	
	private int playerBlock;
	private bool onlyNewGame;
	private float startTimer;
	//joystick booleans
	private bool canMoveUp = true;
	private bool canMoveDown = true;
	//vitor and gui position
	private int posLimit;
	/// <summary>
	/// This is false while the options screen is shown, and Update then ignores all menu input.
	/// </summary>
	private bool usingMenu = true;
	
	//set frame rate to 60
	public virtual  void  Start ()
	{
		
		//code block off of saved progress
		playerBlock = PlayerPrefs.GetInt("playerBlock");
		// GetInt returns 0 for a missing key and newGame stores -1, so both mean there is no
		// progress to continue: the continue button is hidden and mouse load requests are ignored.
		if(playerBlock == -1 || playerBlock == 0)
		{
			controllerPos = 0;
			continueButton.guiTexture.enabled = false;
			onlyNewGame = true;
			posLimit = 1;
		}
		
		
		Application.targetFrameRate = 60;
		
		//####### unfreeze time ########
		Time.timeScale = 1;
		
		
	}
	
	
	
	public virtual  void  Update ()
	{
		
		if(usingMenu)
		{
			// A press only darkens the entry; the action waits for the release below.
			if(Input.GetButtonDown("p1jump") || Input.GetButtonDown("key1skill"))
			{
				selectedButton();
			}
			
			if(Input.GetButtonUp("p1jump") || Input.GetButtonUp("key1skill"))
			{
				if(!onlyNewGame)
				{
					// Restores the normal highlight before acting, which undoes the darker pressed
					// colour.
					updateSelected();
					//load game
					if(controllerPos == 0)
				    {		
						loadGame();
					}	
			
					//start new game
					if(controllerPos == 1)
					{
						newGame();
					}
					//open the options menu
					if(controllerPos == 2)
					{
							// Options opens first. turnOffMenu then clears usingMenu, so no input
							// is read here until turnOnMenu runs.
							options.BroadcastMessage("turnOnOptions",SendMessageOptions.DontRequireReceiver);
							turnOffMenu();
					}
				
					//quit 
					if(controllerPos == 3)
					{
						Application.Quit();
					}
				}
				else
				{
					// Without saved progress, position 0 has no action in this branch.
					updateSelected();
					//start new game
					if(controllerPos == 1)
					{
						newGame();
					}
					//open the options menu
					if(controllerPos == 2)
					{
						options.BroadcastMessage("turnOnOptions",SendMessageOptions.DontRequireReceiver);
						turnOffMenu();
					}
				
					//quit 
					if(controllerPos == 3)
					{
						Application.Quit();
					}
				}
				
				
			}
			
			
			//####### MOVING UP ############
			if(Input.GetAxis("p1vertical") < 0 && canMoveUp)
			{
				// Clearing canMoveUp makes a held stick move only one step; it is set again once
				// the axis returns to zero or above. A negative vertical axis moves up the list.
				canMoveUp = false;
				
				if(controllerPos > posLimit)
				{
				controllerPos -= 1;
				updateSelected();
				}
				
			}
			 
			//allow the player to move up again after releasing
			if(Input.GetAxis("p1vertical") >= 0)
				canMoveUp = true;
			
			
			
			// Keyboard keys move one step per press, within the same bounds as the stick.
			if(Input.GetButtonDown("key1jump"))
			{
				if(controllerPos > posLimit)
				{
					controllerPos -= 1;
					updateSelected();
				}
				
				
			}
			
			
			//################ MOVING DOWN ##########################
			if(Input.GetAxis("p1vertical") > 0 && canMoveDown)
			{
				canMoveDown = false;
				if(controllerPos < 3)
				{
				controllerPos += 1;
				updateSelected();
				}
			}
			 
			//allow the player to move down again after releasing
			if(Input.GetAxis("p1vertical") <= 0)
				canMoveDown = true;
			
			
			
			if(Input.GetButtonDown("key1down"))
			{
				if(controllerPos < 3)
				{
					controllerPos += 1;
					updateSelected();
				}
				
				
			}
			
		}//end of using menu
		
	}	
	
	
	 
	/// <summary>
	/// Continue is shown again only when saved progress exists, matching Start.
	/// </summary>
	public virtual  void  turnOnMenu ()
	{
		usingMenu = true;
		if(!onlyNewGame)
			continueButton.guiTexture.enabled = true;
		
		newGameButton.guiTexture.enabled = true;
		optionsButton.guiTexture.enabled = true;
		quitButton.guiTexture.enabled = true;
		title.guiTexture.enabled = true;
		
	}
	
	 
	public virtual  void  turnOffMenu ()
	{
		usingMenu = false;
		continueButton.guiTexture.enabled = false;
		newGameButton.guiTexture.enabled = false;
		optionsButton.guiTexture.enabled = false;
		quitButton.guiTexture.enabled = false;
		title.guiTexture.enabled = false;
		
	}
	
	/// <summary>
	/// Gives the entry at controllerPos a lighter grey (.75) and the others the resting grey (.5).
	/// An index outside 0..3 changes nothing.
	/// </summary>
	public virtual  void  updateSelected ()
	{
		if(controllerPos == 0)
		{
			continueButton.guiTexture.color = new Vector4(.75f,.75f,.75f,.5f);	
			newGameButton.guiTexture.color= new Vector4(.5f,.5f,.5f,.5f);	
			optionsButton.guiTexture.color= new Vector4(.5f,.5f,.5f,.5f);	
			quitButton.guiTexture.color= new Vector4(.5f,.5f,.5f,.5f);	
			
		}
		
		if(controllerPos == 1)
		{
			continueButton.guiTexture.color= new Vector4(.5f,.5f,.5f,.5f);	
			newGameButton.guiTexture.color = new Vector4(.75f,.75f,.75f,.5f);	
			optionsButton.guiTexture.color= new Vector4(.5f,.5f,.5f,.5f);	
			quitButton.guiTexture.color= new Vector4(.5f,.5f,.5f,.5f);	
		}
		
		if(controllerPos == 2)
		{
			continueButton.guiTexture.color= new Vector4(.5f,.5f,.5f,.5f);	
			newGameButton.guiTexture.color= new Vector4(.5f,.5f,.5f,.5f);	
			optionsButton.guiTexture.color = new Vector4(.75f,.75f,.75f,.5f);	
			quitButton.guiTexture.color= new Vector4(.5f,.5f,.5f,.5f);	
		}
		
		if(controllerPos == 3)
		{
			continueButton.guiTexture.color= new Vector4(.5f,.5f,.5f,.5f);	
			newGameButton.guiTexture.color= new Vector4(.5f,.5f,.5f,.5f);	
			optionsButton.guiTexture.color= new Vector4(.5f,.5f,.5f,.5f);	
			quitButton.guiTexture.color = new Vector4(.75f,.75f,.75f,.5f);	
		}
	}
	
	public virtual  void  unSelectAll ()
	{
		continueButton.guiTexture.color = new Vector4(.5f,.5f,.5f,.5f);	
		newGameButton.guiTexture.color = new Vector4(.5f,.5f,.5f,.5f);	
		optionsButton.guiTexture.color = new Vector4(.5f,.5f,.5f,.5f);	
		quitButton.guiTexture.color = new Vector4(.5f,.5f,.5f,.5f);	
	}
	
	//called when selecting a button
	public virtual  void  selectedButton ()
	{
		// Uses the same layout as updateSelected, but the chosen entry gets the darker pressed
		// grey (.25).
		if(controllerPos == 0)
		{
			continueButton.guiTexture.color = new Vector4(.25f,.25f,.25f,.5f);	
			newGameButton.guiTexture.color= new Vector4(.5f,.5f,.5f,.5f);	
			optionsButton.guiTexture.color = new Vector4(.5f,.5f,.5f,.5f);	
			quitButton.guiTexture.color= new Vector4(.5f,.5f,.5f,.5f);	
			
		}
		
		if(controllerPos == 1)
		{
			continueButton.guiTexture.color= new Vector4(.5f,.5f,.5f,.5f);	
			newGameButton.guiTexture.color= new Vector4(.25f,.25f,.25f,.5f);	
			optionsButton.guiTexture.color = new Vector4(.5f,.5f,.5f,.5f);	
			quitButton.guiTexture.color= new Vector4(.5f,.5f,.5f,.5f);	
		}
		
		if(controllerPos == 2)
		{
			continueButton.guiTexture.color= new Vector4(.5f,.5f,.5f,.5f);	
			newGameButton.guiTexture.color= new Vector4(.5f,.5f,.5f,.5f);	
			optionsButton.guiTexture.color= new Vector4(.25f,.25f,.25f,.5f);	
			quitButton.guiTexture.color = new Vector4(.5f,.5f,.5f,.5f);	
		}
		
		if(controllerPos == 3)
		{
			continueButton.guiTexture.color= new Vector4(.5f,.5f,.5f,.5f);	
			newGameButton.guiTexture.color= new Vector4(.5f,.5f,.5f,.5f);	
			optionsButton.guiTexture.color= new Vector4(.5f,.5f,.5f,.5f);	
			quitButton.guiTexture.color =new Vector4(.25f,.25f,.25f,.5f);	
		}
	}
		
	
	
	
	public virtual  void  loadGame ()
	{
		// Without DontRequireReceiver, Unity reports an error if no script on fader has
		// fadeToLoad.
		fader.SendMessage("fadeToLoad",loadLevelName);
	}
	
	public virtual  void  newGame ()
	{
		//delete previous save data
				
		 string filePath = Application.persistentDataPath;
    	string fileName = "SaveData.xml";
    	
    	//if a save file is not found, create one
    	if(!File.Exists(filePath + "/SaveData.xml"))
    	{
    		print("file not found");
    		XmlDocument xmlDoc = new XmlDocument();
			
    		// An empty document has no root element, which XmlDocument.Save refuses; its empty text is written.
    		File.WriteAllText(Application.persistentDataPath + "/SaveData.xml", xmlDoc.OuterXml);
    	}
    	else
    		print("file found");
    		
    		
    	StreamWriter writer = null;
    	
    	// The old save is deleted and replaced by three lines, each naming a type with x, y and z
    	// values (x is 0, 37 and 74).
    	FileInfo saveFile = new FileInfo(filePath+"/"+fileName);
    	
   		saveFile.Delete();
    	
    	writer = saveFile.CreateText();
    	
    	writer.WriteLine("<0><type>orchard-save-large01(Clone)</type><x>0</x><y>0</y><z>0</z></0>");
    	writer.WriteLine("<1><type>orchard-uncommon-large01(Clone)</type><x>37</x><y>0</y><z>0</z></1>");
    	writer.WriteLine("<2><type>orchard-common-large02(Clone)</type><x>74</x><y>0</y><z>0</z></2>");
    		
    	
    	writer.Close();
    	
    	
		//### save the graphics settings ########
		
		int shadowStat = PlayerPrefs.GetInt("shadowSet");
		int dofStat = PlayerPrefs.GetInt("dofSet");
		int bloomStat = PlayerPrefs.GetInt("bloomSet");
		int sunshaftStat = PlayerPrefs.GetInt("sunshaftSet");
		int contrastStat = PlayerPrefs.GetInt("contrastSet");
		int vignetteStat = PlayerPrefs.GetInt("vignetteSet");
		int grainStat = PlayerPrefs.GetInt("grainSet");
		float volumeStat = PlayerPrefs.GetFloat("volumeSet");
		
		//Wipe all prefs clean to start from the beginning
		PlayerPrefs.DeleteAll();
		
		// DeleteAll wipes every key, so the graphics and volume values read just before are
		// written back below. playerBlock -1 makes the next menu Start treat the save as having no
		// progress. Health, hunger and energy start at 10 and experience at 0.
		PlayerPrefs.SetInt("playerBlock",-1);
		PlayerPrefs.SetInt("health",10);
		PlayerPrefs.SetFloat("hunger",10);
		PlayerPrefs.SetFloat("energy",10);
		PlayerPrefs.SetInt("experience",0);
		
		//replace gfx and volume stats
		PlayerPrefs.SetInt("shadowSet",shadowStat);
		PlayerPrefs.SetInt("dofSet",dofStat);
		PlayerPrefs.SetInt("bloomSet",bloomStat);
		PlayerPrefs.SetInt("sunshaftSet",sunshaftStat);
		PlayerPrefs.SetInt("contrastSet",contrastStat);
		PlayerPrefs.SetInt("vignetteSet",vignetteStat);
		PlayerPrefs.SetInt("grainSet",grainStat);
		PlayerPrefs.SetFloat("volumeSet",volumeStat);
		
		// Nothing in this menu reads firstTimeLoaded.
		PlayerPrefs.SetInt("firstTimeLoaded",1);
		
		
		fader.SendMessage("fadeToLoad",startLevelName);
	}
	
	
	
	/// <summary>
	/// Target of menuButton's new-game broadcast; it starts a new game even when saved progress
	/// exists.
	/// </summary>
	public virtual  void  gotNewGameButton ()
	{
		newGame();	
	}
	
	
	/// <summary>
	/// Target of menuButton's continue broadcast; it is ignored when there is no progress.
	/// </summary>
	public virtual  void  gotLoadGameButton ()
	{
		if(!onlyNewGame)
			loadGame();
		
	}
	
	public virtual  void  Main ()
	{
	}
}
