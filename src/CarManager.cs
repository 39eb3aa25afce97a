/*
 * Scene singleton that holds the player car models, the car container and the entrance curve, plus
 * the accident flag that cars poll. The first CarCrashed after a restart starts a 2.5 s timer that
 * sets the flag. A new camera position clears the flag, RestartGame re-arms the timer, and
 * ForceAwareAccident sets the flag at once.
 */
using System.Collections;
using BELROREN;
using UnityEngine;

public class CarManager : MonoBehaviour
{
    private static CarManager s_instance;

    [SerializeField]
    private PlayerCar[] m_carPlayerModel;

    public AnimationCurve carEntranceCurve;

    [SerializeField]
    private Transform m_carContainer;

    private Vector3 m_launchPoint;

    private bool m_accidentHappened;

    private bool m_accidentAwared;

	public static Transform Container
	{
		get
		{
			return s_instance.m_carContainer;
		}
	}

	public static CarManager Instance
	{
		get
		{
			return s_instance;
		}
	}

	private void Awake()
	{ 
		s_instance = this;
		GameEvents.LevelLoaded += HandleLevelLoaded;
		GameEvents.NewCameraPosition += HandleNewCameraPosition;
        GameEvents.CarCrashed += GameEvents_CarCrashed;
        GameEvents.RestartGame += GameEvents_GameRestarted;
	}

	private void OnDestroy()
	{
		GameEvents.LevelLoaded -= HandleLevelLoaded;
		GameEvents.NewCameraPosition -= HandleNewCameraPosition;
        GameEvents.CarCrashed -= GameEvents_CarCrashed;
        GameEvents.RestartGame -= GameEvents_GameRestarted;
	}

    public PlayerCar GetPlayerCar()
    {
        // Upgrade level 1 maps to index 0, and levels beyond the model count use the last model.
        int index = MonoSingleton<UpgradeManager>.Instance.GetCarUpgrade() - 1;
        index = Mathf.Min(index, m_carPlayerModel.Length - 1);
        return m_carPlayerModel[index];
    }

    private void GameEvents_CarCrashed()
    {
        if (!m_accidentHappened)
        {
            m_accidentHappened = true;
            // m_accidentHappened makes later crashes start no further timers until a restart.
            StartCoroutine(AwareAccident());
        }
    }

    private IEnumerator AwareAccident()
    {
        yield return new WaitForSeconds(2.5f);
        m_accidentAwared = true;
    }

    public void ForceAwareAccident()
    {
        m_accidentAwared = true;
    }

	private void HandleLevelLoaded(Level obj)
	{
		m_launchPoint = obj.LaunchPosition;
	}

	private void HandleNewCameraPosition(Transform obj)
	{
		m_accidentAwared = false;
	}

	public static void Explosion()
	{
        s_instance.ExplosionInternal();
	}

	private void ExplosionInternal()
	{
		return;
	}

	public static bool AccidentAwared()
	{
		// Returns false when no instance exists.
		return !(s_instance == null) && s_instance.m_accidentAwared;
	}

    public void GameEvents_GameRestarted()
    {
        m_accidentHappened = false;
    }
}
