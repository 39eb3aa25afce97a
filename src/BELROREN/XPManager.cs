/*
 * Singleton front for the required XP component. It exposes level and progress, routes GiveXP to
 * XP, and raises the static LevelUp and XPChanged events. With save between boots enabled, it
 * restores level and XP from PlayerPrefs in Awake and writes them back after each award.
 */
using UnityEngine;

namespace BELROREN{
[RequireComponent(typeof(XP))]
public class XPManager : MonoBehaviour {

    static private XPManager s_instance;

    public const string CURRENT_XP = "current_xp";
    public const string CURRENT_LEVEL = "current_level";

    public static System.Action<float> XPChanged;
	public static void SendXPChangedEvent(float normalizedValue)
	{
		if (XPChanged != null)
		{
            XPChanged(normalizedValue);
		}
	}

    public static System.Action<int> LevelUp;
    public static void SendLevelUpEvent(int newValue)
    {
        if (LevelUp != null)
        {
            LevelUp(newValue);
        }
    }

    [SerializeField]
    private bool m_saveBetweenBoots;

    private XP m_xp;

	public static XPManager Instance{
        get{
            return s_instance;
        }
    }

    public int Level
    {
        get{
            return m_xp.Level;
        }
    }

    public float CurrentXPNormalized
    {
        get{
            return m_xp.CurrentXPNormalized;
        }
    }

    public int CurrentXP
    {
        get{
            return m_xp.CurrentXP;
        }
    }

    public int MaxLevel
    {
        get{
            return m_xp.MaxLevel;
        }
    }

	
    private void Awake()
    {
        if (s_instance == null)
        {
            s_instance = this;
        }else
        {
            Destroy(gameObject);
        }

		
		m_xp = GetComponent<XP>();

        if (m_saveBetweenBoots)
        {
            // Missing keys read as 0, so a first launch passes level 0 and XP 0 to XP.Init.
            int level = PlayerPrefs.GetInt(CURRENT_LEVEL, 0);
            int xp = PlayerPrefs.GetInt(CURRENT_XP, 0);

            m_xp.Init(level, xp);
        }
    }

	public void GiveXP(int xp)
	{
        // LevelUp fires before XPChanged. The level is saved only on a level up, while current XP
        // is saved after every award.
        bool levelUp = m_xp.GiveXP(xp);
        if (levelUp)
        {
            SendLevelUpEvent(m_xp.Level);
            if (m_saveBetweenBoots)
            {
                PlayerPrefs.SetInt(CURRENT_LEVEL, m_xp.Level);
            }
        }
        // Listeners get the normalized progress from XP, not the raw amount.
        SendXPChangedEvent(m_xp.CurrentXPNormalized);

        if (m_saveBetweenBoots)
        {
            PlayerPrefs.SetInt(CURRENT_XP, m_xp.CurrentXP);
        }
	}

}
}
