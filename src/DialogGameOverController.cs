using UnityEngine;


/// <summary>
/// Plays the game-over sound and shows its group each time the dialog is enabled, and moves the
/// group away again when it is disabled.
/// </summary>
public class DialogGameOverController : MonoBehaviour
{
	public AudioClip audioClip;

	public float volume = 1f;
	public float pitch = 1f;

	private Transform transGameOver;

	GameDbo dbo = new GameDbo ();

	private static DialogGameOverController instance = null;

	public static DialogGameOverController Instance {
		get {
			return instance;
		}
	}

	public void PlayGameOverSound ()
	{
		NGUITools.PlaySound(audioClip, volume, pitch);
	}
	
	// Use this for initialization
	void Awake ()
	{
		// A second instance removes only this component, not its game object.
		if (instance != null && instance != this) {
			Destroy (this);
			return;
		} else {
			instance = this;
		}

		transGameOver = gameObject.transform.FindChild ("Group-NormalGameOver");
		// The volume is needed before Start, by OnEnable when the dialog is first shown.
		Start ();
	}
	
	// Use this for initialization
	void Start ()
	{		
		// A missing "isMuted" key reads as 0, so the sound plays at full volume by default.
		if (PlayerPrefs.GetInt ("isMuted") == 0) {
			volume = 1;
		} else {
			volume = 0;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void OnDisable ()
	{
		if (null != transGameOver) {
			transGameOver.localPosition = new Vector3 (-5000, 0, 0);
		}
	}

	void OnEnable ()
	{
		// Nothing is shown or played until UserDataController exists.
		if (null == UserDataController.Instance) {
			return;
		}

		PlayGameOverSound ();

		transGameOver.localPosition = Vector3.zero;

	}
}
