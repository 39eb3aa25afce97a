/*
 * Shows the player's level and XP progress in optional Text and Image fields. It refreshes on XP
 * and level-up events, on Start, and on each later enable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BELROREN
{
    public class XPWidget : MonoBehaviour
    {
        [Header("Every single object is optional")]
        [SerializeField]
        private Text m_levelText;
        [SerializeField]
        private Image m_progressImage;
        [SerializeField]
        private string m_suffix;
        [SerializeField]
        private string m_prefix;



        /// <summary>
        /// Subscribing in Awake and unsubscribing in OnDestroy keeps the widget listening even
        /// while disabled.
        /// </summary>
        private void Awake()
        {
            XPManager.XPChanged += HandleXPChanged;
            XPManager.LevelUp += HandleLevelUp;
        }

        private bool m_started;
 
        private void Start()
        {
            ConfigureText();
            m_started = true;
        }

        private void OnEnable()
        {
            // The first enable comes before Start, which does the initial refresh, so only later
            // enables refresh here.
            if (m_started)
            {
                ConfigureText();
            }
        }

        private void ConfigureText()
        {
            int level = XPManager.Instance.Level;
            float normalized = XPManager.Instance.CurrentXPNormalized;

            if (m_levelText != null)
                m_levelText.text = m_prefix + " " + (level + 1) + " " + m_suffix;

            if (m_progressImage != null)
                m_progressImage.fillAmount = normalized;
        }

        private void OnDestroy()
        {
            XPManager.XPChanged -= HandleXPChanged;
            XPManager.LevelUp -= HandleLevelUp;
        }

        private void HandleLevelUp(int obj)
        {
            ConfigureText();
        }

        private void HandleXPChanged(float obj)
        {
            ConfigureText();
        }

    }
}
