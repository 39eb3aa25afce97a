/*
 * Holds the current world index and a randomly chosen level of that world, exposed through static
 * accessors that read the instance set in Awake. The world index starts from the player's XP
 * level. A level-up updates the index, picks new level data and reports the world as completed.
 * Each game restart picks another random level within the same world.
 */
using BELROREN;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    private static LevelManager s_instance;

    public static int Level
    {
        // Unclamped world index, which can pass the last entry of m_worlds; ResetInternal clamps
        // it only when picking data.
        get { return s_instance.m_world; }
    }

    [SerializeField]
    private WorldData[] m_worlds;

    private int m_world = 0;

    private WorldData m_worldlData;
    private LevelData m_levelData;

    void Awake()
    {
        s_instance = this;
        m_world = XPManager.Instance.Level;

        ResetInternal();

        GameEvents.RestartGame += HandleRestart;
        GameEvents.CarGenerated += HandleCarGenerated;
        XPManager.LevelUp += XPManager_LevelUp;
    }

    void OnDestroy()
    {
        GameEvents.RestartGame -= HandleRestart;
        GameEvents.CarGenerated -= HandleCarGenerated;
        XPManager.LevelUp -= XPManager_LevelUp;
    }



    // Use this for initialization
    void Start()
    {

    }

    public void HandleRestart()
    {
        ResetInternal();
    }

    public static void ScoreCar()
    {

    }

    private void HandleCarGenerated()
    {

    }

    public static void RandomizeLayout()
    {
        // Random.Range with int bounds excludes the maximum, so any index from 0 to levels.Length
        // - 1 can be chosen.
        s_instance.m_levelData = s_instance.m_worldlData.levels[Random.Range(0, s_instance.m_worldlData.levels.Length)];
    }

    public static string GetCurrentLayout()
    {
        return s_instance.m_levelData.layout;
    }

    private void ResetInternal()
    {
        // Past the last world, the last one is reused: with 3 worlds and m_world = 5, index 2 is
        // taken.
        int level = Mathf.Min(m_world, m_worlds.Length - 1);
        m_worldlData = m_worlds[level];
        m_levelData = m_worldlData.levels[Random.Range(0, m_worldlData.levels.Length)];
    }

    public static LevelData GetCurrentLevelData()
    {
        return s_instance.m_levelData;
    }

    private void UpgradeWorld()
    {
        ResetInternal();
        GameManager.Instance.WorldCompleted();
    }

    private void XPManager_LevelUp(int obj)
    {
        m_world = XPManager.Instance.Level;
        UpgradeWorld();
    }

}
