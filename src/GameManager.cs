/*
 * Central scene controller. Awake registers the single instance and the root canvas and shows the
 * start screen. Start loads the first map layout. Public methods called from UI and gameplay code
 * then switch between the start and game screens and forward milestones to GameEvents. The static
 * GameRunning flag is raised by StartGame and lowered by GameOver. Map changes go through
 * MapLoader: GoNextMap loads another layout, and FinishMapTransition broadcasts the restart before
 * destroying the previous layout.
 */
using BELROREN;
using Core.Utils;
using UI;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so Instance returns null to anything that reads it before this object has
    /// woken.
    /// </summary>
    private static GameManager s_instance;
    public static GameManager Instance
    {
        get
        {
            return s_instance;
        }
    }

    public static bool GameRunning = false;

    public Canvas Canvas;

    [SerializeField]
    private GameScreen m_gameScreen;
    [SerializeField]
    private StartScreen m_startScreen;
    [SerializeField]
    private ScoreEffect m_scoreModel;
    [SerializeField]
    private MapLoader m_mapLoader;
    [SerializeField]
    private TutorialScreen m_tutorialScreen;

    private void Awake()
    {
        s_instance = this;
        ScreenManager.Instance.SetRootCanvas(Canvas);
        m_gameScreen.gameObject.SetActive(false);
        m_startScreen.gameObject.SetActive(true);
    }

    void Start()
    {
        ShowScoreAtPosition(new Vector3(-1000, 0, 0), string.Empty);
        m_mapLoader.LoadLayout();
    }

    public void StartGame()
    {
        m_gameScreen.gameObject.SetActive(true);
        m_startScreen.gameObject.SetActive(false);
        GameEvents.SendGameStarted();
        GameRunning = true;
    }

    public void ActivateTutorial()
    {
        m_tutorialScreen.gameObject.SetActive(true);
    }

    public void WorldCompleted()
    {
        GameEvents.SendLevelComplete();
    }

    public void PlayerCrashed()
    {
        GameEvents.SendPlayerCrashedEvent();
    }

    public void GameOver()
    {
        GameEvents.SendGameOver();
        // GameRunning drops to false at once, while DramaticPause hides both screens only 1.5
        // seconds later.
        StartCoroutine(DramaticPause());
        GameRunning = false;
    }

    private System.Collections.IEnumerator DramaticPause()
    {
        yield return new WaitForSeconds(1.5f);
        m_gameScreen.gameObject.SetActive(false);
        m_startScreen.gameObject.SetActive(false);
    }

    public void GoNextMap()
    {
        m_mapLoader.LoadLayout();
    }

    public void Restart()
    {
        m_gameScreen.gameObject.SetActive(false);
        m_startScreen.gameObject.SetActive(true);
    }

    public void Update()
    {
        if (Input.GetKeyUp(KeyCode.S))
        {
            // Releasing the S key grants 5 XP through XPManager.
            XPManager.Instance.GiveXP(5);
        }
    }

    public void ShowScoreAtPosition(Vector3 worldPosition, string text, bool good = true)
    {
        // Each call instantiates a fresh copy of the score prefab, and ScoreEffect destroys it
        // itself when its animation ends.
        ScoreEffect instance = Instantiate(m_scoreModel);
        instance.transform.position = worldPosition;
        instance.SetText(text, good);
    }

    public void FinishMapTransition()
    {
        GameEvents.SendRestartGame();
        m_mapLoader.UnloadLastLayout();
    }


}
