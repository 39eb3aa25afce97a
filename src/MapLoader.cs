/*
 * Loads map layouts as additive scenes and chains them end to end. Each Level announces itself on
 * load and is moved so its entry bound meets the exit bound of the level before it. Only the
 * current and previous levels are tracked.
 */
using BELROREN;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MapLoader : MonoBehaviour
{

    private Level m_previousLevel;
    private Level m_currentLevel;

    private bool m_first;
    private bool m_firstLoaded = false;

    private void Awake()
    {
        GameEvents.LevelLoaded += GameEvents_LevelLoaded;
        m_first = PlayerPrefsExtension.GetBool("FirstMap", true);
    }

    private void OnDestroy()
    {
        GameEvents.LevelLoaded -= GameEvents_LevelLoaded;
    }

    private void GameEvents_LevelLoaded(Level newLevel)
    {
        if(m_currentLevel != null)
        {
            // With the current level at (0,0,0), its final bound at (0,0,100) and the new initial
            // bound at (0,0,10), the new level lands at (0,0,90).
            newLevel.transform.position = m_currentLevel.transform.position + m_currentLevel.FinalPosition;
            newLevel.transform.position -= newLevel.InitialPosition;
        }
        m_previousLevel = m_currentLevel;
        m_currentLevel = newLevel;
    }

    public void UnloadLastLayout()
    {
        if(m_previousLevel != null)
        {
            Destroy(m_previousLevel.gameObject);
        }
    }

    public void LoadLayout()
    {
        // A fresh install gets the fixed first scene on the first call; the saved flag is cleared
        // only on the next call.
        if(m_first && m_firstLoaded)
        {
            PlayerPrefsExtension.SetBool("FirstMap", false);
            m_first = false;
        }

        LevelManager.RandomizeLayout();
        string layout = m_first ? "World_1_Level_1___1x1_model" : LevelManager.GetCurrentLayout();
        SceneManager.LoadScene(layout, LoadSceneMode.Additive);
        m_firstLoaded = true;
    }


}
