/*
 * Destroys its own group object in Update once no children remain. startBubble waits 0.2 seconds,
 * shrinks the group almost to nothing and activates every child.
 */
using UnityEngine;
using System.Collections;

public class BubbleAutoDestroyScript : MonoBehaviour {
	private bool isBubbleUp = false;
	void Start () {
	}
	// Update is called once per frame
	void Update () {
		if (gameObject.transform.childCount==0)
		{
			DestroyImmediate(gameObject);
		}
	}
	
	public IEnumerator startBubble()
	{
		isBubbleUp = true;
		yield return new WaitForSeconds(0.2f);
		transform.localScale = new Vector3(0.001f,0.001f,0.001f);
		for (int i=0; i<gameObject.transform.childCount; i++)
		{
			gameObject.transform.GetChild(i).active = true;
		}
	}
}
