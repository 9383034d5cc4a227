/*
 * A shop list filtered by grocery type and filled from DataManager.Grocery through a pool. Show
 * refills the list, activates the panel and resets the scrollbar. RefreshItems returns existing
 * rows to the pool before creating new ones and keeps the first row so UseFirstGrocery can press
 * it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using SoldeFen;

public class GroceryPanel : MonoBehaviour {
	public static GroceryPanel Instance { get; private set;}

	#region 타입별 이미지 보여주기
	public Sprite[] texFood;
	public Sprite[] texSoap;
	public Sprite[] texJuice;
	#endregion

	public Transform tmGrid;
	public FastPool pool;

	public Scrollbar bar;

	private UIGroceryItem item;

	private void Awake() {
		Instance = this;
		pool.Init(tmGrid);
	}

	private void Start() {
		Hide();
	}

	#region 보이기 제어
	public void Show(int type) {
		//상점에 뭔가 제품같이 나와있는 총체
		RefreshItems((GroceryData.eType)type);
		gameObject.SetActive(true);
		bar.value = 0.0f;
	}

	public void Hide() {
		gameObject.SetActive(false);
	}
	#endregion

	private void RefreshItems(GroceryData.eType type) {
		//상점 아이템안에 들어가 있는 모시깽이들 확인하여서
		int childCount = tmGrid.childCount;
		for(int i=0;i<childCount;i++) {
			pool.FastDestroy(tmGrid.GetChild(i));
		}

		List<GroceryData.Data> list = DataManager.Grocery.GetList(type);

		//상점에 있을 수 있는값의 수 만큼 돌면서 아이템의 정보를 넣어줌
		for (int i=0;i< list.Count; i++){
			UIGroceryItem groceryItem = pool.FastInstantiate<UIGroceryItem>(tmGrid);
			groceryItem.Init (list[i]);
			// Keeps the first row of the latest refresh for UseFirstGrocery.
			if(i == 0) {
				item = groceryItem;
			}
		}
	}
	public void UseFirstGrocery() {
		item.OnBtnClicked();
	}
}
