using UnityEngine;

/// <summary>
/// Holds a Plane value for other scripts to set or read; Start and Update do nothing.
/// </summary>
public class PlaneScript : MonoBehaviour {
	
	public Plane plane;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
}
