// Plain stand-in of the Tapjoy SDK: the offerwall is recorded, not shown, and no offer is ever completed. The service
// holds the earned currency: 0 unless a test's own call awards some.
using System;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		static int balance;

		public static void ShowOfferwall()
		{
			SdkRecords.Ads.Add("offerwall Tapjoy");
		}

		public static int GetCurrencyBalance()
		{
			return balance;
		}

		/// <summary>Spends up to the balance; returns the amount spent.</summary>
		public static int SpendCurrency(int amount)
		{
			int spent = Math.Min(amount, balance);
			balance -= spent;
			return spent;
		}

		/// <summary>An offer completed on the service (only a test's own call).</summary>
		public static void AwardCurrency(int amount)
		{
			balance += amount;
		}
	}
}
