using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Glue for the Tapjoy offerwall: reads the player's Tapjoy currency balance from the Tapjoy SDK, which holds it,
/// spends it through the SDK and reports it to the listener given to Init.
/// </summary>
public class TapjoyHandler : SSingleton<TapjoyHandler>
{
	private Action<int> onBalance;

	public int Balance { get { return TapjoyUnity.Tapjoy.GetCurrencyBalance(); } }

	/// <summary>
	/// Registers the balance listener and reports the current balance once.
	/// </summary>
	public void Init(Action<int> onBalance)
	{
		this.onBalance = onBalance;
		StartCoroutine(ReportBalance());
	}

	public void ShowOfferwall()
	{
		TapjoyUnity.Tapjoy.ShowOfferwall();
		// The offerwall closes again; the balance is read back as after a real close.
		StartCoroutine(ReportBalance());
	}

	/// <summary>
	/// Spends up to the balance; onSpent gets the amount actually spent.
	/// </summary>
	public void Spend(int amount, Action<int> onSpent)
	{
		int spent = TapjoyUnity.Tapjoy.SpendCurrency(amount);
		if (onSpent != null)
			onSpent(spent);
		if (onBalance != null)
			onBalance(Balance);
	}

	IEnumerator ReportBalance()
	{
		yield return null;
		if (onBalance != null)
			onBalance(Balance);
	}
}
