// Local stand-in of the game server: the endpoints UserController/MateController post to, answering with the BaseProtocol field names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

sealed class GameServer {
	sealed class Player {
		public JObject User = new JObject();
		public List<string> Friends = new List<string>();
		public List<string> Coupons = new List<string>();
		public DateTime Updated;
	}

	sealed class State {
		public long NextId = 1;
		public long NextLaunch = 1;
		public Dictionary<string, Player> Players = new Dictionary<string, Player>();
	}

	const int FriendLimit = 10;
	const double CodeSeconds = 300;
	static readonly string[] FriendFields = { "Name", "Level", "Exp", "Glasses", "Hat", "Neck", "Rabbit", "Sky", "Hill", "Flower", "Planet" };

	readonly string file, couponFile;
	readonly State state;
	readonly Dictionary<int, KeyValuePair<string, DateTime>> codes = new Dictionary<int, KeyValuePair<string, DateTime>>();
	readonly Random random = new Random();

	public GameServer(string folder, string couponFile) {
		this.couponFile = couponFile;
		if (folder != null) {
			Directory.CreateDirectory(folder);
			file = Path.Combine(folder, "game-server.json");
		}
		state = file != null && File.Exists(file) ? JsonConvert.DeserializeObject<State>(File.ReadAllText(file)) : new State();
	}

	public string Handle(ServerRequest r) {
		string body = (r.Body ?? "").Trim();
		bool form = !body.StartsWith("{");
		JObject p;
		if (form) {
			p = new JObject();
			var f = r.Form;
			foreach (string key in f.AllKeys)
				if (key != null) p[key] = f[key];
		} else {
			p = JObject.Parse(body);
		}
		lock (state) {
			string answer = Route(r.Path, p, form);
			if (answer != null && file != null)
				File.WriteAllText(file, JsonConvert.SerializeObject(state, Formatting.Indented));
			return answer;
		}
	}

	string Route(string path, JObject p, bool form) {
		JObject user = p["User"] as JObject ?? new JObject();
		Player me = null;
		string id = (string)user["UserID"];
		if (!string.IsNullOrEmpty(id))
			state.Players.TryGetValue(id, out me);

		int rank = 0;
		switch (path) {
			case "user/signup":
				me = Store(Create(), user);
				break;
			case "user/login":
				if (me != null) Store(me, user);
				break;
			case "update":
				me = Store(me ?? Create(), user);
				break;
			case "user/gcmid":
				if (me != null) me.User["GCMID"] = p["GCMID"];
				break;
			case "user/acc/change":
				string field = AccessoryField((int?)p["Accessory"] ?? -1);
				if (me != null && field != null) me.User[field] = p["Index"];
				break;
			case "iap/google":
				p["Result"] = -1; // purchases are never verified here
				break;
			case "launch":
				p["ID"] = state.NextLaunch++;
				p["Time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
				break;
			case "friend/list":
				p["Friends"] = new JArray(me == null ? new JObject[0] : me.Friends.Where(state.Players.ContainsKey).Select(Friend).ToArray());
				break;
			case "friend/code":
				p["Code"] = me == null ? 0 : NewCode((string)me.User["UserID"]);
				break;
			case "friend/code/cancel":
				int cancel = (int?)p["Code"] ?? 0;
				if (me != null && codes.ContainsKey(cancel) && codes[cancel].Key == (string)me.User["UserID"]) codes.Remove(cancel);
				p["Result"] = 1;
				break;
			case "friend/add":
				p["Result"] = AddFriend(me, (int?)p["Code"] ?? 0);
				break;
			case "friend/delete":
				string other = ((long?)p["FriendID"] ?? 0).ToString();
				if (me != null) {
					me.Friends.Remove(other);
					Player o;
					if (state.Players.TryGetValue(other, out o)) o.Friends.Remove((string)me.User["UserID"]);
				}
				p["Result"] = me != null ? 1 : -1;
				break;
			case "user/coupon":
				Coupon(me, p);
				break;
			case "ranking":
				rank = Ranking(me, p);
				break;
			case "mate/list":
				string gender = (string)(form ? p["gender"] : p["Gender"]) ?? "";
				var users = state.Players.Values.Where(x => x != me && (gender == "" || string.Equals((string)x.User["Gender"], gender, StringComparison.OrdinalIgnoreCase))).Select(x => x.User);
				if (form) return new JArray(users).ToString(Formatting.None);
				p["Users"] = new JArray(users);
				break;
			case "mate/new":
				var others = state.Players.Values.Where(x => (string)x.User["FacebookID"] != (string)p["facebookID"]).ToList();
				return others.Count == 0 ? "{}" : others[random.Next(others.Count)].User.ToString(Formatting.None);
			default:
				return null;
		}
		if (me != null)
			user = (JObject)me.User.DeepClone();
		user["Ranking"] = rank;
		p["User"] = user;
		return p.ToString(Formatting.None);
	}

	Player Create() {
		var pl = new Player();
		string id = (state.NextId++).ToString();
		state.Players[id] = pl;
		pl.User["UserID"] = id;
		return pl;
	}

	static Player Store(Player pl, JObject user) {
		string id = (string)pl.User["UserID"];
		foreach (var prop in user.Properties())
			pl.User[prop.Name] = prop.Value.DeepClone();
		pl.User["UserID"] = id;
		pl.Updated = DateTime.Now;
		return pl;
	}

	static string AccessoryField(int accessory) {
		switch (accessory) {
			case 0: return "Glasses";
			case 1: return "Hat";
			case 2: return "Neck";
			case 3: return "Rabbit";
			case 10: return "Sky";
			case 11: return "Hill";
			case 20: return "Flower";
		}
		return null;
	}

	JObject Friend(string id) {
		var u = state.Players[id].User;
		var f = new JObject();
		foreach (string name in FriendFields)
			if (u[name] != null) f[name] = u[name];
		f["FriendID"] = long.Parse(id);
		return f;
	}

	int NewCode(string owner) {
		int code;
		do { code = random.Next(100000, 1000000); } while (codes.ContainsKey(code));
		codes[code] = new KeyValuePair<string, DateTime>(owner, DateTime.UtcNow);
		return code;
	}

	/// <summary>Result codes as FriendListPopup reads them: 1 done, -1 wrong code, -2 already friends, -3 own code, -100/-200 friend limit.</summary>
	int AddFriend(Player me, int code) {
		KeyValuePair<string, DateTime> entry;
		if (me == null || !codes.TryGetValue(code, out entry) || (DateTime.UtcNow - entry.Value).TotalSeconds > CodeSeconds || !state.Players.ContainsKey(entry.Key))
			return -1;
		string myId = (string)me.User["UserID"];
		if (entry.Key == myId) return -3;
		if (me.Friends.Contains(entry.Key)) return -2;
		Player owner = state.Players[entry.Key];
		if (owner.Friends.Count >= FriendLimit) return -100;
		if (me.Friends.Count >= FriendLimit) return -200;
		me.Friends.Add(entry.Key);
		owner.Friends.Add(myId);
		return 1;
	}

	static string Normalize(string code) {
		return (code ?? "").Replace("-", "").Trim().ToUpperInvariant();
	}

	void Coupon(Player me, JObject p) {
		string code = Normalize((string)p["Code"]);
		int gem = 0;
		bool known = false;
		if (File.Exists(couponFile)) {
			foreach (string line in File.ReadAllLines(couponFile)) {
				string[] parts = line.Split(new[] { ' ', '\t', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length > 0 && code.Length > 0 && Normalize(parts[0]) == code) {
					known = true;
					if (parts.Length > 1) int.TryParse(parts[1], out gem);
					break;
				}
			}
		}
		bool ok = known && me != null && !me.Coupons.Contains(code);
		if (ok) me.Coupons.Add(code);
		p["Result"] = ok;
		p["Gem"] = ok ? gem : 0;
		p["Message"] = ok ? "accepted" : known && me != null ? "already used" : "invalid";
	}

	/// <summary>RankingType 0 overall, 1 daily, 2 weekly, 3 monthly (UserController.CurrentType); User.Ranking is the caller's place.</summary>
	int Ranking(Player me, JObject p) {
		int type = (int?)p["RankingType"] ?? 0;
		DateTime now = DateTime.Now;
		var rows = new List<JObject>();
		foreach (var pl in state.Players.Values) {
			double score = (double?)pl.User["Score"] ?? 0;
			DateTime u = pl.Updated;
			bool day = u.Date == now.Date;
			bool week = ISOWeek.GetYear(u) == ISOWeek.GetYear(now) && ISOWeek.GetWeekOfYear(u) == ISOWeek.GetWeekOfYear(now);
			bool month = u.Year == now.Year && u.Month == now.Month;
			if ((type == 1 && !day) || (type == 2 && !week) || (type == 3 && !month))
				continue;
			rows.Add(new JObject {
				["Name"] = pl.User["Name"], ["UserID"] = pl.User["UserID"], ["Locale"] = pl.User["Locale"], ["PictureURL"] = pl.User["PictureURL"],
				["Score"] = score, ["DailyScore"] = day ? score : 0, ["WeeklyScore"] = week ? score : 0, ["MonthlyScore"] = month ? score : 0,
			});
		}
		string key = type == 1 ? "DailyScore" : type == 2 ? "WeeklyScore" : type == 3 ? "MonthlyScore" : "Score";
		rows = rows.OrderByDescending(x => (double)x[key]).ToList();
		int mine = 0;
		for (int i = 0; i < rows.Count; i++) {
			rows[i]["Ranking"] = i + 1;
			if (me != null && (string)rows[i]["UserID"] == (string)me.User["UserID"]) mine = i + 1;
		}
		p["Ranking"] = new JArray(rows.Take(100));
		p["RankingType"] = type;
		return mine;
	}
}
