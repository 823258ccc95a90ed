/*
 * Keeps two karma values, dark and light, in PlayerPrefs and shows them as an alignment title and
 * two bars. Start loads both values and draws them. addLightKarma and addDarkKarma raise one side,
 * trim the other so the pair sums to at most 100, save both and redraw through updateStatus.
 * updateStatus maps light minus dark onto a title and sizes and places each bar from its own
 * value.
 */
using UnityEngine;
using System;

[Serializable]
public class karmaManager : MonoBehaviour
{
	
	public GUITexture darkBar;
	public GUITexture lightBar;
	public GUIText alignmentStatus;
	
	/// <summary>
	/// After any add call the two values sum to no more than 100, because the side not being raised
	/// absorbs the excess.
	/// </summary>
	private float darkKarma;
	private float lightKarma;
	
	public virtual  void  Start ()
	{
		// GetFloat yields 0 for a key never saved, so a fresh profile starts at zero on both sides
		// and reads Neutral.
		darkKarma = PlayerPrefs.GetFloat("darkKarma");
		lightKarma = PlayerPrefs.GetFloat("lightKarma");
		updateStatus();
		
	}
	
	public virtual  void  Update ()
	{
	}
	
	public virtual  void  addLightKarma ( float amount  )
	{
		lightKarma += amount;
		// Example: dark 40, light 50 and amount 20 give light 70 and combined 110, so dark drops
		// by 10 to 30.
		float combined = darkKarma + lightKarma;
		//if light karma reaches 100, reset combined to 100 so dark karma lowers to 0
		if(combined > 100)
			darkKarma -= (combined - 100);
		
		//if light karma goes over 100, snap to 100
		if(lightKarma > 100)
		{
			// Trimming alone can push dark below zero. For example, dark 10, light 95 and amount
			// 15 give light 110 and dark -10, so both values are clamped here.
			lightKarma = 100;
			darkKarma = 0;
		}
		
		//save karma results
		PlayerPrefs.SetFloat("darkKarma",darkKarma);
		PlayerPrefs.SetFloat("lightKarma",lightKarma);
		updateStatus();
		
		
		
	}
	
	public virtual  void  addDarkKarma ( float amount  )
	{
		// Mirrors addLightKarma with the two sides swapped.
		darkKarma+= amount;
		float combined = darkKarma + lightKarma;
		//if dark karma reaches 100, reset combined to 100 so light karma lowers to 0
		if(combined > 100)
			lightKarma -= (combined - 100);
		
		//if dark karma goes over 100, snap to 100
		if(darkKarma > 100)
		{
			darkKarma = 100;
			lightKarma = 0;
		}
		
		//save karma results
		PlayerPrefs.SetFloat("darkKarma",darkKarma);
		PlayerPrefs.SetFloat("lightKarma",lightKarma);
		updateStatus();
	}
	
	public virtual  void  updateStatus ()
	{
		
		// status runs from -100 (all dark) to 100 (all light) and is read in bands 12.5 wide.
		// Negative bands include their lower bound and positive bands their upper bound, so -50
		// reads Corrupt and 50 reads Healer. A value outside every band leaves the text unchanged.
		float status = -(darkKarma) + lightKarma;
		
		//-100
		if((status < -87.5f && status >= -100))
			alignmentStatus.guiText.text = "Evil";
		
		
		//-87.5
		if((status < -75 && status >= -87.5f))
			alignmentStatus.guiText.text = "Ruthless";
		
		//-75 
		if((status < -62.5f && status >= -75))
			alignmentStatus.guiText.text = "Merciless";
		
		//-62.5
		if((status < -50 && status >= -62.5f))
			alignmentStatus.guiText.text = "Malicious";
		
		//-50
		if((status < -37.5f && status >= -50))
			alignmentStatus.guiText.text = "Corrupt";
		
		//-37.5
		if((status < -25 && status >= -37.5f))
			alignmentStatus.guiText.text = "Sinful";
		
		//-25
		if((status < -12.5f && status >= -25))
			alignmentStatus.guiText.text = "Immoral";
		
		//-12.5
		if((status < 0 && status >= -12.5f))
			alignmentStatus.guiText.text = "Deviant";
		
		//neutral
		if(status == 0)
			alignmentStatus.guiText.text = "Neutral";
		
		//12.5
		if((status <= 12.5f && status > 0))
			alignmentStatus.guiText.text = "Kind";
		
		//25
		if((status <= 25 && status > 12.5f))
			alignmentStatus.guiText.text = "Benevolent";
		
		//37.5
		if((status <= 37.5f && status > 25))
			alignmentStatus.guiText.text = "Merciful";
		
		//50
		if((status <= 50 && status > 37.5f))
			alignmentStatus.guiText.text = "Healer";
		
		//62.5
		if((status <= 62.5f && status > 50))
			alignmentStatus.guiText.text = "Spiritual";
		
		//75
		if((status <= 75 && status > 62.5f))
			alignmentStatus.guiText.text = "Angelic";
		
		//87.5
		if((status <= 87.5f && status > 75))
			alignmentStatus.guiText.text = "Divine";
		
		//100
		if((status <= 100 && status > 87.5f))
			alignmentStatus.guiText.text = "Godly";
		
		
		// Bar width grows linearly with karma, so 100 gives an x scale of 0.1325.
		float barWidth = .001325f * darkKarma;
		Vector3 barScale = darkBar.transform.localScale;
		barScale.x = barWidth;
		darkBar.transform.localScale = barScale;
		// Shifting the centre left by half the width keeps the inner edge at -0.015 while the bar
		// grows leftward. At 100 karma the centre sits at -0.08125.
		float pos = -0.015f - darkBar.transform.localScale.x/2;
		Vector3 barPosition = darkBar.transform.localPosition;
		barPosition.x = pos;
		darkBar.transform.localPosition = barPosition;
		
		//lightBar
		barWidth = .001325f * lightKarma;
		barScale = lightBar.transform.localScale;
		barScale.x = barWidth;
		lightBar.transform.localScale = barScale;
		// The light bar keeps its inner edge at 0.012 and grows rightward.
		pos = 0.012f+ lightBar.transform.localScale.x/2;
		barPosition = lightBar.transform.localPosition;
		barPosition.x = pos;
		lightBar.transform.localPosition = barPosition;
		
	}
	
	public virtual  void  Main ()
	{
	}
}
