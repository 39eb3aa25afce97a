/*
 * Builds the final ranking once in Start. It clones the cell template under the layout for each
 * entry in Ranking.RankedPlayers, in list order, and passes the list index as the zero-based
 * place.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace BELROREN{
public class RankingWidget : MonoBehaviour {

    [SerializeField]
    private RankingCell m_cellModel;
    [SerializeField]
    private VerticalLayoutGroup m_layout;
	
    void Start () {
        List<RankedPlayer> rankedPlayers = Ranking.RankedPlayers;

        for(int i = 0; i< rankedPlayers.Count; i++)
        {
            RankedPlayer player = rankedPlayers[i];
            RankingCell cell = Instantiate(m_cellModel, m_layout.transform);
            cell.Init(player.Name, player.Points, i, player.IsLocalPlayer);
        }
    }
}
}
