/*
 * Keeps one shared, static list of RankedPlayer entries and a RankingChanged callback. Each entry
 * fixes its name, points and local-player flag in the constructor and exposes them read-only.
 */
using System.Collections.Generic;

namespace BELROREN
{
    /// <summary>
    /// The board the ranking widgets read, best first, as it is ordered here.
    /// </summary>
    public static class Ranking
    {
        public static List<RankedPlayer> RankedPlayers = new List<RankedPlayer>();

        /// <summary>
        /// Null until a handler is added, so it must be checked before it is invoked.
        /// </summary>
        public static System.Action RankingChanged;
    }

    public class RankedPlayer
    {
        private string m_name;
        private int m_points;
        private bool m_isLocalPlayer;

        public RankedPlayer(string name, int points, bool isLocalPlayer)
        {
            m_name = name;
            m_points = points;
            m_isLocalPlayer = isLocalPlayer;
        }

        public string Name
        {
            get { return m_name; }
        }

        public int Points
        {
            get { return m_points; }
        }

        public bool IsLocalPlayer
        {
            get { return m_isLocalPlayer; }
        }
    }
}
