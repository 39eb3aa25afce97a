/*
 * Keeps a fixed set of leaderboard slots in step with Ranking. It subscribes in Awake, redraws
 * right away and on every RankingChanged, and unsubscribes in OnDestroy. UpdateScore fills the
 * slots from the top of the ranked list. If an extra element is assigned and the local player did
 * not land in a slot, it also shows that player's own place below them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace BELROREN{
public class RealTimeRankingWidget : MonoBehaviour {

    [SerializeField]
    private Image[] m_rankingRenderers;
    [SerializeField]
    private Text[] m_rankingNames;
    [SerializeField]
    private Text[] m_rankingPoints;

    [Header("Space for local player not clasified (optional)")]
    [SerializeField]
    private GameObject m_extraElement;
    [SerializeField]
    private Image m_rankingExtraRenderer;
    [SerializeField]
    private Text m_rankingExtraName;
    [SerializeField]
    private Text m_rankingExtraPoints;
    [SerializeField]
    private Text m_extraRank;

    [SerializeField]
    private bool m_colorLocalPlayerDifferent;
    [SerializeField]
    private Color m_otherColor, m_playerColor;

    [SerializeField]
    private string m_pointsSuffix = "pts";

    void Awake()
    {
        Ranking.RankingChanged += Ranking_RankingChanged;
        UpdateScore();
    }

    void OnDestroy()
    {
        Ranking.RankingChanged -= Ranking_RankingChanged;
    }

    void Ranking_RankingChanged ()
    {
        UpdateScore();
    }

    public void UpdateScore()
    {
        List<RankedPlayer> rankedPlayers = Ranking.RankedPlayers;

        // The points array sets the slot count, and the name and renderer arrays are indexed in
        // parallel with it, so each needs at least that many entries.
        int numRankings = m_rankingPoints.Length;
        // With fewer ranked players than slots, the whole redraw is skipped and every slot keeps
        // its previous text.
        if (numRankings <= rankedPlayers.Count)
        {
            bool isInFirst = false;

            for (int i=0; i<numRankings; i++)
            {
                RankedPlayer info = rankedPlayers[i];

                m_rankingNames[i].text = info.Name;
                m_rankingPoints[i].text = info.Points + m_pointsSuffix;

                if (m_colorLocalPlayerDifferent)
                {
                    if (info.IsLocalPlayer)
                    {
                        isInFirst = true;
                        m_rankingRenderers[i].color = m_playerColor;
                    }else
                    {
                        m_rankingRenderers[i].color = m_otherColor;
                    }
                }
                
            }

            if (m_extraElement != null)
            {
                if (isInFirst)
                {
                    m_extraElement.SetActive(false);
                }else
                {
                    int localRank = 0;
                    RankedPlayer localPlayerInfo = null;
                    // Only entries past the visible slots are searched; if the local player
                    // appears more than once, the last match is used.
                    for (int i=numRankings; i<rankedPlayers.Count; i++)
                    {
                        if (rankedPlayers[i].IsLocalPlayer)
                        {
                            localRank = i;
                            localPlayerInfo = rankedPlayers[i];
                        }
                    }

                    if (localPlayerInfo == null)
                    {
                        m_extraElement.SetActive(false);
                        return;
                    }

                    m_extraElement.SetActive(true);
                    m_rankingExtraName.text = localPlayerInfo.Name;
                    m_rankingExtraPoints.text = localPlayerInfo.Points + m_pointsSuffix;
                    // The rank is shown one-based with a trailing dash, e.g. three slots and the
                    // local player at index 5 gives "6-".
                    m_extraRank.text = (localRank + 1) + "-";
                }
            }
        }
    }
}
}
