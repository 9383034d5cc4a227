/*
 * Connects the game to an Android ad and reward plugin. Init starts the plugin, tags it with the
 * player's unique ID and subscribes this singleton's handlers to the plugin's reward events.
 * Pending rewards reach the rewards list through OnGetRewardInfo, or through the comma-separated
 * OnRewardRequestResult. GetReward asks the plugin to confirm the oldest entry, and a successful
 * confirmation in OnDidGiveRewardItemRequestResult removes that entry and adds its gems. Closing
 * the offerwall clears the list and requests the pending items again, and pausing or resuming the
 * app ends or starts the plugin session.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using IgaworksUnityAOS;
using SoldeFen;
using UnityEngine.UI;

public class IgaworksManager : MonoBehaviour
{
	/// <summary>
	/// Finds an existing component or creates one on a new object, then keeps it across scene
	/// loads; Init reads this property, so Init can be what creates the object.
	/// </summary>
	public static IgaworksManager Instance
	{
		get
		{

			if(_instance == null)
			{
				_instance = (IgaworksManager)FindObjectOfType(typeof(IgaworksManager));
				if(_instance == null)
				{
					_instance = new GameObject().AddComponent<IgaworksManager>();
					_instance.gameObject.name = _instance.GetType().Name;
				}
				DontDestroyOnLoad(_instance);
			}
			
			return _instance;
			
		}
	}

	private static IgaworksManager _instance = null;
	private List<AdPopcornRewardInfo> rewards = new List<AdPopcornRewardInfo>();
    
	void Awake()
	{
		Init();
	}

	//igaworks init
	public static void Init()
	{
		//플러그인 초기화
		IgaworksUnityPluginAOS.InitPlugin();
		
		IgaworksUnityPluginAOS.Common.setUserId(UserDataManager.GetUniqueID());
		
		//Start Application 등록 (9.8.5 이상)
		IgaworksUnityPluginAOS.Common.startApplication();
		//Adpopcorn 초기화
		IgaworksUnityPluginAOS.Adpopcorn.setClientRewardEventListener();
		IgaworksUnityPluginAOS.Adpopcorn.setAdpopcornOfferwallEventListener();
		// The handlers go to the object Instance resolves to, not to the one whose Awake called
		// Init.
		IgaworksUnityPluginAOS.OnGetRewardInfo += Instance.OnGetRewardInfo;
		IgaworksUnityPluginAOS.OnDidGiveRewardItemRequestResult += Instance.OnDidGiveRewardItemRequestResult;
		IgaworksUnityPluginAOS.OnClosedOfferwallPage += Instance.UpdateReward;
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus){
			//Attribution
			IgaworksUnityPluginAOS.Common.endSession();
		}else{
			//Attribution
			IgaworksUnityPluginAOS.Common.startSession();
		}
	}
	
	public static void Retention(string name, string param="")
	{
	}
	
	public static void FirstTimeExperience(string name, string param="")
	{
	}

	
	public static void Buy(string name, string param="")
	{
    }
	
	public static void Nanoo()
	{
		IgaworksUnityPluginAOS.Nanoo.openNanooFanPage(true);
	}
	
	public static void Offerwall()
	{
		IgaworksUnityPluginAOS.Adpopcorn.openOfferwall();
	}
	
	public static void EndSession()
	{
		IgaworksUnityPluginAOS.Common.endSession();
	}

	public static void Promotion(string key)
	{
		///Promotion : 내부 배너 광고
		IgaworksUnityPluginAOS.Promotion.showAD(key);
	}

	
	void OnGetRewardInfo(string campaignKey, string campaignName, string quantity, string cv, string rewardKey)
	{
		// int.Parse throws on a quantity that is not an integer, and the reward is then never
		// queued.
		int reward = int.Parse(quantity);
		rewards.Add (new AdPopcornRewardInfo (cv,rewardKey,reward));
	}

	void OnDidGiveRewardItemRequestResult(bool isSuccess, string rewardKey)
	{
		if (isSuccess) {
			AdPopcornRewardInfo reward = null;
			int cnt = rewards.Count;
			for (int i=0;i<cnt;i++) {
				// Matches on reward key alone; only the first matching entry is removed, so a
				// duplicate key stays queued.
				if(rewards[i].rewardKey.Equals(rewardKey))
				{
					reward = rewards[i];
					break;
				}
			}
			if(reward!=null)
			{
				rewards.Remove(reward);
				UserData.Current.Gem += reward.gem;
			}
		}
	}

	public void OnRewardRequestResult(string rewardInfo) {
		// RemoveEmptyEntries drops empty fields, so an empty field shifts every later index.
		// Fields 5, 4, 7, 3 and 6 become campaign key, name, quantity, cv and reward key, and a
		// line with fewer than eight non-empty fields is ignored.
		string [] infos = rewardInfo.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
		if (infos.Length >= 8) {
			OnGetRewardInfo (infos[5], infos[4], infos[7], infos[3], infos[6]);
		}
	}

	public void OnRewardCompleteResult(string result) {
		string[] infos = result.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
		if (infos.Length < 4) {
			return;
		}
		// Only a field 1 exactly equal to "Success" counts, and field 3 carries the reward key.
		bool isSuccess = infos [1].Equals ("Success");
		string rewardKey = infos [3];
		OnDidGiveRewardItemRequestResult(isSuccess, rewardKey);
	}

	public void UpdateReward()
	{
		// Clearing first keeps the entries the plugin sends again from being queued twice.
		rewards.Clear ();
		IgaworksUnityPluginAOS.Adpopcorn.getClientPendingRewardItems ();
	}

	public void GetReward()
	{
		// Confirms only the oldest entry per call; the gems are added later, when the result event
		// arrives.
		if (rewards.Count == 0)return;
		AdPopcornRewardInfo reward = rewards [0];
		IgaworksUnityPluginAOS.Adpopcorn.didGiveRewardItem (reward.cv, reward.rewardKey);
	}

	class AdPopcornRewardInfo
    {
        public string cv;
		public string rewardKey;
		public int gem;

		public AdPopcornRewardInfo(string cv, string rewardKey, int gem)
		{
			this.cv = cv;
			this.rewardKey = rewardKey;
			this.gem = gem;
		}
	}
}
