/*
 * Progress bar showing the current level number and the next one, driven by game events. A game
 * start or a scored car clears the fill. A level-complete event plays the level-up animation
 * followed by idle, refreshes the numbers and shows the particle.
 */
using UI;
using UnityEngine;
using UnityEngine.UI;

public class LevelBar : MonoBehaviour
{
    private const string ANIM_LEVELBARLEVELUP = "LevelBarLevelUp";
    private const string ANIM_LEVELBARIDLE = "LevelBarIdle";
    [SerializeField]
    private GameObject m_particle = null;
    [SerializeField]
    private Image m_progress = null;
    [SerializeField]
    private Text m_levelA = null;
    [SerializeField]
    private Text m_levelB = null;


    /// <summary>
    /// True only between GameEvents_LevelComplete and ChangeTextEvent; while it is set, scored cars
    /// leave the fill alone.
    /// </summary>
    private bool m_animatign = false;
    private UIAnimator m_animator;
    private bool m_gameRunning = false;

    private void Awake()
    {
        m_animator = GetComponent<UIAnimator>();
        m_progress.fillAmount = 0;
        GameEvents.LevelComplete += GameEvents_LevelComplete;
        GameEvents.GameStarted += GameEvents_GameStarted;
        GameEvents.CarScored += GameEvents_CarScored;

    }

    private void OnDestroy()
    {
        GameEvents.LevelComplete -= GameEvents_LevelComplete;
        GameEvents.GameStarted -= GameEvents_GameStarted;
        GameEvents.CarScored -= GameEvents_CarScored;
    }

    private void OnEnable()
    {
        SetLeveltext();
        // Runs the scored-car handler with no car, so enabling the bar applies the same fill
        // reset.
        GameEvents_CarScored(0, null);
    }

    private void GameEvents_GameStarted()
    {
        m_progress.fillAmount = 0;
        m_gameRunning = true;
        m_animatign = false;
        SetLeveltext();
    }

    private void GameEvents_CarScored(int score, Car car)
    {
        if(!m_animatign && m_gameRunning)
        {
            m_progress.fillAmount = 0;
        }
    }

    private void GameEvents_LevelComplete()
    {
        m_gameRunning = false;
        m_animatign = true;

        m_animator.PlayAnimation(ANIM_LEVELBARLEVELUP, () => 
        {
            m_animator.PlayAnimation(ANIM_LEVELBARIDLE);
        });
        // Runs straight away, not after the animation, so the text and fill change as the level-up
        // animation starts.
        ChangeTextEvent();
    }

	public void ChangeTextEvent () 
    {
        if(m_particle)
        {
            m_particle.SetActive(true);
        }

        m_animatign = false;
        SetLeveltext();
        m_progress.fillAmount = 0;
    }

    private void SetLeveltext()
    {
        int levelIndex = LevelManager.Level;
        // LevelManager.Level starts at 0: at level 0, m_levelA shows 1 and m_levelB shows 2.
        m_levelB.text = (levelIndex + 2).ToString();
        m_levelA.text = (levelIndex + 1).ToString();
    }
}
