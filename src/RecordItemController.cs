/*
 * Fills one row of a records list: the rank, name, score and date go into four child UILabels,
 * which are looked up by their child object names.
 */
using UnityEngine;

public class RecordItemController : MonoBehaviour {
	
	
	private UILabel labNo;
	private UILabel labName;
	private UILabel labScoreLevel;
	private UILabel labDate;
	
	

	/// <summary>
	/// Looks up the labels once. SetInfo repeats any lookup that is still null, so it also works
	/// when it is called before Awake.
	/// </summary>
	void Awake () {
		labNo = gameObject.transform.FindChild("Label-Item-No").GetComponent<UILabel>();
		labName = gameObject.transform.FindChild("Label-Item-Name").GetComponent<UILabel>();
		labScoreLevel = gameObject.transform.FindChild("Label-Item-ScoreLevel").GetComponent<UILabel>();
		labDate = gameObject.transform.FindChild("Label-Item-Date").GetComponent<UILabel>();	
	}
	
	// Use this for initialization
	void Start () {
				
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetInfo(int n,string uname,ulong score,System.DateTime date){
		if(null == labNo){
			labNo = gameObject.transform.FindChild("Label-Item-No").GetComponent<UILabel>();
		}
		if(null == labName){
			labName = gameObject.transform.FindChild("Label-Item-Name").GetComponent<UILabel>();
		}
		if(null == labScoreLevel){
			labScoreLevel = gameObject.transform.FindChild("Label-Item-ScoreLevel").GetComponent<UILabel>();
		}
		if(null == labDate){
			labDate = gameObject.transform.FindChild("Label-Item-Date").GetComponent<UILabel>();	
		}
		
		// For example, n = 3 shows "3.". The date shows as the short date and the short time on
		// two lines, in the current culture's format.
		labNo.text = n.ToString () + ".";
		labName.text = uname;
		labScoreLevel.text = score.ToString();
		labDate.text = date.ToShortDateString () + "\n" + date.ToShortTimeString ();
	}
	
}
