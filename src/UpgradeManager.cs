/*
 * Singleton holding three upgrade levels. Each starts at 1 and is saved to PlayerPrefs as soon as
 * it rises. It also holds the cost curves and the gameplay values derived from the levels. It
 * records the time when the app is paused, and on resume, if more than a minute has passed, it
 * shows the while-you-were-away popup with the elapsed seconds.
 */
using Core.Utils;
using UnityEngine;
using BELROREN;

public class UpgradeManager : MonoSingleton<UpgradeManager>
{
	public enum Type
	{
		EXPLOSION, CAR_UPGRADE, EARNINGS
	}

	private const string EXPLOSION = "explosion";
	private const string CAR_UPGRADE = "car_upgrade";
	private const string EARNINGS = "earnings";

	private const float CAR_CASH_MULT = 0.1f;

	private int m_explosionLevel = 1;
	private int m_carUpgradeLevel = 1;
    private int m_earningsLevel = 1;

	public int GetCost(int level, Type type)
	{
		switch (type)
		{
			case Type.EXPLOSION:
            // Level 2 costs 1000 here, 6000 for the car upgrade and 2000 for earnings.
            return 250 * level * level;
				
			case Type.CAR_UPGRADE:
            return 250 * level * level * level * 3;

            case Type.EARNINGS:
            return 250 * level * level * 2;
		}

		return 0;
	}

	public int GetLevel(Type type)
	{
		switch (type)
		{
			case Type.EXPLOSION:
            return m_explosionLevel;

            case Type.CAR_UPGRADE:
            return m_carUpgradeLevel;

            case Type.EARNINGS:
            return m_earningsLevel;
		}

		return 0;
	}

    public int GetCarUpgrade()
    {
        return m_carUpgradeLevel;
    }

	public float GetCarCashMultiplier()
	{
		// Adds 10% per level above 1: level 3 gives 1.2.
		return 1 + (m_carUpgradeLevel - 1) * CAR_CASH_MULT;
	}

	public float GetExplosionForce()
	{
		// Level 1 gives 10.1 and level 5 gives 10.5.
		return 10 + m_explosionLevel * CAR_CASH_MULT;
	}

    public int GetEarningsPerMinute()
    {
        return 3 * m_earningsLevel;
    }
		
	public void Upgrade(Type type)
	{
		switch (type)
		{
			case Type.EXPLOSION:
			m_explosionLevel++;
			PlayerPrefs.SetInt(EXPLOSION, m_explosionLevel);
			break;

			case Type.CAR_UPGRADE:
			m_carUpgradeLevel++;
			PlayerPrefs.SetInt(CAR_UPGRADE, m_carUpgradeLevel);
            // Only the car upgrade raises an event.
            GameEvents.SendEventCarUpgraded();
			break;

            case Type.EARNINGS:
            m_earningsLevel++;
            PlayerPrefs.SetInt(EARNINGS, m_earningsLevel);
            break;
		}
	}


	protected override void Init()
	{
		// Missing keys fall back to level 1, matching the field defaults.
		m_explosionLevel = PlayerPrefs.GetInt(EXPLOSION, 1);
		m_carUpgradeLevel = PlayerPrefs.GetInt(CAR_UPGRADE, 1);
        m_earningsLevel = PlayerPrefs.GetInt(EARNINGS, 1);
	}

    void OnApplicationPause(bool pause)
    {
        if(pause)
        {
            PlayerPrefs.SetInt("timestamp", (int)Date.GetEpochTimeSeconds());
        }
        else
        {
            // With no stored timestamp the default is now, so the elapsed time is 0 and no popup
            // appears.
            int ts = PlayerPrefs.GetInt("timestamp", (int)Date.GetEpochTimeSeconds());
            int timeElapse = (int)Date.GetEpochTimeSeconds() - ts;
            if(timeElapse > 60)
            {
                WhileYouWereAwayPopUp popup = PopupBase.ShowPopup<WhileYouWereAwayPopUp>(WhileYouWereAwayPopUp.PREFAB_NAME);
                popup.Configure(timeElapse);
            }


        }
    }
}
