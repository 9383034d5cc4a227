/*
 * Static client for the user, friend, purchase, launch, coupon and ranking calls. Each method
 * posts its protocol object through BaseController.Send, parses the reply into the same protocol
 * type and hands it to the handler. Ranking state is kept per type in four lists: GetRanking
 * records the player's start rank, then SortRanking replaces the chosen list, patches in the
 * player's local score, sorts it in descending order and raises onRankingChanged. Clear empties
 * the lists and drops the listeners.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class UserController : BaseController {

	public static int UserIndex { get; private set; }
	public static int StartRanking { get; private set; }
	public static int CurrentType { get; private set; }
	/// <summary>
	/// Reads and writes the list of the current ranking type; the setter also raises
	/// onRankingChanged.
	/// </summary>
	public static List<pRanking> Ranking {
		get {
			return ranking[CurrentType];
		}
		private set {
			ranking[CurrentType] = value;
			if (onRankingChanged != null)
				onRankingChanged();
		}
	}
	public static System.Action onRankingChanged;

	/// <summary>
	/// One list per ranking type, indexed by RankingPopup.eType values; a RankingType from the
	/// server must lie in 0 to 3 to index it.
	/// </summary>
	private static List<pRanking>[] ranking = new List<pRanking>[] { new List<pRanking>(), new List<pRanking>(), new List<pRanking>(), new List<pRanking>() };

	public static void SignUp(pSignUp param, OnProtocolResponseHandler handler) {
		Send("user/signup", param, (request) => {
			// Parsed even without a handler, because the server-assigned user ID is stored into
			// UserData.Current here.
			pSignUp res = JsonUtility.FromJson<pSignUp>(request.response.Text);
			UserData.Current.ID = res.User.UserID;
			if (handler != null)
				handler(res);
		});
	}

	public static void Login(pLogin param, OnProtocolResponseHandler handler) {
		Send("user/login", param, (request) => {
			// The reply is parsed only when a handler is given.
			if (handler != null) {
				pLogin res = JsonUtility.FromJson<pLogin>(request.response.Text);
				handler(res);
			}
		});
	}

	public static void GCMID(pGCMID param, OnProtocolResponseHandler handler) {
		Send("user/gcmid", param, (request) => {
			if (handler != null) {
				pGCMID res = JsonUtility.FromJson<pGCMID>(request.response.Text);
				handler(res);
			}
		});
	}

	public static void AccessoryChange(pAccessoryChange param, OnProtocolResponseHandler handler) {
		Send("user/acc/change", param, (request) => {
			if (handler != null) {
				pAccessoryChange res = JsonUtility.FromJson<pAccessoryChange>(request.response.Text);
				handler(res);
			}
		});
	}

	public static void IAP(pIAP param, OnProtocolResponseHandler handler) {
		Send("iap/google", param, (request) => {
			if (handler != null) {
				pIAP res = JsonUtility.FromJson<pIAP>(request.response.Text);
				handler(res);
			}
		});
	}

	public static void Launch(pLaunch param, OnProtocolResponseHandler handler) {
		Send("launch", param, (request) => {
			if (handler != null) {
				pLaunch res = JsonUtility.FromJson<pLaunch>(request.response.Text);
				handler(res);
			}
		});
	}

	public static void FriendList(pFriendList param, OnProtocolResponseHandler handler) {
		// With no user ID yet, signs up first and then retries; signup stores the new ID, so the
		// retry takes the send branch.
		if (UserData.Current.ID.Length == 0) {
			SignUp(new pSignUp(), (res) => {
				FriendList(param, handler);
			});
		} else {
			Send("friend/list", param, (request) => {
				if (handler != null) {
					pFriendList res = JsonUtility.FromJson<pFriendList>(request.response.Text);
					handler(res);
				}
			});
		}
	}

	public static void FriendCode(pFriendCode param, OnProtocolResponseHandler handler) {
		Send("friend/code", param, (request) => {
			if (handler != null) {
				pFriendCode res = JsonUtility.FromJson<pFriendCode>(request.response.Text);
				handler(res);
			}
		});
	}

	public static void FriendCodeCancel(pFriendCode param, OnProtocolResponseHandler handler) {
		Send("friend/code/cancel", param, (request) => {
			if (handler != null) {
				pFriendCode res = JsonUtility.FromJson<pFriendCode>(request.response.Text);
				handler(res);
			}
		});
	}

	public static void FriendAdd(pFriendCode param, OnProtocolResponseHandler handler) {
		Send("friend/add", param, (request) => {
			if (handler != null) {
				pFriendCode res = JsonUtility.FromJson<pFriendCode>(request.response.Text);
				handler(res);
			}
		});
	}

	public static void FriendDelete(pFriendDelete param, OnProtocolResponseHandler handler) {
		Send("friend/delete", param, (request) => {
			if (handler != null) {
				pFriendDelete res = JsonUtility.FromJson<pFriendDelete>(request.response.Text);
				handler(res);
			}
		});
	}

	public static void CouponCheck(pCoupon param, OnProtocolResponseHandler handler) {
		Send("user/coupon", param, (request) => {
			if (handler != null) {
				Debug.Log(request.response.Text);
				pCoupon res = JsonUtility.FromJson<pCoupon>(request.response.Text);
				handler(res);
			}
		});
	}

	private static void SortRanking(int index, List<pRanking> list) {
		// Set first, so CompareRanking and the Ranking property follow this type even when the
		// method returns early.
		CurrentType = index;

		var rank = ranking[index];
		if (list != null && list.Count > 0) {
			// A null or empty list keeps the old list and returns without notifying listeners.
			rank = ranking[index] = list;
		} else {
			return;
		}

		bool isFind = false;

		// The player's own row is updated to the local rabbit total; daily, weekly and monthly
		// rows are updated only if the player has played today.
		if (UserData.Current.ID.Length > 0) {
			var info = rank.Find(x => { return x.UserID.Equals(UserData.Current.ID); });
			if (info != null) {
				isFind = true;
				if (CurrentType == (int)RankingPopup.eType.All) {
					info.Score = UserData.Current.RabbitTotal;
				} else if (UserData.Current.LastPlayDate == TimeManager.Today) {
					switch (CurrentType) {
						case (int)RankingPopup.eType.Daily:
							info.DailyScore = UserData.Current.RabbitTotal;
							break;
						case (int)RankingPopup.eType.Weekly:
							info.WeeklyScore = UserData.Current.RabbitTotal;
							break;
						case (int)RankingPopup.eType.Monthly:
							info.MonthlyScore = UserData.Current.RabbitTotal;
							break;
					}
				}
			}
		}

		// Sorting first makes Last the lowest-scoring row.
		rank.Sort(CompareRanking);

		// 아이디가 없을 때 처리
		if (!isFind) {
			// If the player is not listed and the local total beats the lowest row, that row takes
			// the player's name and score; lowest 120 with total 150 makes the last row show the
			// player at 150. Its UserID is left as it is.
			pRanking lowest = rank.Last();
			if (CurrentType == (int)RankingPopup.eType.All && lowest.Score < UserData.Current.RabbitTotal) {
				lowest.Score = UserData.Current.RabbitTotal;
				lowest.Name = UserData.Current.Name;
			} else if (UserData.Current.LastPlayDate == TimeManager.Today) {
				switch (CurrentType) {
					// 일간
					case (int)RankingPopup.eType.Daily:
						if (lowest.DailyScore < UserData.Current.RabbitTotal) {
							lowest.DailyScore = UserData.Current.RabbitTotal;
							lowest.Name = UserData.Current.Name;
						}
						break;
					// 주간
					case (int)RankingPopup.eType.Weekly:
						if (lowest.WeeklyScore < UserData.Current.RabbitTotal) {
							lowest.WeeklyScore = UserData.Current.RabbitTotal;
							lowest.Name = UserData.Current.Name;
						}
						break;
					case (int)RankingPopup.eType.Monthly:
						if (lowest.MonthlyScore < UserData.Current.RabbitTotal) {
							lowest.MonthlyScore = UserData.Current.RabbitTotal;
							lowest.Name = UserData.Current.Name;
						}
						break;
				}
			}
		}
		// Sorted again because the patched row may now rank higher.
		rank.Sort(CompareRanking);

		// 데이터 변경 되었다고 알리기
		if (onRankingChanged != null)
			onRankingChanged();
	}

	/// <summary>
	/// Orders by descending score, comparing y with x so 300 comes before 200; the field follows
	/// CurrentType, and any type other than daily, weekly or monthly uses Score.
	/// </summary>
	private static int CompareRanking(pRanking x, pRanking y) {
		switch (CurrentType) {
			case (int)RankingPopup.eType.Daily:
				return y.DailyScore.CompareTo(x.DailyScore);
			case (int)RankingPopup.eType.Weekly:
				return y.WeeklyScore.CompareTo(x.WeeklyScore);
			case (int)RankingPopup.eType.Monthly:
				return y.MonthlyScore.CompareTo(x.MonthlyScore);
		}
		// 타입 : 종합
		return y.Score.CompareTo(x.Score);
	}

	public static void Clear() {
		if (ranking != null) {
			ranking[0].Clear();
			ranking[1].Clear();
			ranking[2].Clear();
			ranking[3].Clear();
		}
		// Also drops all listeners, so screens must subscribe again after a Clear.
		onRankingChanged = null;
	}

	public static void Update(pBase param, Action<pBase> handler) {
		Send("update", param, (request) => {
			if (handler != null) {
				pBase res = JsonUtility.FromJson<pBase>(request.response.Text);
				// The returned user ID is stored only when a handler is given, since parsing
				// happens inside this check.
				UserData.Current.ID = res.User.UserID;
				handler(res);
			}
		});
	}

	public static void GetRanking(pBase param, Action<pBase> handler) {
		Send("ranking", param, (request) => {
			pBase res = JsonUtility.FromJson<pBase>(request.response.Text);
			// The player's own rank comes from the reply's user snapshot.
			StartRanking = res.User.Ranking;
			// Sorting runs before the handler, so the handler and the change listeners see the
			// ordered list.
			SortRanking(res.RankingType, res.Ranking);
			if (handler != null) {
				handler(res);
			}
		});
	}
}
