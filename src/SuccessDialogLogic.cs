/*
 * On Awake, shrinks the star, coin and win objects to 0.0001 of their scale so they start nearly
 * invisible. All five fields need to be assigned before Awake runs.
 */
using UnityEngine;

public class SuccessDialogLogic : MonoBehaviour {

	public GameObject starLabel;
	public GameObject starText;
	public GameObject coinLabel;
	public GameObject coinText;
    public GameObject youwin;

	void Awake () {
		starLabel.transform.localScale = starLabel.transform.localScale*0.0001f;
		starText.transform.localScale = starText.transform.localScale*0.0001f;
		coinLabel.transform.localScale = coinLabel.transform.localScale*0.0001f;
		coinText.transform.localScale = coinText.transform.localScale*0.0001f;
        youwin.transform.localScale = youwin.transform.localScale * 0.0001f;

	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
