/*
 * Shows and hides its GameObject through a state machine: Start marks it Born, the first Update
 * hides it, StartGoodLabel reactivates it for a single scale punch, and DestroyGoodLabel hides it
 * again. Update does nothing in the Showing and Waite states.
 */
using UnityEngine;

public class GoodTipLogic : MonoBehaviour {
	public enum GoodState
	{
		Waite,
		Born,
		Show,
		Showing,
		Showed,
		Destroy
	};
	
	GoodState state;
	
	
	public GoodState State {
		get {
			return state;
		}
		set {
			state = value;
		}
	}
	
	
	// Use this for initialization
	void Start () {
		State = GoodState.Born;
	}
	
	// Update is called once per frame
	void Update () {
		switch(State)
		{
			case GoodState.Born :
				OnBorn();
				break;
			case GoodState.Show :
				OnFlyState();
				break;
			case GoodState.Destroy :
				OnDestroy();
				break;
		}
	}
	
	
	public void StartGoodLabel()
	{
		// Activation has to come first, because Update never runs on an inactive object and the
		// Show state would go unhandled.
		gameObject.SetActive(true);
		State = GoodState.Show;
	}
	
	public void DestroyGoodLabel()
	{
		State = GoodState.Destroy;
	}
	
	void OnBorn()
	{
		State = GoodState.Waite;
		gameObject.SetActive(false);	
	}
	
	void OnDestroy()
	{
		State = GoodState.Waite;
		gameObject.SetActive(false);
	}
	
	void OnFlyState()
	{
		iTweenExtensions.PunchScale(gameObject, gameObject.transform.localScale*1.2f, 1f, 0.0f); 
		State = GoodState.Showing;
	}
	
}
