/*
 * Adds up the money scored since the last launch and shows it with thousands separators. It also
 * keeps the best total in PlayerPrefs under "best". It starts hidden, and Collect puts the current
 * total in the bank.
 */
using UnityEngine;
using BELROREN;
using UnityEngine.UI;

public class DamagePopUp : MonoBehaviour
{
    [SerializeField]
    private Text m_damageDone;

    private int m_amountScored;

    private int m_best;

	 void Awake()
	{
        GameEvents.CarScored += GameEvents_CarScored;
        GameEvents.CarLaunched += GameEvents_CarLaunched;

        m_best = PlayerPrefs.GetInt("best", 0);
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        GameEvents.CarScored -= GameEvents_CarScored;
        GameEvents.CarLaunched -= GameEvents_CarLaunched;
    }


    private void GameEvents_CarScored(int amount, Car car)
    {
        m_amountScored += amount;
        // For example, 12345 shows as "$12,345".
        m_damageDone.text = "$" + m_amountScored.ToString("#,##0");

        if (m_amountScored > m_best)
        {
            m_best = m_amountScored;
            PlayerPrefs.SetInt("best", m_best);
        }       
    }

    private void GameEvents_CarLaunched()
    {
        m_amountScored = 0;
        m_damageDone.text = "$0";
    }

	public void Collect()
	{
        Bank.Instance.AddMoney(m_amountScored);
	}
}
