/*
 * While blinking, cycles a Light's color around the hue wheel each frame: from red it adds blue,
 * removes red, adds green, removes blue, adds red, removes green, and then repeats. StartBlink
 * resets the color to red and StopBlink freezes the last color.
 */
using UnityEngine;

public class LightAnimationEffectController : MonoBehaviour {
	private bool isBlinked=false;
	private int stepBlink=0;
	private float blue=0.0f, green=0.0f;
	private float red=1.0f;
	
	/// <summary>
	/// Change applied to one channel per frame. At 0.45 a channel goes 0, 0.45, 0.9 and then clamps
	/// at 1, so each of the six phases takes three frames.
	/// </summary>
	public float stepColor=0.45f;
	
	private Light myLight = null;

	
	// Use this for initialization
	void Start () {
		isBlinked=false;
		stepBlink=0;
		StartBlink();
		
		myLight = gameObject.GetComponent<Light>();
		
	}
	
	// Update is called once per frame
	void Update () {
		if ( isBlinked ){
		switch (stepBlink){
		case 0: 
			blue += stepColor;
			if ( blue > 1.0f)
			{
				blue = 1.0f;
				stepBlink = 1;
			}
			break;
		case 1:
			red -= stepColor;
			if ( red <0.0f)
			{
				red = 0.0f;
				stepBlink = 2;	
			}
			break;
		case 2:
			green += stepColor;
			if ( green> 1.0f)
			{
				green = 1.0f;
				stepBlink = 3;	
			}
			break;
		case 3:
			blue -= stepColor;
			if ( blue < 0.0f)
			{
				blue = 0.0f;
				stepBlink = 4;	
			}
			break;
		case 4:
			red += stepColor;
			if ( red >1.0f)
			{
				red = 1.0f;
				stepBlink = 5;	
			}
			break;
		case 5:
			green -= stepColor;
			if ( green<0.0f)
			{
				green = 0.0f;
				stepBlink = 0;	
			}
			break;
			default:
			break;
		}
		
if ( null != myLight){		
		myLight.color = new Color(red,green,blue);
}
		}
	
	}
	
	
	
	
	public void StartBlink()
	{
		if ( isBlinked ){
			return;
		}
		
		red= 1.0f;
		blue = 0f;
		green = 0f;
		
		stepBlink = 0;
		
		isBlinked = true;
	}
	
	public void StopBlink()
	{
		if ( !isBlinked ){
			return;
		}
		isBlinked = false;
	}
	
}
