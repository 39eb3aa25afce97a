/*
 * Main menu screen that shows the best score and a new-collection badge from PlayerPrefs, and
 * opens or closes the collection screen. It keeps the tap-to-crash button locked until the intro
 * ends or a restart event arrives. It also listens for level-up events; a level-up is remembered
 * and shown as a new-world popup the next time the screen is enabled after the first start.
 */
using UI;
using UnityEngine;
using UnityEngine.UI;

using Core.Utils;
using Core.Ads;


public class StartScreen : BaseBehaviour
{
    const string ANIM_IDLE = "idle";
    const string ANIM_INTRO = "Intro";
    const string ANIM_FROMGAME = "FromGame";
    const string ANIM_NEWWORLDPOPUP = "NewWorldPopUp";

    [SerializeField] GameObject m_collectionScreen;

    [SerializeField] GameObject m_collectionNewBadge, m_tapToCrashText;
    [SerializeField] Button m_tapToCrashButton;
    [SerializeField] UIAnimator m_worldUnlocked;

    [SerializeField] Text m_best;

    /// <summary>
    /// Set in Start; OnEnable runs before Start on first activation, so the first showing plays the
    /// intro and later ones play FromGame.
    /// </summary>
    bool m_started = false;
    /// <summary>
    /// Set by any level-up and cleared once the popup plays, so several level-ups before a
    /// re-enable show a single popup.
    /// </summary>
    bool m_unlocked = false;

    /// <summary>
    /// Subscribed in Awake and removed in OnDestroy, so the handlers stay attached for this
    /// object's lifetime.
    /// </summary>
    void Awake(){
        GameEvents.CarReadyTolaunch += GameEvents_CarReadyTolaunch;
        GameEvents.RestartGame += GameEvents_RestartGame;	

        BELROREN.XPManager.LevelUp += XPManager_LevelUp;
    }

    protected override void OnDestroy(){
        base.OnDestroy();
        GameEvents.CarReadyTolaunch -= GameEvents_CarReadyTolaunch;
        GameEvents.RestartGame -= GameEvents_RestartGame;

        BELROREN.XPManager.LevelUp -= XPManager_LevelUp;
    }

    protected override void Start(){
        BELROREN.SoundManager.PlayMusic(BELROREN.SoundList.Instance.MenuMusic, true);
        m_started = true;
    }

    public void StartPressed(){
        m_tapToCrashText.SetActive(false);
        // Disabled at once so a second tap cannot start the game again; the RestartGame handler
        // re-enables it.
        m_tapToCrashButton.interactable = false;
        GameManager.Instance.StartGame();

        BELROREN.SoundManager.MusicFade(1, 0.7f, 0.6f, () =>
        {
        });

        BELROREN.SoundManager.PlayEffect(BELROREN.SoundList.Instance.Blip);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        m_collectionNewBadge.SetActive(BELROREN.PlayerPrefsExtension.GetBool("NewBadge"));

        // Hidden here and revealed only by the intro's completion callback or the RestartGame
        // handler.
        m_tapToCrashText.SetActive(false);
        m_tapToCrashButton.interactable = false;

        // The "#,##0" format adds group separators, so a best of 1234567 shows as "$1,234,567".
        m_best.text = "$" + PlayerPrefs.GetInt("best", 0).ToString("#,##0");

        if (m_started)
        {
            GetComponent<UIAnimator>().PlayAnimation(ANIM_FROMGAME, null);

            if(m_unlocked)
            {
                m_unlocked = false;
                m_worldUnlocked.gameObject.SetActive(true);
                m_worldUnlocked.PlayAnimation(ANIM_NEWWORLDPOPUP, () => {
                    m_worldUnlocked.gameObject.SetActive(false);
                });
            }
        }
        else
            GetComponent<UIAnimator>().PlayAnimation(ANIM_INTRO, () => {
                m_tapToCrashText.SetActive(true);
                m_tapToCrashButton.interactable = true;
            });
    }

    #region Events
    public void OnCollectionPressed(){
        m_collectionScreen.gameObject.SetActive(true);
        m_collectionNewBadge.SetActive(false);
        // Persisted so the badge stays hidden on later enables.
        BELROREN.PlayerPrefsExtension.SetBool("NewBadge", false);
    }

    public void OnCloseCollectionPressed(){
        m_collectionScreen.gameObject.SetActive(false);
    }
    #endregion

    #region GameEvents
    void GameEvents_CarReadyTolaunch()
    {
    }
    #endregion

    #region Unlockables
    void XPManager_LevelUp(int obj)
    {
        m_unlocked = true;
    }
    #endregion

    void GameEvents_RestartGame()
    {
        m_tapToCrashText.SetActive(true);
        m_tapToCrashButton.interactable = true;
    }
}
