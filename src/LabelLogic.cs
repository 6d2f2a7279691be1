/*
 * Drives a UIWidget's alpha through a state machine. Setting State to Show makes the widget fully
 * opaque and holds it for fadeDurTime seconds. It then fades to zero and returns to the idle Yes
 * state, which is also the field's default.
 */
using UnityEngine;

public class LabelLogic : MonoBehaviour {

	public enum LabelState
	{
		Yes,
		Fade,
		Fadeing,
		Faded,
		Show,
		Showing,
		
	};
	public float fadeDurTime = 0f;
	
	private float fadeStartTime = 0f;
	
	LabelState state;
	
	
	public LabelState State {
		get {
			return state;
		}
		set {
			state = value;
		}
	}
	
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		switch(State)
		{
		case LabelState.Yes :
			break;

		case LabelState.Show :
			OnShow ();
			break;
		case LabelState.Showing :
			OnShowing ();
			break;
		
		case LabelState.Fade :
			OnFade();
			break;
		case LabelState.Fadeing :
			OnFading();
			break;
		case LabelState.Faded :
			OnFaded();
			break;
		}
	}
	
	void OnYes()
	{
	}
	
	void OnFade()
	{
		State = LabelState.Fadeing;
	}
	
	void OnFading()
	{
		// Alpha drops 0.01 per frame, so a full fade takes about 100 frames. Once a further step
		// would go below zero, for example at 0.005, alpha is set to exactly 0.
		if ((gameObject.GetComponent<UIWidget>().alpha-0.01)>=0)
		{
			gameObject.GetComponent<UIWidget>().alpha-=0.01f;
		}
		else
		{
			gameObject.GetComponent<UIWidget>().alpha=0f;
			State = LabelState.Faded;
		}
		

		
	}
	
	void OnFaded()
	{
		State = LabelState.Yes;
	}
	
	void OnShow()
	{
		gameObject.GetComponent<UIWidget>().alpha = 1;
		fadeStartTime = Time.time;
		State = LabelState.Showing;
	}
	
	void OnShowing()
	{
		float elapsedTime = (Time.time-fadeStartTime);
		if ( elapsedTime > fadeDurTime)
		{
			State = LabelState.Fade;	
		}
	}
	

}
