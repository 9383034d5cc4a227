using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Glue for the Tapjoy offerwall: keeps the player's Tapjoy currency balance and reports it to the
/// listener given to Init. The offerwall itself is the Tapjoy SDK's;
/// the balance only changes through Spend.
/// </summary>
public class TapjoyHandler : SSingleton<TapjoyHandler>
{
	private Action<int> onBalance;

	public int Balance { get; private set; }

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
		int spent = Mathf.Min(amount, Balance);
		Balance -= spent;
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
