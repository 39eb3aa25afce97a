/*
 * Button for one upgrade type. It shows the next level's cost and either the current level or the
 * earnings rate, and it is interactable only when the bank holds enough money. The display
 * refreshes on start, on re-enable and on every balance change. Pressing buys through the bank and
 * upgrades through UpgradeManager. A hand hint appears while the upgrade is affordable, until a
 * press made while the hint is showing.
 */
using BELROREN;
using Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeButton : BaseBehaviour
{
	[SerializeField]
	private Text m_level;
	[SerializeField]
	private Text m_cost;
	[SerializeField]
	private UpgradeManager.Type m_type;
	[SerializeField]
	private Button m_button;
    [SerializeField]
    private GameObject m_ftueHand;

	private int m_upgradeCost;

	protected override void Start()
	{
		base.Start();
		UpdateUI();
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

	private void Bank_MoneyValueChanged(long obj)
	{
		UpdateUI();
	}

	protected override void OnReEnable()
	{
		base.OnReEnable();
		UpdateUI();
	}


	private void UpdateUI()
	{
		int level = UpgradeManager.Instance.GetLevel(m_type); 
		// Price of the next level: at explosion level 1, the cost of level 2 is 1000, shown as
		// "$1000" without separators.
		m_upgradeCost = UpgradeManager.Instance.GetCost(level + 1, m_type);
		m_cost.text = "$" + m_upgradeCost;
        if(m_type == UpgradeManager.Type.EARNINGS)
        {
            m_level.text = "$" + UpgradeManager.Instance.GetEarningsPerMinute() + " / min";
        }
        else
        {
            m_level.text = "Level " + level;
        }
		// A balance exactly equal to the cost is enough, as in Bank.Purchase.
		m_button.interactable = m_upgradeCost <= BELROREN.Bank.Instance.Money;
        if(m_ftueHand != null)
        {
            m_ftueHand.SetActive(false);
            if (m_button.interactable && !PlayerPrefsExtension.GetBool("UpgradeFUTE", false))
            {
                m_ftueHand.SetActive(true);
            }
        }
	}

	public void OnPressed()
	{
		if(BELROREN.Bank.Instance.Purchase(m_upgradeCost))
		{
			UpgradeManager.Instance.Upgrade(m_type);
			UpdateUI();
		}
        else
        {
            // A failed purchase disables the button until the next refresh.
            m_button.interactable = false;
        }
        if(m_ftueHand != null && m_ftueHand.active)
        {
            m_ftueHand.SetActive(false);
            PlayerPrefsExtension.SetBool("UpgradeFUTE", true);
        }
	}
}
