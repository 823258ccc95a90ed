/*
 * Loads a karmaFloater instance, parents it under the Floaters object, puts it 16 units above that
 * object and sends it the karma text.
 */
using UnityEngine;

public class playerKarmaScript : MonoBehaviour 
{
	public int karmaScale = 50;
	
	public void displayKarmaMessage(string msg)
	{
		// Display Karma Message
		GameObject floaters = GameObject.Find("001 - Floaters");
		GameObject floater = (GameObject) Instantiate(Resources.Load("karmaFloater"));
		floater.transform.parent = floaters.transform;
		floater.transform.position = new Vector3(floater.transform.parent.position.x, floater.transform.parent.position.y + 16, floater.transform.parent.position.z);
		floater.BroadcastMessage("updateKarmaText", msg, SendMessageOptions.DontRequireReceiver);
	}
}
