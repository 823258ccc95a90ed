using UnityEngine;
using System;
using System.Collections;
using System.IO;

/// <summary>
/// Keeps the terrain's save file, SaveData.xml in persistentDataPath, one block record a line
/// (the file menuManager.newGame and mainTerrain.deleteGame write). CreateXML appends each new
/// block's record; when the level starts, every saved record is handed to the terrain's loadBlock.
/// </summary>
[Serializable]
public class xmlManager : MonoBehaviour
{
	public virtual IEnumerator Start ()
	{
		// Waits a frame, so the terrain's Start has built its block list before loadBlock runs.
		yield return null;
		string filePath = Application.persistentDataPath + "/SaveData.xml";
		if(File.Exists(filePath))
		{
			foreach(string record in File.ReadAllLines(filePath))
			{
				if(record != string.Empty)
					SendMessage("loadBlock", record);
			}
		}
	}
	
	public virtual void CreateXML (string record)
	{
		File.AppendAllText(Application.persistentDataPath + "/SaveData.xml", record + "\n");
	}
}
