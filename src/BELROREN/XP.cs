using UnityEngine;

namespace BELROREN
{
    /// <summary>
    /// Level (from 0) and the XP gathered toward the next one. The table holds the XP each level
    /// needs to pass, so its length is the last level that can be reached.
    /// </summary>
    public class XP : MonoBehaviour
    {
        [SerializeField]
        private int[] m_xpPerLevel = new int[0];

        private int m_level;
        private int m_currentXP;

        public int Level
        {
            get { return m_level; }
        }

        public int CurrentXP
        {
            get { return m_currentXP; }
        }

        public int MaxLevel
        {
            get { return m_xpPerLevel.Length; }
        }

        /// <summary>
        /// Share of the current level's need already gathered; 1 on the last level.
        /// </summary>
        public float CurrentXPNormalized
        {
            get { return m_level >= MaxLevel ? 1 : (float)m_currentXP / m_xpPerLevel[m_level]; }
        }

        public void Init(int level, int xp)
        {
            m_level = level;
            m_currentXP = xp;
        }

        /// <summary>
        /// True when at least one level was gained; what is left over counts toward the next level.
        /// </summary>
        public bool GiveXP(int xp)
        {
            bool levelUp = false;
            m_currentXP += xp;
            while (m_level < MaxLevel && m_currentXP >= m_xpPerLevel[m_level])
            {
                m_currentXP -= m_xpPerLevel[m_level];
                m_level++;
                levelUp = true;
            }
            return levelUp;
        }
    }
}
