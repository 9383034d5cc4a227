// Local stand-in servers on 127.0.0.1 (game server, time server, chat server) that replace the game's online services.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;

/// <summary>Starts the three local servers in-process. URLs are base URLs ending in "/".</summary>
public sealed class LocalServers {
	public string GameUrl { get; private set; }
	public string TimeUrl { get; private set; }
	public string ChatUrl { get; private set; }

	readonly List<HttpListener> listeners = new List<HttpListener>();

	/// <summary>
	/// Each listens on a free port. dataFolder: where the game server keeps its players (game-server.json);
	/// null keeps them in memory only. couponFile: "CODE GEMS" per line (default: coupons.txt beside this assembly).
	/// </summary>
	public static LocalServers Start(string dataFolder = null, string couponFile = null) {
		var s = new LocalServers();
		var game = new GameServer(dataFolder, couponFile ?? Path.Combine(AppContext.BaseDirectory, "coupons.txt"));
		var chat = new ChatServer();
		s.GameUrl = s.Listen(game.Handle);
		s.TimeUrl = s.Listen(r => DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
		s.ChatUrl = s.Listen(chat.Handle);
		return s;
	}

	public void Stop() {
		foreach (var l in listeners) {
			try { l.Close(); } catch (Exception) { }
		}
		listeners.Clear();
	}

	string Listen(Func<ServerRequest, string> handle) {
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		string url = "http://127.0.0.1:" + port + "/";
		var l = new HttpListener();
		l.Prefixes.Add(url);
		l.Start();
		listeners.Add(l);
		Task.Run(() => Loop(l, handle));
		return url;
	}

	static async Task Loop(HttpListener l, Func<ServerRequest, string> handle) {
		while (l.IsListening) {
			HttpListenerContext ctx;
			try { ctx = await l.GetContextAsync(); } catch (Exception) { return; }
			_ = Task.Run(() => Answer(ctx, handle));
		}
	}

	static void Answer(HttpListenerContext ctx, Func<ServerRequest, string> handle) {
		var req = new ServerRequest();
		req.Path = ctx.Request.Url.AbsolutePath.Trim('/');
		req.Query = HttpUtility.ParseQueryString(ctx.Request.Url.Query);
		using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
			req.Body = reader.ReadToEnd();
		string text;
		try {
			text = handle(req);
			if (text == null) {
				ctx.Response.StatusCode = 404;
				text = "not found: " + req.Path;
			}
		} catch (Exception e) {
			ctx.Response.StatusCode = 500;
			text = e.Message;
		}
		byte[] bytes = Encoding.UTF8.GetBytes(text);
		ctx.Response.ContentType = text.StartsWith("{") || text.StartsWith("[") ? "application/json; charset=utf-8" : "text/plain; charset=utf-8";
		ctx.Response.ContentLength64 = bytes.Length;
		try {
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		} catch (Exception) { }
	}
}

/// <summary>One request as the handlers see it: path without slashes, query, raw body.</summary>
public sealed class ServerRequest {
	public string Path;
	public NameValueCollection Query;
	public string Body;

	/// <summary>Body read as application/x-www-form-urlencoded fields.</summary>
	public NameValueCollection Form { get { return HttpUtility.ParseQueryString(Body ?? ""); } }
}
