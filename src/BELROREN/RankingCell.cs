/*
 * Fills one row of a ranking list. Init writes a player's name, the points with a suffix and a
 * one-based place, and can tint the row for the local player and the place number for the top
 * three.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BELROREN{
public class RankingCell : MonoBehaviour {
    
    [SerializeField]
    private Image m_renderer;
    [SerializeField]
    private Text m_name;
    [SerializeField]
    private Text m_points;
    [SerializeField]
    private Text m_position;

    [SerializeField]
    private bool m_colorLocalPlayerDifferent;
    [SerializeField]
    private Color m_otherColor, m_playerColor, m_firstColor, m_secondColor, m_thirdColor, m_normalColor;
    
    [SerializeField]
    private string m_pointsSuffix = "pts";

    [Header("Position colors")]
    [SerializeField]
    private bool m_colorWinningPositions = true;

    /// <summary>
    /// position is zero-based and Init shows it plus one, so index 0 reads as "1" and gets the
    /// first-place color.
    /// </summary>
    public void Init(string name, int points, int position, bool isPlayer)
    {
        m_name.text = name;
        m_points.text = points + m_pointsSuffix;

        // When this flag is off, the row keeps whatever color the prefab had.
        if (m_colorLocalPlayerDifferent)
        {
            m_renderer.color = isPlayer ?  m_playerColor : m_otherColor; 
        }

        m_position.text = (position+1)+""; 

        if (m_colorWinningPositions)
        {
            if (position == 0)
            {
                m_position.color = m_firstColor;
            }else if (position == 1)
            {
                m_position.color = m_secondColor;
            }else if (position == 2)
            {
                m_position.color = m_thirdColor;
            }else{
                m_position.color = m_normalColor;
            }
        }

    }
}
}
