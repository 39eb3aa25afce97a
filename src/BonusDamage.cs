/*
 * While enabled, sums the amounts from car-scored events into a "$" label and adds each amount to
 * the bank.
 */
using UnityEngine;
using UnityEngine.UI;
using BELROREN;

public class BonusDamage : MonoBehaviour
{
    [SerializeField]
    private Text m_bonusText;
    private int m_amount;



    private void Awake()
    {
        
    }

    private void OnDestroy()
    {
        
    }

    private void OnEnable()
    {
        // The running total starts again from zero on every enable.
        m_amount = 0;
        GameEvents.CarScored += GameEvents_CarScored;
        m_bonusText.text = "$0";
    }

    private void OnDisable()
    {
        m_amount = 0;
        GameEvents.CarScored -= GameEvents_CarScored;
      
    }

    private void GameEvents_CarScored(int amount, Car car)
    {
        m_amount += amount;
        // Money goes to the bank on each event, separately from the displayed total.
        BELROREN.Bank.Instance.AddMoney(amount);
        m_bonusText.text = "$" + m_amount;
    }

 
}
