/*
 * Turns a tap or left click into an OnBunTouched message. On Android and iPhone it reacts when the
 * first touch begins, and elsewhere it reacts to Fire1. It raycasts from every camera, last to
 * first, and sends the message with the shared touchParam table to each object hit.
 */
using UnityEngine;
using System.Collections;

/*---------------------------------------------------------------------------------*
  Name:         ObjectOnMouseDownByTouchs.cs

  Description:  可監測是否按到的是object A 
 *---------------------------------------------------------------------------------*/

public class ObjectOnMouseDownByTouchs : MonoBehaviour {

	public GameObject clickItem1 = null;
	public GameObject clickItem2 = null;
	public GameObject clickItem3 = null;
	public GameObject clickItem4 = null;

	Hashtable touchParam = new Hashtable();
	RaycastHit lastHit = new RaycastHit();
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
			if (Input.touchCount > 0) {
				// Each camera casts its own ray within its far clip plane and culling mask, so one
				// tap can message several objects, or the same object more than once.
				int i = (Camera.allCameras.Length - 1);
				while (i >= 0) {
					TouchPhase phase = Input.touches[0].phase;
					if (phase == TouchPhase.Began) {
						RaycastHit hit = new RaycastHit();
						Ray ray = Camera.allCameras[i].ScreenPointToRay(Input.touches[0].position);
						if (Physics.Raycast(ray, out hit, Camera.allCameras[i].farClipPlane, Camera.allCameras[i].cullingMask)) {
							hit.transform.gameObject.SendMessage("OnBunTouched", touchParam, SendMessageOptions.DontRequireReceiver);
						}
					}
					i--;
				}
			}
		}else{
			if (Input.GetButtonDown("Fire1")) {
				int i = (Camera.allCameras.Length - 1);
				while (i >= 0) {
					RaycastHit hit = new RaycastHit();
					Ray ray = Camera.allCameras[i].ScreenPointToRay(Input.mousePosition);
					if (Physics.Raycast(ray, out hit, Camera.allCameras[i].farClipPlane, Camera.allCameras[i].cullingMask)) {
						hit.transform.gameObject.SendMessage("OnBunTouched", touchParam, SendMessageOptions.DontRequireReceiver);
					}
					i--;
				}
			}
		}
	}
	
	/// <summary>
	/// Matches by transform name, not by identity, so any object sharing a clickItem's name counts,
	/// and a hit with no transform also returns true. The items are checked in order, so each item
	/// reached must be assigned.
	/// </summary>
	public bool isClickItem(RaycastHit hit){
		if ( null == hit.transform )
		{
			return true;
		}
		if ( hit.transform.name.Equals( clickItem1.transform.name) )
		{
			return true;
		}
		if ( hit.transform.name.Equals( clickItem2.transform.name) )
		{
			return true;
		}
		if ( hit.transform.name.Equals( clickItem3.transform.name) )
		{
			return true;
		}
		if ( hit.transform.name.Equals( clickItem4.transform.name) )
		{
			return true;
		}
		return false;
	}
}
