/*
 * Shows floating score labels and effects in the UI layer and adds the score once each label
 * finishes. Awake keeps a single instance, reached through Instance, and fills a pool of 32 label
 * objects. AddScoreLabel maps a screen point into the UI and flies a label toward TargetObject.
 * After the flight, DestroyLabel credits the score and may trigger the level-pass tip, while
 * DestroyLevelPassTip and FireworksEffect handle the tip and one-off effects.
 */
using UnityEngine;
using System.Collections;

public class BunLabelBarController : MonoBehaviour
{
    public GameObject labelFontWithScore;
	
	public GameObject TargetObject;

	public UISprite CheerTip;

    private GameObjectPool poolLabelScore;
    UIAnchor myAnchor;

    private static BunLabelBarController instance = null;
    public static BunLabelBarController Instance
    {
        get { return instance; }	
    }

    // Use this for singleton
    void Awake()
    {
        // A second copy removes only its own component and leaves its GameObject in place.
        if (instance !=null && instance != this)
        {
            Destroy(this);
            return;
        }
        instance = this;

        poolLabelScore = new GameObjectPool(labelFontWithScore, 32u, null, true);
    }

    void Start()
    {

    }
	
	// Update is called once per frame
	void Update () 
	{
		
	}

    public void AddScoreLabel(Vector3 pos, int score, int comboCount)
    {
			GameObject go = poolLabelScore.Spawn (pos, Quaternion.identity);
	
			// Returning here means the score for this call is never added.
			if (null == go)	return;
		
			if (null == myAnchor) {
				myAnchor = (UIAnchor)gameObject.transform.parent.GetComponent ("UIAnchor");
			}
			// pos is treated as a screen point and mapped into the UI camera's world at a fixed
			// depth of 831, and the +89 and +46 offsets then become a local position under this
			// bar.
			Vector3 pos2 = myAnchor.uiCamera.ScreenToWorldPoint (new Vector3 (pos.x,pos.y, 831f));
			go.transform.parent = this.gameObject.transform;
			go.transform.localPosition = new Vector3 (pos2.x + 89f, pos2.y + 46f, this.gameObject.transform.position.z);
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = new Vector3 (40, 40, 1);
			UILabel label = (UILabel)go.GetComponent ("UILabel");
			label.text = "+" + score;
			iTweenExtensions.Init (go);
			iTween.Stop (go);
			float delay = 0f;
			float time = 1f;
			float time2 = 10f;
		
			iTweenExtensions.MoveTo (go, TargetObject.transform.position, time, delay, EaseType.easeInOutSine);
			// The 10 second shrink outlasts the 1 second flight, so the label is destroyed partway
			// through it.
			iTweenExtensions.ScaleTo (go, new Vector3 (0f, 0f, 0f), time2, delay);
			// The score is credited only when this coroutine runs after the flight time, not when
			// the label appears.
			StartCoroutine (DestroyLabel (go, time, score));
	}
	

	 
    /// <summary>
    /// Adds the score, counts one more pop, saves game state, and shows the pass tip once when the
    /// target score is reached. The Waite check keeps later labels from replaying it.
    /// </summary>
    IEnumerator DestroyLabel(GameObject go, float delay, int score)
    {
        yield return new WaitForSeconds(delay);
        LoadingController.gameStatus.totalScore = LoadingController.gameStatus.totalScore + (ulong)score;
        LoadingController.popstarNum = LoadingController.popstarNum + 1;
		DestroyImmediate(go);
        UserDataController.Instance.UpdateGameStateAll();

		if (LoadingController.gameStatus.totalScore >= LoadingController.targetScore)
		{
			Debug.Log("Show:"+CheerTip.GetComponent<PassLabelLogic>().State);
			if(CheerTip.GetComponent<PassLabelLogic>().State == PassLabelLogic.CheerState.Waite)
			{
				Debug.Log("Show");
				BunTableController.Instance.PlayPopClear();
				CheerTip.GetComponent<PassLabelLogic>().StartPassLabel();
			}
		}
    }

	public void DestroyLevelPassTip()
	{
		// Only a tip in the Flyed state is removed, and any other state is left alone.
		if (CheerTip.GetComponent<PassLabelLogic>().State == PassLabelLogic.CheerState.Flyed)
			CheerTip.GetComponent<PassLabelLogic>().DestroyPassLabel();
	}



    public void FireworksEffect(Vector3 from, string effectName)
    {
        // The point goes from the game camera's world to the screen, then into the UI world with
        // the same depth and offsets as score labels. The effect is loaded by its Resources path
        // on every call.
        Vector3 pos1 = GameLevelController.Instance.GameCamera.WorldToScreenPoint(from);
        if (null == myAnchor)
        {
            myAnchor = (UIAnchor)gameObject.transform.parent.GetComponent("UIAnchor");
        }
        Vector3 pos2 = myAnchor.uiCamera.ScreenToWorldPoint(new Vector3(pos1.x,pos1.y, 831f));

        GameObject objEffect = Resources.Load(effectName) as GameObject;

        GameObject go = (GameObject)Instantiate(objEffect);
        go.transform.parent = this.gameObject.transform;
        go.transform.localPosition = new Vector3(pos2.x + 89f, pos2.y + 46f, this.gameObject.transform.position.z);
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = new Vector3(1, 1, 1);
        go.SetActive(true);
        

    }

}
