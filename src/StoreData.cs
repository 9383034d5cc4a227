/// <summary>
/// 상점 테이블 (Data/Store.json). 탭은 (StoreData.eType)탭번호: Gem 0, Item 1, Special 2.
/// currency 도 같은 enum 을 쓴다 (StorePopup.texCurrency[(int)currency]): 보석 Gem, 결제 Money, 광고 Ads.
/// </summary>
[System.Serializable]
public class StoreData : DataTable<StoreData.eType, StoreData.Data> {

	public enum eType {
		Gem = 0,
		Item = 1,
		Special = 2,
		Money = 3,
		Ads = 4,
	}

	[System.Serializable]
	public class Data {
		public eType type;		// 탭
		public int seq;			// 탭 안의 그림/문구 번호 ("shop_item_gem_{seq:00}", "shop_item_special_{seq:00}")
		public int value;		// Gem: 결제 보석 수 또는 광고 대기 칸(ExploreItemTime), Item: UseItemPopup.eType, Special: InAppPurchaseManager.ITEMS 번호
		public int count;		// 받는 보석 수 (결제 상품 id "rabbitplanet_gem_{count:00}")
		public eType currency;
		public int sale;		// 0 보다 크면 할인 표시 (%)
	}

	protected override eType TypeOf(Data row) {
		return row.type;
	}

	public int GetCount(eType type) {
		return Count(type);
	}
}
