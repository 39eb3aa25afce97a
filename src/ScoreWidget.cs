/*
 * Drives the score labels for one of three screens chosen by TYPE. Every screen shows the current
 * score, all-time best and session best from ScoreManager.Instance. The game screen also follows
 * ScoreChanged, and every screen reruns its setup on a placement change and when re-enabled. The
 * game-over screen compares the finished score with the stored records, toggles record tags and
 * objects, and commits the round through UpdateScores.
 */
using UnityEngine;
using UnityEngine.UI;
using BELROREN;

public class ScoreWidget : MonoBehaviour {

	public enum TYPE{START=0,GAME=1,GAMEOVER=2}

    [Header("Every single object is optional")]
    [SerializeField]
    private TYPE m_where;

    [SerializeField]
    private bool m_tallyScore;
    [SerializeField]
	private Text m_score;
    [SerializeField]
    private Text m_bestScore;
	[SerializeField]
	private Text m_sessionBestScore;
    [SerializeField]
    private string m_suffix;

	[Header("GameOverScreenOnly")]
    [SerializeField]
    private bool m_tallyBests;
    [SerializeField]
    private bool m_useUpdatedRecords;
    [SerializeField]
    private GameObject m_bestTag;
	[SerializeField]
	private GameObject m_dailyBestTag;
    [SerializeField]
    private GameObject[] m_toDisableOnBest;
	[SerializeField]
	private GameObject[] m_toDisableOnSessionBest;

	private bool m_started;
	
    void Start () {
        if (m_where == TYPE.GAME)
        {
            ScoreManager.ScoreChanged += ScoreManager_ScoreChanged;
        }

        ScoreManager.PlacementChanged += ScoreManager_PlacementChanged;

		InternalInit();

		m_started = true;
    }

	/// <summary>
	/// Unity calls OnEnable before Start on first activation, so the flag stops a second setup next
	/// to the one Start does; later re-enables redo it.
	/// </summary>
	void OnEnable()
	{
		if (m_started)
		{
			InternalInit();
		}
	}

	void InternalInit()
	{
		switch(m_where)
		{
			case TYPE.GAME: StartAsGameScreen(); break;
			case TYPE.GAMEOVER: StartAsGameOverScreen(); break;
			case TYPE.START: StartAsStartScreen(); break;
		}
	}

    void OnDestroy()
    {
        if (m_where == TYPE.GAME)
        {
            ScoreManager.ScoreChanged -= ScoreManager_ScoreChanged;
        }

        ScoreManager.PlacementChanged -= ScoreManager_PlacementChanged;
    }

    private void StartAsGameScreen()
    {
        SetScore(0);

        SetBestScore(ScoreManager.Instance.BestScore);
		SetSessionScore (ScoreManager.Instance.BestSessionScore);
    }

	private void StartAsStartScreen()
	{
		SetScore(0);
		
		SetBestScore(ScoreManager.Instance.BestScore);
		SetSessionScore (ScoreManager.Instance.BestSessionScore);
	}

    void StartAsGameOverScreen()
    {
        int score = ScoreManager.Instance.Score;
        int bestScore = ScoreManager.Instance.BestScore;
		int sessionBestScore = ScoreManager.Instance.BestSessionScore;
		
		// Records are compared before UpdateScores runs, and an equal score counts as no record.
		bool isBest = score > bestScore;
		bool isDailyBest = score > sessionBestScore;

        if (m_bestTag != null)
        {
            m_bestTag.SetActive(isBest);

            if (isBest && BELROREN.SoundManager.Instance != null && BELROREN.SoundList.Instance != null)
            {
                BELROREN.SoundManager.PlayEffect(BELROREN.SoundList.Instance.HighScore);
            }
        }

		if (m_dailyBestTag != null)
        {
			// The session tag shows only for a session record that is not also an all-time record.
			// E.g. score 150, best 120 and session best 130 show just the best tag.
			m_dailyBestTag.SetActive(isDailyBest && !isBest);
        }

        foreach(GameObject go in m_toDisableOnBest)
        {
            go.SetActive(!isBest);
        }
			
		foreach(GameObject go in m_toDisableOnSessionBest)
		{
			go.SetActive(!isDailyBest);
		}

        // With updated records, the labels show bests that include this round, e.g. 150 and 150
        // above. Otherwise the old 120 and 130 show and the commit happens afterwards. Either way
        // UpdateScores runs once, resetting the score to 0.
        if (m_useUpdatedRecords)
        {
            ScoreManager.Instance.UpdateScores();
            bestScore = ScoreManager.Instance.BestScore;
            sessionBestScore = ScoreManager.Instance.BestSessionScore;
        }
		SetScore (score);

		SetBestScore (bestScore);
		SetSessionScore (sessionBestScore);

        if (!m_useUpdatedRecords)
        {
            ScoreManager.Instance.UpdateScores();
        }
    }

    void ScoreManager_PlacementChanged()
    {
		InternalInit();
    }
	
    void ScoreManager_ScoreChanged(int newScore)
    {
        SetScore(newScore);
    }

    private void SetScore(int value)
    {
        if (m_score != null)
        {
            m_score.text = value + m_suffix;
        }
    }

    private void SetBestScore(int value)
    {
        if (m_bestScore != null)
        {
            m_bestScore.text = value + m_suffix;
        }
    }

	private void SetSessionScore(int value)
	{
		if (m_sessionBestScore != null)
		{
			m_sessionBestScore.text = value + m_suffix;
		}
	}

}
