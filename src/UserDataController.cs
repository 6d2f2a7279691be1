/*
 * Keeps one live instance of this component and copies the shared game state in
 * LoadingController.gameStatus into the on-screen labels. Refreshing labels also stores a new high
 * score through GameDbo whenever the running total beats the stored one. Separate calls show the
 * points and stars from a single touch, and an extra label with sound and fireworks when enough
 * stars are earned.
 */
using UnityEngine;

public class UserDataController : MonoBehaviour
{
    public UILabel userCurrentLevel;
    public UILabel userTotalScore;
    public UILabel userTargetValue;
    public UILabel userHighScore;
    public UILabel userCurrentStar;
    public UILabel userCurrentPop;
    public UILabel userCurrentCoin;

    public UIWidget StarTitle;
    public UIWidget PointTitle;

    public UIWidget GoodLabel;

    private static UserDataController instance;

    private GameDbo dbo = new GameDbo();

    public static UserDataController Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        // The first instance to wake wins; Destroy(this) removes only this duplicate component,
        // not its GameObject, and the early return keeps instance pointing at the first one.
        if (instance != null && instance != this)//判断是否已存在实例
        {
            Destroy(this);
            return;
        }
        instance = this;
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    /// <summary>
    /// 游戏开始
    /// </summary>
    public void BeginNewGame()
    {
        ClearGameStatePerLevel();

        LoadingController.gameStatus.playStatus = PlayStatus.Loading;

        LoadingController.gameStatus.stars = 0;

        UpdateGameStateAll();
    }

    /// <summary>
    /// Updates only the total score label; UpdateGameStateSlow updates the other labels and the
    /// stored high score.
    /// </summary>
    public void UpdateGameStateNormal()
    {
        userTotalScore.text = LoadingController.gameStatus.totalScore.ToString();
    }


    public void UpdateGameStateSlow()
    {
        userTargetValue.text = LoadingController.targetScore.ToString();

        // The stored level is zero-based, so currentLevel 0 shows as "1".
        userCurrentLevel.text = (LoadingController.gameStatus.currentLevel + 1).ToString();

        // The high score is only written when beaten: a total of 1200 against a stored 1000 stores
        // 1200, while 900 leaves 1000.
        if (LoadingController.gameStatus.totalScore > dbo.GetHighScore())
        {
            dbo.SetHighScore(LoadingController.gameStatus.totalScore);
        }

        userHighScore.text = dbo.GetHighScore().ToString();
        userCurrentCoin.text = dbo.CoinNum().ToString();
    }

    public void UpdateGameStateAll()
    {
        userTotalScore.text = LoadingController.gameStatus.totalScore.ToString();

        userTargetValue.text = LoadingController.targetScore.ToString();

        userCurrentLevel.text = (LoadingController.gameStatus.currentLevel + 1).ToString();

        if (LoadingController.gameStatus.totalScore > dbo.GetHighScore())
        {
            dbo.SetHighScore(LoadingController.gameStatus.totalScore);
        }

        userHighScore.text = dbo.GetHighScore().ToString();
        userCurrentCoin.text = dbo.CoinNum().ToString();
    }

    /// <summary>
    /// Resets label text only; gameStatus, the high score and the coin label keep their values.
    /// </summary>
    public void ClearGameStateAll()
    {
        this.userTotalScore.text = "0";
        this.userCurrentStar.text = "0";
        this.userCurrentPop.text = "0";

        this.userTargetValue.text = "0";
        this.userCurrentLevel.text = "0";
    }

    public void ClearGameStatePerLevel()
    {
        this.userCurrentPop.text = "0";
    }

    public void OneTouchPoints(ulong score, int starNum)
    {
        userCurrentPop.text = score.ToString();
        // Each of these objects needs a LabelLogic component, or GetComponent returns null and
        // setting State throws.
        userCurrentPop.GetComponent<LabelLogic>().State = LabelLogic.LabelState.Show;

        userCurrentStar.text = starNum.ToString();
        userCurrentStar.GetComponent<LabelLogic>().State = LabelLogic.LabelState.Show;

        PointTitle.GetComponent<LabelLogic>().State = LabelLogic.LabelState.Show;
        StarTitle.GetComponent<LabelLogic>().State = LabelLogic.LabelState.Show;
    }

    public void GoodLabelShow(int starNum)
    {
        // Ten stars is the threshold: 9 shows nothing, while 10 or more plays applause and
        // fireworks.
        if(starNum >= 10)
        {
            BunTableController.Instance.PlayPopApplause();

            GoodLabel.GetComponent<LabelLogic>().State = LabelLogic.LabelState.Show;
            BunTableController.Instance.LauncherFirework();
        }
    }
}
