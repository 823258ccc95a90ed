using UnityEngine;
using System;

/// <summary>
/// The dialogue box, on the object named "dialogueBox": shows the lines of a talk in its GUIText
/// one at a time, the next on a key1skill or p1jump press. After the last line it hides and tells
/// the object that started the talk, and the player, stoppedTalking.
/// </summary>
[Serializable]
public class dialogueBox : MonoBehaviour
{
	private string[] lines;
	private int line;
	private GameObject talker;
	
	public virtual void startDialogue (string[] dialogue)
	{
		lines = dialogue;
		line = 0;
		guiText.text = lines[0];
		guiText.enabled = true;
	}
	
	public virtual void finishedObject (GameObject finished)
	{
		talker = finished;
	}
	
	public virtual void Update ()
	{
		if(lines != null && (Input.GetButtonDown("key1skill") || Input.GetButtonDown("p1jump")))
		{
			line++;
			if(line < lines.Length)
			{
				guiText.text = lines[line];
			}
			else
			{
				lines = null;
				guiText.text = "";
				guiText.enabled = false;
				talker.SendMessage("stoppedTalking", SendMessageOptions.DontRequireReceiver);
				GameObject.Find("Player").SendMessage("stoppedTalking", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
