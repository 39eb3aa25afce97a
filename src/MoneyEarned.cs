/*
 * Short-lived money label that destroys itself after one second, or earlier when a car is
 * launched.
 */
using System.Collections;
using System.Collections.Generic;
using Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class MoneyEarned : BaseBehaviour
{

	[SerializeField]
	private Text m_money = null;

	protected override void Awake()
	{
		GameEvents.CarLaunched += GameEvents_CarLaunched;
        StartCoroutine(KillMe());
	}

	protected override void OnDestroy()
	{
		GameEvents.CarLaunched -= GameEvents_CarLaunched;
	}

	private void GameEvents_CarLaunched()
	{
		Destroy(this.gameObject);
	}

	public void Configure(int amount)
	{
		// Configure(250) shows "+$250", with no thousands separator.
		m_money.text = "+$" + amount;
	}

    private IEnumerator KillMe()
    {
        yield return new WaitForSeconds(1);
        Destroy(this.gameObject);
    }



}
