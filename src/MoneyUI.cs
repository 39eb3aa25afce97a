/*
 * Shows the bank balance, read once on Start and then rewritten with the new amount on every
 * MoneyValueChanged event.
 */
using BELROREN;
using Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class MoneyUI : BaseBehaviour
{

    [SerializeField]
    private Text m_bankBalance = null;

    protected override void Start()
    {
        m_bankBalance.text = "$" + BELROREN.Bank.Instance.Money.ToString("#,##0");
    }

    protected override void Awake()
    {
        base.Awake();
        BELROREN.Bank.MoneyValueChanged += Bank_MoneyValueChanged;
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        BELROREN.Bank.MoneyValueChanged -= Bank_MoneyValueChanged;
    }


    private void Bank_MoneyValueChanged(long amount)
    {
        // 1500 shows as "$1,500".
        m_bankBalance.text = "$" + amount.ToString("#,##0");
    }
}
