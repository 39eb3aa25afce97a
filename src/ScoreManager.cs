/*
 * Tracks the running score plus an all-time best and a session best for the active placement, a
 * string key that keeps records apart. All-time bests persist in PlayerPrefs under "bestScore"
 * plus the placement. Session bests live in an in-memory dictionary and vanish on restart. A round
 * is closed by UpdateScores, which commits the score to both bests and resets it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreManager : MonoBehaviour
{
    static private ScoreManager s_instance;
    public static ScoreManager Instance
    {
        get { return s_instance; }
    }

    private const string DEFAULT = "Detaulf";
    private const string BEST_SCORE = "bestScore";

    private string m_scorePlacement = DEFAULT;

    private Dictionary<string,int> m_sessionScoreSave = new Dictionary<string,int>();

    private int m_score;
    public int Score
    {
        get{ return m_score; }
    }
    private int m_bestScore;
    public int BestScore
    {
        get{ return m_bestScore; }
    }
    private int m_bestSessionScore;
    public int BestSessionScore
    {
        get{ return m_bestSessionScore; }
    }

    public static System.Action<int> ScoreChanged;
    public static void SendScoreChangedEvent(int newValue)
    {
        if (ScoreChanged != null)
        {
            ScoreChanged(newValue);
        }
    }

    public static System.Action PlacementChanged;
    public static void SendPlacementChangedEvent()
    {
        if (PlacementChanged != null)
        {
            PlacementChanged();
        }
    }

    void Awake()
    {
        if (s_instance == null)
        {
            s_instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        InternalInit();
    }

    private void InternalInit()
    {
        // Reloads both bests for the current placement and zeroes the score, so changing placement
        // discards the running score.
        m_score = 0;
        m_bestSessionScore = m_sessionScoreSave.ContainsKey(m_scorePlacement) ? m_sessionScoreSave[m_scorePlacement] : 0;

        m_bestScore = PlayerPrefs.GetInt(BEST_SCORE +  m_scorePlacement, 0);
    }

    public void ChangePlacement(string newPlacement)
    {
        if (m_scorePlacement != newPlacement)
        {
            m_scorePlacement = newPlacement;
            InternalInit();

            SendPlacementChangedEvent();
        }
    }

    /// <summary>
    /// AddScore always raises ScoreChanged, even when adding 0, while SetScore raises it only when
    /// the value differs.
    /// </summary>
    public void AddScore(int addScore)
    {
        m_score += addScore;
        SendScoreChangedEvent(m_score);
    }

    public void SetScore(int newScore)
    {
        if (newScore != m_score)
        {
            m_score = newScore;
            SendScoreChangedEvent(m_score);
        }
    }

    public void UpdateScores()
    {
        // E.g. score 120 with best 100 and session best 90 sets both to 120 and saves the best.
        // The score is then reset to 0 without raising ScoreChanged.
        if (m_score > m_bestScore)
        {
            m_bestScore = m_score;
            PlayerPrefs.SetInt(BEST_SCORE + m_scorePlacement, m_bestScore);
        }

        if (m_score > m_bestSessionScore)
        {
            m_bestSessionScore = m_score;

            if (m_sessionScoreSave.ContainsKey(m_scorePlacement))
            {
                m_sessionScoreSave[m_scorePlacement] = m_score;
            }else
            {
                m_sessionScoreSave.Add(m_scorePlacement, m_score);
            }
        }

        m_score = 0;
    }

    public int GetBestScore(string placement = null)
    {
        if (placement == null || m_scorePlacement == placement)
        {
            return m_bestScore;
        }
        // Another placement is read straight from PlayerPrefs, defaulting to 0.
        return PlayerPrefs.GetInt(BEST_SCORE + placement);
    }

}
