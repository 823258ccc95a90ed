/*
 * On mouse hover, sends this object's name to checkForInfo handlers on it and its parents.
 */
using System;
using UnityEngine;

[Serializable]
public class infoSkill : MonoBehaviour
{
	public infoSkill()
	{
	}

	public virtual void OnMouseEnter()
	{
		SendMessageUpwards("checkForInfo", gameObject.name, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void Main()
	{
	}
}
