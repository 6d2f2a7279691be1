/*
 * Plays a two-leg flight for a label. Start marks it Born, the first Update saves its position and
 * scale and hides it, and StartPassLabel shows it and starts the flight. iTween completion
 * callbacks chain the two legs and finally set Flyed, which Update leaves alone. DestroyPassLabel
 * then restores the saved transform and hides the label, so it can fly again.
 */
using UnityEngine;
using System.Collections;

public class PassLabelLogic : MonoBehaviour {
	
	public enum CheerState
	{
		Waite,
		Born,
		Fly,
		Flying,
		Flyed,
		Destroy
	};
	
	public GameObject finalTarget;
	
	CheerState state;
	
	Vector3 originalPos;
	Vector3 originalScale;
	
	
	public CheerState State {
		get {
			return state;
		}
		set {
			state = value;
		}
	}
	
	
	// Use this for initialization
	void Start () {
		State = CheerState.Born;
	}
	
	// Update is called once per frame
	void Update () {
		switch(State)
		{
			case CheerState.Born :
				Debug.Log("Born1");
				OnBorn();
				break;
			case CheerState.Fly :
				Debug.Log("Fly1");
				OnFlyState();
				break;
			case CheerState.Destroy :
				Debug.Log("Des1");
				OnDestroy();
				break;
		}
	}
	
	
	public void StartPassLabel()
	{
		Debug.Log ("Fly");
		gameObject.SetActive(true);
		State = CheerState.Fly;
	}
	
	public void DestroyPassLabel()
	{
		State = CheerState.Destroy;
	}
	
	void OnBorn()
	{
		State = CheerState.Waite;
		
		originalPos = gameObject.transform.position;
		originalScale = gameObject.transform.localScale;
		gameObject.SetActive(false);	
	}
	
	void OnDestroy()
	{
		Debug.Log ("OnDestroy");
		State = CheerState.Waite;
		gameObject.transform.position = originalPos;
		gameObject.transform.localScale = originalScale;
		gameObject.SetActive(false);	
	}
	
	void OnFlyState()
	{
		
		Vector3 oldPos = gameObject.transform.position;

		// The first leg keeps x and y and moves to the parent's world z over one second, for
		// example from (2, 3, -5) under a parent at z 0 to (2, 3, 0).
		MoveToPosition (new Vector3(oldPos.x, oldPos.y, gameObject.transform.parent.transform.position.z), 1f, 0f, EaseType.easeInBounce, "OnFirstPhaseComplete");
		
		State = CheerState.Flying;
			Debug.Log ("Flying");
	}	
	
	void MoveToPosition(Vector3 targetPos, float durTime, float delayTime, EaseType easeType, string onCompleteFunction){
		Vector3 pointStart = gameObject.transform.position;
		Vector3 pointEnd = targetPos;
		// The path is the start, midpoint and end of a straight line, so the motion stays straight
		// even though iTween's path option is used.
		Vector3[] arr = new Vector3[3];
		arr[0] = pointStart;
		arr[1] = ((pointStart + pointEnd)/2);
		arr[2] = pointEnd;
		Hashtable ht = new Hashtable();
		ht.Add("Time",durTime);
		ht.Add("LoopType", iTween.LoopType.none);
		ht.Add("EaseType", easeType.ToString());
		ht.Add("Delay",delayTime);
		ht.Add("OnComplete", onCompleteFunction);
		ht.Add("OnCompleteTarget", gameObject);
		ht.Add ("path", arr);
		iTween.MoveTo (gameObject, ht);
	}
	
	void OnFirstPhaseComplete()
	{
		MoveToPosition (finalTarget.transform.position, 1f, 0f, EaseType.easeInBounce, "OnSecondPhaseComplete");
		// The second leg flies to finalTarget while shrinking to one third of the current scale,
		// both over one second.
		iTweenExtensions.ScaleTo( gameObject, gameObject.transform.localScale/3, 1f, 0.0f); 

	}
	
	void OnSecondPhaseComplete()
	{
		State = CheerState.Flyed;
	}
}
