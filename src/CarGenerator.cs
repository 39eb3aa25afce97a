/*
 * Spawns traffic for one road side, and each child transform is one lane. On level load it reads
 * that side's lane data, takes the list of allowed cars, and sums their weights. A coroutine then
 * waits a random delay, picks a lane different from the last one, and spawns a weighted-random car
 * prefab there. A lane only gets a new car when its previous car is gone or has moved more than 8
 * units from the spawn point.
 */
using System.Collections;
using Core.Utils;
using UnityEngine;

public class CarGenerator : MonoBehaviour
{
    public enum TYPE
    {
        LEFT,
        RIGHT
    }

    private bool m_generate;

    [SerializeField]
    private TYPE m_type;

    /// <summary>
    /// One slot per child lane, sized in Awake from the child count at that time.
    /// </summary>
    private Car[] m_lastLaneCar;

    private LevelData.LaneData m_laneData;

    private LevelData m_levelData;

    private LevelData.CarData[] m_allowedCars;

    private int m_maxWeight;

    /// <summary>
    /// Starts at -1 so any lane can be picked first.
    /// </summary>
    private int m_lastLane = -1;

    private void Awake()
    {
        m_lastLaneCar = new Car[transform.childCount];
        GameEvents.LevelLoaded += GameEvents_LevelLoaded;
        GameEvents.PlayerCrashed += GameEvents_PlayerCrashed;
    }

    private void OnDestroy()
    {
        GameEvents.LevelLoaded -= GameEvents_LevelLoaded;
        GameEvents.PlayerCrashed -= GameEvents_PlayerCrashed;
    }

    private void GameEvents_PlayerCrashed()
    {
    }

    private void HandleDifficultyIncreased()
    {
        this.SetLaneData();
    }

	private void GameEvents_LevelLoaded(Level obj)
	{
        SetLaneData();
		StartGenerating();
	}

	private void HandleGameOver()
	{
		base.StopAllCoroutines();
		StartGenerating();
	}

	private void HandleLevelComplete()
	{
		base.StopAllCoroutines();
	}

	private void HandleGameStarted()
	{
        SetLaneData();
		StartGenerating();
	}

	private void HandleAllCarsGenerated()
	{
		Debug.Log("all cars generated cpmpleted");
	}

	private void StartGenerating()
	{
		// Generation only starts when both the minimum and maximum delays are positive; otherwise
		// this side spawns nothing.
		if (m_laneData.delaySpawnTimeMin > 0 && m_laneData.delaySpawnTimeMax > 0)
        {
		    StartCoroutine(CarGenerationCoroutine());
        }
    }

	private void SetLaneData()
    {
        m_levelData = LevelManager.GetCurrentLevelData();
        switch (m_type)
        {
            case TYPE.LEFT:
                m_laneData = m_levelData.left;
                break;
            case TYPE.RIGHT:
                m_laneData = m_levelData.right;
                break;
        }

        CalculateMaxWeight();
    }

    private void CalculateMaxWeight()
    {
        // A lane override list wins whenever it is not empty.
        if (m_laneData.overrideAllowedCars.Length > 0)
        {
            m_allowedCars = m_laneData.overrideAllowedCars;
        }
        else
        {
            m_allowedCars = m_levelData.allowedCars;
        }

        // Total weight for the pick; weights 3 and 1 give 4.
        m_maxWeight = 0;
        for (int i = 0; i < m_allowedCars.Length; i++)
        {
            m_maxWeight += m_allowedCars[i].weight;
        }
    }

    public void GenerateCar(int lane)
    {
        var location = transform.GetChild(lane);

        Car car = m_lastLaneCar[lane];
        // A destroyed Unity object compares equal to null, so a destroyed car frees its lane.
        if (car == null || Vector3.Distance(car.transform.position, location.position) > 8)
        {
            Car carPrefab = GetCarInternal();
			Car newCar = Object.Instantiate<Car>(carPrefab, this.transform.parent);
            m_lastLaneCar[lane] = newCar;
			newCar.transform.position = location.position;
			newCar.transform.rotation = location.rotation;
			newCar.SetSide(this.m_type == TYPE.LEFT || this.m_type == TYPE.RIGHT);
            newCar.name = carPrefab.name;
            GameEvents.SendCarGeneratedEvent();
        }
    }

    private Car GetCarInternal()
    {
        // The integer Range leaves out the maximum. With weights 3 and 1, rolls 0–2 pick the first
        // car and a roll of 3 picks the second. When the total weight is 0, the first entry is
        // returned.
        int random = UnityEngine.Random.Range(0, m_maxWeight);
        int counter = 0;
        for (int i = 0; i < m_allowedCars.Length; i++)
        {
            var carData = m_allowedCars[i];
            counter += carData.weight;
            if (random < counter)
            {
                return carData.carObject;
            }
        }
        return m_allowedCars[0].carObject;
    }

    public float GetDelay()
    {
        return UnityEngine.Random.Range(m_laneData.delaySpawnTimeMin, m_laneData.delaySpawnTimeMax);        
    }

	private IEnumerator CarGenerationCoroutine()
	{
		// The first wait is 30% of a normal delay; for example, 5 s becomes 1.5 s.
		yield return new WaitForSeconds(this.GetDelay() * 0.3f);
		while (true)
		{
            int lanes = transform.childCount;
			int lane = -1;
            if (lanes > 1)
            {
                // Rerolls until the lane differs from the last one, so two lanes simply alternate.
                // A single lane skips the reroll, because it could never differ.
                do
                {
                    lane = UnityEngine.Random.Range(0, lanes);
                }
                while (lane == m_lastLane);

                m_lastLane = lane;
                
            }
            else
            {
                lane = 0;
            }

            this.GenerateCar(lane);
			yield return new WaitForSeconds(this.GetDelay());
		}
	}
}
