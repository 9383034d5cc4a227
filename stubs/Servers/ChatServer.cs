// Local stand-in of the SimChat polling chat backend: POST send?room=R (form sender, message), GET get?room=R&after=N.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

sealed class ChatServer {
	sealed class Message {
		public long id;
		public string sender;
		public string message;
	}

	readonly Dictionary<string, List<Message>> rooms = new Dictionary<string, List<Message>>();

	public string Handle(ServerRequest req) {
		string room = req.Query["room"] ?? "";
		lock (rooms) {
			List<Message> list;
			if (!rooms.TryGetValue(room, out list))
				rooms[room] = list = new List<Message>();
			if (req.Path == "send") {
				var form = req.Form;
				var m = new Message { id = list.Count + 1, sender = form["sender"] ?? "", message = form["message"] ?? "" };
				list.Add(m);
				return JsonConvert.SerializeObject(new { m.id });
			}
			if (req.Path == "get") {
				long after;
				long.TryParse(req.Query["after"], out after);
				return JsonConvert.SerializeObject(list.Where(m => m.id > after).ToList());
			}
		}
		return null;
	}
}
