/*
 * Popup paying out idle earnings: Configure turns elapsed seconds into money, and collecting adds
 * it to the bank and closes the popup.
 */
using Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class WhileYouWereAwayPopUp : PopupBase
{
    public const string PREFAB_NAME = "Prefabs/WhileYouWereAwayPopUp";

    [SerializeField]
    private Text m_amountUI;

    private int m_amount;

    public void Configure(int time)
    {
        // Only whole minutes count: 150 seconds at 6 per minute give 2 * 6 = 12.
        m_amount = (time / 60) * UpgradeManager.Instance.GetEarningsPerMinute();
        m_amountUI.text = "$" + m_amount.ToString("#,##0");
    }

    public void OnCollectPressed()
    {
        BELROREN.Bank.Instance.AddMoney(m_amount);
        Close();
    }
}
