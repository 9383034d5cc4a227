/*
 * Drives the space map as a vertical list of star groups through EnhancedScroller, with
 * UIStarGroupItem.STAR_COUNT stars per cell. Star index i lives in cell i / STAR_COUNT at slot i %
 * STAR_COUNT. `stars` caches the cell view last built for each data index, and only groups inside
 * the scroller's visible range are touched. Rockets are placed by interpolating between a star and
 * the next one, or parked off-screen when their star is not visible.
 */
using UnityEngine;

using System.Collections.Generic;

using EnhancedUI.EnhancedScroller;

public class SpacePopup : MonoBehaviour,IEnhancedScrollerDelegate {
	public EnhancedScrollerCellView prefab;
	public EnhancedScroller scroller;
	public UnityEngine.UI.ScrollRect list;
	public UITutorialHand hand;
	public GameObject imgHandItem;

	public Transform tmRockets;
	private UISpaceRocketItem[] rockets;

	public static Vector3 POS_INVISIBLE = new Vector3(-1000,0,0);

	/// <summary>
	/// Maps each data index to the cell view most recently handed out for it; entries stay after
	/// views are recycled, which is why lookups also check the visible range.
	/// </summary>
	private Dictionary<int,UIStarGroupItem> stars = new Dictionary<int, UIStarGroupItem>();

	public static SpacePopup Instance{get;private set;}

	void Awake(){
		Instance = this;
		scroller.Delegate = this;
	}

	void Start () {
		Show ();
		prefab.gameObject.SetActive (false);
		rockets = tmRockets.GetComponentsInChildren<UISpaceRocketItem> ();
		for(int i = 0;i < rockets.Length;i ++){
			rockets[i].Init(i);
		}
		// Puts the rockets last among siblings so they draw above the star cells.
		tmRockets.SetAsLastSibling ();
	}

	public void Show(){
		LauncherPanel.Instance.imgHand.SetActive (false);
		hand.gameObject.SetActive (false);
		Check();
	}

	public void Check(){
		// Every index in the visible range must have a cached view, or the dictionary lookup
		// throws.
		for(int i = scroller.StartDataIndex;i <= scroller.EndDataIndex;i ++){
			for(int j = 0;j < UIStarGroupItem.STAR_COUNT;j ++){
				stars[i].Check(j);
			}
		}
	}

	public void Check(int index){
		int group = GetStarGroup (index);

		// Reaching a group at or beyond the saved one raises the saved group and reloads the list
		// so the new cell appears.
		if(group >= UserData.Current.PlanetGroup.Value){
			UserData.Current.PlanetGroup.Value = group;
			SoldeFen.Utils.Reload(scroller);
		}

		if (IsStarVisible (index)) {
			stars [group].Check (GetStarGroupIndex (index));
		}
	}

	/// <summary>
	/// Cell count is the group of the last planet plus one; with six stars per group, 12 planets
	/// give 11 / 6 + 1 = 2.
	/// </summary>
	public int GetNumberOfCells(EnhancedScroller scroller){
		return GetStarGroup(DataManager.Planet.Count - 1) + 1;
	}

	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex){
		// Fixed height: 50 units per star slot.
		return UIStarGroupItem.STAR_COUNT * 50;
	}

	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex){
		UIStarGroupItem cellView = scroller.GetCellView (prefab) as UIStarGroupItem;
		cellView.Init (dataIndex);
		
		if(stars.ContainsKey(dataIndex)){
			// A rebuilt data index overwrites its entry, keeping only the live view.
			stars[dataIndex] = cellView;
		}else{
			stars.Add(dataIndex,cellView);
		}
		cellView.gameObject.SetActive (true);

		return cellView;
	}

	public static int GetStarGroup(int star){
		return star / UIStarGroupItem.STAR_COUNT;
	}

	public static int GetStarGroupIndex(int star){
		return star % UIStarGroupItem.STAR_COUNT;
	}

	private bool IsStarVisible(int star){
		int group = GetStarGroup (star);
		return group >= scroller.StartDataIndex && group <= scroller.EndDataIndex && stars.ContainsKey(group);
	}

	public void GetRocketPosition(float t,int destination,Transform tm){
		// t runs along a trip over destination stars; destination 10 and t 0.35 give index 3 and
		// 3.5 − 3 = 0.5, halfway from star 3 to star 4.
		int index = Mathf.FloorToInt (destination * t);
		int group = GetStarGroup (index);

		if (index >= 0 && stars.ContainsKey (group) && IsStarVisible(index)) {
			UIStarGroupItem item = stars[group];
			int star = GetStarGroupIndex(index);
			Vector3 pos1 = item.Star(star).transform.position;
			Vector3 pos2 = item.NextStar(star).position;
			
			// Points the rocket's up axis along its flight segment.
			tm.up = pos2 - pos1;
			tm.position = Vector3.Lerp(pos1,pos2,t * destination - index);
		}else{
			// The far-off position hides the rocket without deactivating it.
			tm.position = POS_INVISIBLE;
		}
	}

	public void OnBtnItem(){
		imgHandItem.SetActive (false);
		
		UseItemPopup.Instance.Show (UseItemPopup.eType.RocketImmediately);
	}
}
