using UnityEngine;
using System;

public class NowTimeUILabel : MonoBehaviour {

	private UILabel myLabel;

	// Use this for initialization
	void Start () {
		myLabel = gameObject.GetComponent<UILabel> ();

		// Four updates a second, starting at once. A UILabel must be on the same object.
		InvokeRepeating ("UpdateNowTime", 0f, 0.25f); // > 20fps
	}

	// update the now datetime text
	// format:  HH:mm:ss
	void UpdateNowTime ()
	{
		// Local time on a 24-hour clock.
		myLabel.text = DateTime.Now.ToString ("HH:mm:ss");
	}

	// Update is called once per frame
	void Update () {
	
	}
}
