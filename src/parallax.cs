/*
 * Moves a background layer for parallax against the gameplay camera. It can drift sideways at
 * scrollSpeed and follows the camera's height, offset by its starting y. It wraps by 800 on x when
 * it strays over 400 from the camera, or from x 0 when no camera is found.
 */
using UnityEngine;

[System.Serializable]
public class parallax : MonoBehaviour
{

	public bool canScroll;
	public bool lockY = true;
	public float scrollSpeed = -0.5f;
	private GameObject target;
	private float origY;
	public parallax()
	{
	}

	public virtual void  Start (){
		target = GameObject.Find("001 - Camera/Gameplay Camera");
		origY = transform.position.y;
	}
	
	public virtual void  Update (){
		if (canScroll) {
			var newX = transform.position.x + scrollSpeed * Time.deltaTime;
			transform.position = new Vector3(newX, transform.position.y, transform.position.z);
		}
		if (target != null)
			if (!lockY) {
				// Unlocked, the layer takes two thirds of the camera's height: a camera at y 15
				// puts it at origY + 10.
				transform.position = new Vector3(transform.position.x, target.transform.position.y / 1.5f + origY, transform.position.z);
			}
			else {
				// Locked, it follows the camera fully, keeping a fixed height on screen.
				transform.position = new Vector3(transform.position.x, target.transform.position.y + origY, transform.position.z);
			}
		if (target != null) {
			// For example, a layer at x -450 with the camera at 0 jumps to 350, staying in an
			// 800-wide band around the camera.
			if (!(transform.position.x - target.transform.position.x >= -400)) {
				transform.position = new Vector3(transform.position.x + 800, transform.position.y, transform.position.z);
			}
			if (!(transform.position.x - target.transform.position.x <= 400)) {
				transform.position = new Vector3(transform.position.x - 800, transform.position.y, transform.position.z);
			}
		}
		else {
			if (!(transform.position.x >= -400)) {
				transform.position = new Vector3(transform.position.x + 800, transform.position.y, transform.position.z);
			}
			if (!(transform.position.x <= 400)) {
				transform.position = new Vector3(transform.position.x - 800, transform.position.y, transform.position.z);
			}
		}
	}
}
