/*
 * Shows a local leaderboard for one of three modes. Awake finds the subtitle label and the three
 * mode buttons among the panel's children by name, and Start shows Classic. Each mode button
 * handler reloads the record rows, sets the subtitle and highlights its own button.
 */
using UnityEngine;

/*-------------------------------------------------------*
  Name:         PanelLeaderboardController.cs

  Description:  Leaderboard Controller
 *-------------------------------------------------------*/

public class PanelLeaderboardController : MonoBehaviour {
	public GameObject recordListRoot;
	public GameObject prefabByItem;

	UILabel labSubTitle = null;
	
	UIButton btnClassic = null;
	UIButton btnTimeAttack = null;
	UIButton btnNightmare = null;
	
	void Awake(){
		// FindChild searches direct children only, so these objects must sit directly under the
		// panel with exactly these names.
		labSubTitle = gameObject.transform.FindChild("Label-SubTitle").GetComponent<UILabel>();
		
		btnClassic = gameObject.transform.FindChild("Button-Leaderboard-Classic").GetComponent<UIButton>();
		btnTimeAttack = gameObject.transform.FindChild("Button-Leaderboard-TimeAttack").GetComponent<UIButton>();
		btnNightmare = gameObject.transform.FindChild("Button-Leaderboard-Nightmare").GetComponent<UIButton>();
	}
	
	// Use this for initialization
	void Start () {
		ButtonClickByClassic();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	// Rows shown before are taken away; the board's records, best first, each get a new row.
	void LoadRecordListByType(string strConstStr){
		SyvolinLocalLeaderboard board = new SyvolinLocalLeaderboard(strConstStr);
		// Destroy is deferred to the end of the frame, so the old rows are still children while
		// the new ones are added.
		foreach (Transform row in recordListRoot.transform) {
			Destroy(row.gameObject);
		}
		for (int i = 0; i < board.MyList.Count; i++) {
			GameObject row = (GameObject)Instantiate(prefabByItem);
			row.transform.parent = recordListRoot.transform;
			row.SetActive(true);
			SyvolinLocalLeaderboard.LeaderboardItemRecord record = board.MyList[i];
			// Ranks start at 1 for the first record in MyList, and each copy of the prefab must
			// carry a RecordItemController.
			row.GetComponent<RecordItemController>().SetInfo(i + 1, record.GetName, record.GetScore, record.GetTime);
		}
	}
	
	void OnEnable () {
 	
	}

	// 按下 Button classic 按鈕的事件
	void ButtonClickByClassic(){
		LoadRecordListByType(Const.FILE_LEADERBOARD_CLASSIC);
		labSubTitle.text = "Classic";
		// All three buttons are first reset to red and then the chosen one is set to light yellow.
		// UpdateColor is then called on every button so the new default colors show.
		btnClassic.defaultColor = new Color(1f, 0f, 0f, 1f);
		btnTimeAttack.defaultColor = new Color(1f, 0f, 0f, 1f);
		btnNightmare.defaultColor = new Color(1f, 0f, 0f, 1f);
		
		btnClassic.defaultColor = new Color(1f, 1f, 0.5f, 1f);
		
		btnClassic.UpdateColor(true, true);
		btnTimeAttack.UpdateColor(true, true);
		btnNightmare.UpdateColor(true, true);
		
	}
	
	void ButtonClickByTimeAttack(){
		LoadRecordListByType(Const.FILE_LEADERBOARD_TIMEATTACK);
		labSubTitle.text = "Time attack";
		// The reset has to come before the highlight; in the reverse order the chosen button would
		// end up red like the others.
		btnClassic.defaultColor = new Color(1f, 0f, 0f, 1f);
		btnTimeAttack.defaultColor = new Color(1f, 0f, 0f, 1f);
		btnNightmare.defaultColor = new Color(1f, 0f, 0f, 1f);
		
		btnTimeAttack.defaultColor = new Color(1f, 1f, 0.5f, 1f);
		
		btnClassic.UpdateColor(true, true);
		btnTimeAttack.UpdateColor(true, true);
		btnNightmare.UpdateColor(true, true);
		
	}
	
	void ButtonClickByNightmare(){
		LoadRecordListByType(Const.FILE_LEADERBOARD_NIGHTMARE);
		labSubTitle.text = "Nightmare";
		btnClassic.defaultColor = new Color(1f, 0f, 0f, 1f);
		btnTimeAttack.defaultColor = new Color(1f, 0f, 0f, 1f);
		btnNightmare.defaultColor = new Color(1f, 0f, 0f, 1f);
		
		btnNightmare.defaultColor = new Color(1f, 1f, 0.5f, 1f);
		
		btnClassic.UpdateColor(true, true);
		btnTimeAttack.UpdateColor(true, true);
		btnNightmare.UpdateColor(true, true);
		
	}
}
