/*
 * Keeps the run's score, combo multiplier, high score and elapsed play time, driven by score,
 * combo, crash and revive messages, and rebroadcasts each change as formatted text. The high score
 * is stored in PlayerPrefs under "highscore" plus the leaderboard chosen from game type and
 * difficulty, and can be raised from a loaded leaderboard's local entry. OnEndGame broadcasts the
 * final score and submits it.
 */
using UnityEngine;

public class ScoreData : MonoBehaviour
{
    public static int DOT_BASE_VALUE = 1;

    public int currentCombo;
    public int score;
    public int highscore;
    public GameLeaderboard leaderboardToSubmitTo;
    private bool initHighScore;

    private bool _triggeredHighscoreSound;
    public bool IsNewHighscore
    {
        get { return _triggeredHighscoreSound; }
    }

    [HideInInspector]
    public float elapsedTime;
    private float lastTime;

    private int damageIndex;

    private bool _stopTimer;

    private LeaderboardModel _model;

    public LeaderboardModel BoardModel { get { return _model; } }
    public GameType GameMode { get { return _model.gameTypeLeaderboard; } }
    private void Awake()
    {
        // Must run before the PlayerPrefs read below, because the key includes
        // leaderboardToSubmitTo.
        SetupData();

        _triggeredHighscoreSound = false;

        initHighScore = false;
        // A missing key reads as 0.
        highscore = PlayerPrefs.GetInt("highscore" + leaderboardToSubmitTo);
        _model = gameObject.GetComponent<LeaderboardModel>();
    }

    private void SetupData()
    {
        var go = GameObject.FindGameObjectWithTag("GameController");
        var gameScript = go.GetComponent<GameFlowControl>();
        var gameType = gameScript.gameType;
        var mode = DifficultyMode.GetDifficulty();
        leaderboardToSubmitTo = SocialGamingManager.MapToLeaderboard(gameType, mode);
    }

	void Start ()
    {
        currentCombo = 1;
        elapsedTime = 0;
        // Real time is used, so elapsedTime ignores time scale; pauses and crashes are excluded in
        // Update instead.
        lastTime = Time.realtimeSinceStartup;
        _stopTimer = false;
	}

    void OnEnable()
    {
        Messenger<int>.AddListener("scoredata_addToScore", AddToScore);
        Messenger<int>.AddListener("scoredata_addCombo", AddToCombo);
        Messenger.AddListener("PlayerRevived", OnPlayerRevive);
        Messenger.AddListener("PlayerCrashedAndBurned", OnCrashNBurn);
        Messenger<LeaderboardModel>.AddListener("onFinishedLoadingLeaderboard", OnLeaderboardLoaded);
    }

    void OnDisable()
    {
        Messenger<int>.RemoveListener("scoredata_addToScore",AddToScore);
        Messenger<int>.RemoveListener("scoredata_addCombo",AddToCombo);
        Messenger.RemoveListener("PlayerRevived", OnPlayerRevive);
        Messenger.RemoveListener("PlayerCrashedAndBurned", OnCrashNBurn);
        Messenger<LeaderboardModel>.RemoveListener("onFinishedLoadingLeaderboard", OnLeaderboardLoaded);
    }

    private void OnCrashNBurn()
    {
        _stopTimer = true;
    }

    private void OnPlayerRevive()
    {
        _stopTimer = false;
    }


    public void OnEndGame()
    {
        Messenger<int>.Invoke("scoredata_finalscore", score);
        SocialGamingManager.SubmitScore(leaderboardToSubmitTo, score);
    }

    public void AddToScore(int baseValue)
    {
        // The combo multiplies the base points; for example, base 1 at combo 3 adds 3.
        int valueToAdd = baseValue * currentCombo;
        score += valueToAdd;
        CheckForHighscore();
        Messenger<string>.Invoke("currentScore", commaNumber(score));
        Messenger<int>.Invoke("currentScore_int", score);

        // This fires on every add once the score is at least 150, not only when it crosses 150.
        if (score >= 150)
        {
            GauntletAwardListener.UnlockPointoniumAward();
        }
    }

    public void AddBonusToScore(int bonus)
    {
        // Bonus points ignore the combo multiplier.
        score += bonus;
        CheckForHighscore();
        Messenger<string>.Invoke("currentScore", commaNumber(score));
        Messenger<int>.Invoke("currentScore_int", score);
    }

    private void CheckForHighscore()
    {
        // The record is saved as soon as it is beaten, mid-run; the sound plays only on the first
        // beat of the run.
        if (score > highscore)
        {
            highscore = score;
            PlayerPrefs.SetInt("highscore" + leaderboardToSubmitTo, highscore);
            Messenger<string>.Invoke("highscore", commaNumber(highscore));

            if (!_triggeredHighscoreSound)
            {
                Fabric.EventManager.Instance.PostEvent("ui/new_highscore", Fabric.EventAction.PlaySound, gameObject);
                _triggeredHighscoreSound = true;     
            }
        }
    }



    public void AddToCombo(int comboValue)
    {
        currentCombo += comboValue;
        Messenger<string>.Invoke("currentCombo", commaNumber(currentCombo));
    }

    public void MultiplyCombo(int factor)
    {
        // A factor of 0 sets the combo to 0, after which AddToScore adds nothing until the combo
        // is raised.
        currentCombo *= factor;
        Messenger<string>.Invoke("currentCombo", commaNumber(currentCombo));
    }

    void Update()
    {
        // hack to set highscore on startup 
        if (!initHighScore)
        {
            // Sent once, on the first frame, with the stored high score.
            initHighScore = true;
            Messenger<string>.Invoke("highscore", commaNumber(highscore));
        }

        if (!PauseManager.instance.isPaused && !_stopTimer)
        {
            // Each frame adds the real seconds since the previous frame; lastTime still advances
            // while paused or crashed, so those gaps are dropped rather than added later.
            elapsedTime += Time.realtimeSinceStartup - lastTime;
        }

        lastTime = Time.realtimeSinceStartup;
    }

    public string commaNumber(int number)
    {
        // "n0" formats with group separators and no decimals; for example, 12345 becomes "12,345"
        // in an English culture.
        return number.ToString("n0");
    }

    private void OnLeaderboardLoaded(LeaderboardModel model)
    {
        // Only the leaderboard model on this object counts; loads of other models are ignored.
        if (model == _model)
        {
            var localPlayerHighscore = model.GetLocalPlayerHighscore();
            if (localPlayerHighscore != null && localPlayerHighscore.score > highscore)
            {
                // A higher online score replaces the value in memory without being saved to
                // PlayerPrefs.
                highscore = (int)localPlayerHighscore.score;
                Messenger<string>.Invoke("highscore", commaNumber(highscore));
                Messenger<string>.Invoke("setHighScoreName", localPlayerHighscore.displayName);
            }
            else
            {
                // Otherwise the value saved in PlayerPrefs is reloaded and rebroadcast.
                highscore = PlayerPrefs.GetInt("highscore" + leaderboardToSubmitTo);
                Messenger<string>.Invoke("highscore", commaNumber(highscore));
            }
        }
    }
}
