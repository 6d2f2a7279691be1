using UnityEngine;

public class DialogDailyRewardScript : MonoBehaviour {

	GameDbo dbo = new GameDbo ();

	// Use this for initialization
	void Awake () {
		
	}

	// Use this for initialization
	void Start () {
		// Read once per Start. A reward of zero or less leaves the dialog hidden.
		int dailyCoinReward = dbo.DailyCoinReward ();

		if (dailyCoinReward > 0) {
			gameObject.GetComponent<Animation>().Play ("ShowDialogs");
			transform.Find("CoinNumber").GetComponent<UILabel>().text = string.Empty + dailyCoinReward;
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
