/*
 * Grows an object from a small, lowered start toward full size over time. Start lowers it by
 * growthPoint on y and shrinks it to minSize, then each Update lerps the scale toward maxSize.
 */
using UnityEngine;

[System.Serializable]
public class growingToadstool : MonoBehaviour
{

	public float minSize = 0.1f;
	public float maxSize = 2.0f;
	public float growthPoint = -2.75f;
	public float growthSpeed = 2.0f;
	private float goTime;
	private GameObject targetPlatform;
	private float waveTime = 1.0f;
	public growingToadstool()
	{
	}

	public virtual void  Start (){
		var startPos = transform.position;
		startPos.y = transform.position.y + growthPoint;
		transform.position = startPos;
		transform.localScale = new Vector3(minSize, minSize, minSize);
	}
	
	public virtual void  Update (){
		// goTime gains deltaTime * growthSpeed / 60 each frame. With growthSpeed 2 it reaches 1
		// after 30 seconds, and Lerp then returns maxSize exactly. A growthSpeed of 0 gives an
		// infinite divisor, so the scale stays put.
		goTime += Time.deltaTime / (60 / growthSpeed);
		transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(maxSize, maxSize, maxSize), goTime);
		if (targetPlatform != null) {
			var platformPos = targetPlatform.transform.position;
			platformPos.y = transform.position.y + transform.localScale.y - 1;
			targetPlatform.transform.position = platformPos;
		}
	}
}
