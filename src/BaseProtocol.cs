/*
 * Serializable request and reply shapes for the JSON calls made through BaseController.Send. Every
 * request class derives from BaseProtocol, which stamps a version, the UTC creation tick and a
 * UserInfo. UserInfo starts empty and is filled by Init from UserData.Current just before sending.
 * The same class is parsed back from the reply with JsonUtility.FromJson, so fields the server
 * returns land in it. pRanking, pLaunchHistory and FriendInfo are list elements inside replies,
 * and pUser and pStarshipDash stand apart from BaseProtocol.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class BaseProtocol {
	public string Version = "0.0.1";
	/// <summary>
	/// Set when the object is constructed, so a request carries the UTC time at which it was
	/// created, in 100-nanosecond ticks, not the time it was sent.
	/// </summary>
	public long Tick = System.DateTime.UtcNow.Ticks;
	/// <summary>
	/// Created empty here; BaseController.Send calls Init on it so it is filled only at send time.
	/// </summary>
	public UserInfo User = new UserInfo();
}

/// <summary>
/// Marked Serializable so JsonUtility can fill the List&lt;FriendInfo&gt; in a pFriendList reply;
/// the accessory fields mirror those of UserInfo.
/// </summary>
[Serializable]
public class FriendInfo {
	public string Name;
	public int Level;
	public int Exp;

	public int Glasses;
	public int Hat;
	public int Neck;
	public int Rabbit;
	public int Sky;
	public int Hill;
	public int Flower;

	public int Planet;
	public long FriendID;
}

/// <summary>
/// Used by UserController for the friend code, code cancel and friend add calls, both as request
/// and as parsed reply.
/// </summary>
public class pFriendCode : BaseProtocol {
	public int Code;
	public int Result;
}

public class pFriendDelete : BaseProtocol {
	public long FriendID;
	public int Result;
}

public class pFriendList : BaseProtocol {
	public List<FriendInfo> Friends;
}

/// <summary>
/// Player snapshot sent with every request; Init overwrites most fields from UserData.Current each
/// time Send runs.
/// </summary>
[Serializable]
public class UserInfo {
	/// <summary>
	/// Indexes into UserData.Current.Accessory read by Init; they are not contiguous (0 to 3, 10,
	/// 11, 20), so that array must reach index 20 or Init throws.
	/// </summary>
	public const int ACCESSORY_GLASSES = 0;
	public const int ACCESSORY_HAT = 1;
	public const int ACCESSORY_NECK = 2;
	public const int ACCESSORY_RABBIT = 3;
	public const int ACCESSORY_SKY = 10;
	public const int ACCESSORY_HILL = 11;
	public const int ACCESSORY_FLOWER = 20;

	public string Name;
	public string UserID;
	public string Gender;
	public string Email;
	public string FacebookID;
	public string AgeRange;
	public string Locale;
	public string Session;
	public string GCMID;

	public int Level;
	public int Exp;

	public int Coin;
	public int Gem;

	public int Glasses;
	public int Hat;
	public int Neck;
	public int Rabbit;
	public int Sky;
	public int Hill;
	public int Flower;

	public int Planet;

	public int LoginType;
	public string PictureURL;

	public double Score;
	public int Ranking;

	public double Money;
	public int Fame;

	public string Data;

	/// <summary>
	/// Copies the current player's profile into this object. Coin is always sent as 0 and Data as
	/// empty. Session, Gender, LoginType, PictureURL, Ranking, Money and Fame are not touched and
	/// keep whatever they held before.
	/// </summary>
	public void Init() {
		Name = UserData.Current.Name;
		UserID = UserData.Current.ID;
		Email = UserData.Current.Email;
		FacebookID = UserData.Current.FacebookID;
		AgeRange = UserData.Current.AgeRange;
		Locale = UserData.Current.Locale;
		GCMID = GoogleCloudMessageService.Instance.registrationId;
		Level = UserData.Current.Level;
		Exp = UserData.Current.Exp;
		Coin = 0;
		Gem = UserData.Current.Gem;
		Glasses = UserData.Current.Accessory[ACCESSORY_GLASSES];
		Hat = UserData.Current.Accessory[ACCESSORY_HAT];
		Neck = UserData.Current.Accessory[ACCESSORY_NECK];
		Rabbit = UserData.Current.Accessory[ACCESSORY_RABBIT];
		Sky = UserData.Current.Accessory[ACCESSORY_SKY];
		Hill = UserData.Current.Accessory[ACCESSORY_HILL];
		Flower = UserData.Current.Accessory[ACCESSORY_FLOWER];
		Planet = UserData.Current.PlanetLast.Value;
		// Score carries the player's rabbit total.
		Score = UserData.Current.RabbitTotal;
		Data = string.Empty;
	}
}

public class pAccessoryChange : BaseProtocol {
	public int Accessory;
	public int Index;

	public pAccessoryChange(int accessory, int index) {
		Accessory = accessory;
		Index = index;
	}
}

/// <summary>
/// Request and reply of UserController.Update and GetRanking; in a ranking reply, RankingType
/// selects which stored list the Ranking entries replace.
/// </summary>
public class pBase : BaseProtocol {
	public List<pRanking> Ranking;
	public int RankingType;
}

public class pCoupon : BaseProtocol {
	public string Code;
	public string Message;
	public bool Result;
	public int Gem;
	public int Roll;
	public string InAppPurchaseItem;
}

public class pGCMID : BaseProtocol {
	public string GCMID;

	public pGCMID(string gcmID) {
		GCMID = gcmID;
	}
}

public class pIAP : BaseProtocol {
	public string Package;
	public string SubscriptionID;
	public string PurchaseToken;
	public long PurchaseTimeMillis;
	public int ConsumptionState;
	public int PurchaseState;
	public int Result;
}

public class pLaunch : BaseProtocol {
	public int ID;
	public int Rocket;
	public int RocketSeq;
	public long Time;

	public int Rabbits;
	public int PlanetCount;

	public int Ticket;
	public int Coin;
	public int Gem;

	public bool RewardRecevied;

	public List<pLaunchHistory> History;
}

/// <summary>
/// Serializable so it can be filled as an element of pLaunch.History.
/// </summary>
[Serializable]
public class pLaunchHistory {
	public int ID;
	public int LaunchID;
	public int Seq;
	public int Planet;
	public long Time;
}

public class pLogin : BaseProtocol {
}

public class pMateList : BaseProtocol {
	public string Gender;
	public List<UserInfo> Users;
}

/// <summary>
/// Ranking row; SortRanking in UserController orders rows by Score or by the daily, weekly or
/// monthly score depending on the ranking type.
/// </summary>
[Serializable]
public class pRanking {
	public string Name;
	public string UserID;
	public string Locale;
	public string PictureURL;
	public Texture2D Photo;
	public double Score;
	public double DailyScore;
	public double WeeklyScore;
	public double MonthlyScore;
	public int Ranking;
}

public class pSignUp : BaseProtocol {
}

[Serializable]
public class pStarshipDash {
	public int Pos;
	public float Z;
	public int State;
	public int[] Rocks;
	/// <summary>
	/// Stamped at construction like BaseProtocol.Tick, though this class does not derive from it.
	/// </summary>
	public long Tick = System.DateTime.UtcNow.Ticks;
}

[Serializable]
public class pUser {
	public string Name;
	public string UserID;
	public long Exp;
	public long Session;
	public string GoogleID;
	public string FacebookID;
	public int LoginType;
	public string PictureURL;
	public double Score;
	public double GameTime;
	public int Ranking;
	public int Gem;
	public double Money;
	public int Fame;
	public int PVPRanking;
	public int PVPTotal;
	public int PVPWin;
	public string Data;

	/// <summary>
	/// Reads UserData.Current, so a pUser can only be built once the current player data exists.
	/// </summary>
	public pUser() {
		Name = UserData.Current.Name;
		UserID = UserData.Current.ID;
		Exp = UserData.Current.Exp;
		Score = UserData.Current.RabbitTotal;
		Data = string.Empty;
	}
}
