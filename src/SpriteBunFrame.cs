/*
 * Shows the bun_empty image on a cell's frame sprite. Once a child named SpriteBunBoard exists,
 * Update finds it lazily and switches it to the frame's collection and image too.
 */
using UnityEngine;

public class SpriteBunFrame : MonoBehaviour {

	Color baseColorFrame;
	Color baseColorBoard;
	
	tk2dSprite myBoard;
	tk2dSprite myFrame;
	
	// Use this for initialization
	void Start () {
		
		if (null == myFrame)
        {
            myFrame = gameObject.GetComponent<tk2dSprite>();
        }
		
		// The frame's starting color, saved before its sprite is switched.
		baseColorFrame = myFrame.color;
		myFrame.SwitchCollectionAndSprite(myFrame.collection, myFrame.GetSpriteIdByName("bun_empty"));
		
	}
	
	// Update is called once per frame
	void Update () {
		if(null == myBoard){
			Transform boardTransform = gameObject.transform.Find("SpriteBunBoard");
			if(null != boardTransform){
				myBoard = boardTransform.GetComponent<tk2dSprite>();
				myBoard.collection = myFrame.collection;
				myBoard.SwitchCollectionAndSprite(myFrame.collection, myFrame.GetSpriteIdByName("bun_empty"));
				baseColorBoard = new Color(255,255,255,255);
			}
		}
	}
	
	public void SetBackground(bool isSet){
		string imageName = "bun_empty";
		myFrame.SwitchCollectionAndSprite(myFrame.collection, myFrame.GetSpriteIdByName(imageName));
		// Opaque white, since Unity color channels run from 0 to 1.
		myFrame.color = new Color(1, 1, 1, 1);
	}
	
	public void SetEmpty(){
		myFrame = null;
	}
}
