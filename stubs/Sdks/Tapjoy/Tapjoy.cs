// Plain stand-in of the Tapjoy SDK: the offerwall is recorded, not shown, and no offer is ever completed.
namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static void ShowOfferwall()
		{
			SdkRecords.Ads.Add("offerwall Tapjoy");
		}
	}
}
