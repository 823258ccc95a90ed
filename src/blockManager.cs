using UnityEngine;
using System;

/// <summary>
/// On the root of each terrain block: the block's id, set in the scene for the starter blocks and
/// by mainTerrain's receiveId for the blocks it places or restores. Answers who asks for it: a
/// heart or a fawn (returnId), and the heir fawn saving the player's block on death (returnBabyId).
/// </summary>
[Serializable]
public class blockManager : MonoBehaviour
{
	public int blockId;
	
	public virtual void receiveId (int theId)
	{
		blockId = theId;
	}
	
	public virtual void returnId (GameObject asker)
	{
		asker.SendMessage("receiveId", blockId, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void returnBabyId (GameObject baby)
	{
		baby.SendMessage("setDeathId", blockId, SendMessageOptions.DontRequireReceiver);
	}
}
