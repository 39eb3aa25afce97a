/*
 * Puts the player's car at this point, under CarManager's container, and launches it when the game
 * starts. Every launch point after the first in the session slides the car in from 180 units
 * behind, along z, then reports the car ready. An upgrade before the start replaces the car with
 * the current model, 1 unit higher.
 */
using System.Collections;
using System.Collections.Generic;
using Core.Utils;
using UnityEngine;

public class CarLaunchPoint : BaseBehaviour
{
    private PlayerCar m_car;

    private const float ENTRANCE_TIME = 1.5f;
    /// <summary>
    /// Static, so only the very first Start in the session skips the entrance slide.
    /// </summary>
    public static bool m_first = true;

    private bool m_gameStarted;

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(base.transform.position, 1f);
	}

    protected override void Awake()
    {
        base.Awake();
        GameEvents.GameStarted += GameStarted;
        GameEvents.CarUpgraded += GameEvents_CarUpgraded;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        GameEvents.GameStarted -= GameStarted;
        GameEvents.CarUpgraded -= GameEvents_CarUpgraded;
    }

    protected override void Start()
    {
        base.Start();
        m_car = Object.Instantiate<PlayerCar>(CarManager.Instance.GetPlayerCar(), CarManager.Container, false);
        m_car.transform.position = transform.position;
        if (!m_first)
        {
            StartCoroutine(CarEntrance());
        }        
        m_first = false;
    }

	private IEnumerator CarEntrance()
	{
        Vector3 positionInitial = m_car.transform.position + new Vector3(0, 0, -180);
        Vector3 positionEnd = transform.position;

        BoxCollider carCollider = m_car.GetComponentInChildren<BoxCollider>();
        var carBody = m_car.GetComponent<Rigidbody>();
        // The car is kinematic and its collider is off during the slide, so physics doesn't push
        // it off its path.
        carBody.isKinematic = true;
        carCollider.enabled = false;
        yield return new WaitForSeconds(0);
        float time = 0;
        
        while (time < ENTRANCE_TIME)
        {
            time += Time.deltaTime;
            // The manager's curve reshapes the normalized time, from 0 to 1, across the 1.5 s
            // slide.
            m_car.transform.position = Vector3.Lerp(positionInitial, positionEnd, CarManager.Instance.carEntranceCurve.Evaluate(time / ENTRANCE_TIME));
            yield return null;
        }
        m_car.transform.position = positionEnd;
        carCollider.enabled = true;
        carBody.isKinematic = false;

        GameEvents.SendCarReadyTolaunch();
		yield break;
	}

    private void GameStarted()
    {
		m_car.Launch();
		m_gameStarted = true;
    }

    private void GameEvents_CarUpgraded()
    {
        if (m_car != null)
        {
            if (!m_gameStarted)
            {
                // Stopping coroutines ends any entrance in progress before the car it moves is
                // destroyed.
                StopAllCoroutines();
                Destroy(m_car.gameObject);
                m_car = Object.Instantiate<PlayerCar>(CarManager.Instance.GetPlayerCar(), CarManager.Container, false);
                m_car.transform.position = transform.position + new Vector3(0, 1, 0);
                GameEvents.SendCarReadyTolaunch();
            }
        }
    }
}
