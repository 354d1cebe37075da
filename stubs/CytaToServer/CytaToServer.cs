// Stand-in for the CytaTo backend: serves remote settings and leaderboard configurations from a JSON file, records events and syncs, ranks posted scores; state in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

/// <summary>
/// Settings file: { "settings": { "VersionShouldMin", "VersionMustMin", "Game": {...} },
/// "leaderboards": [ { "id", "configId", "name", "scoreType", "status", "data": {...} } ] }.
/// Routes: GET settings, GET leaderboards, POST events, POST sync, POST leaderboards/{id}/scores.
/// </summary>
public class CytaToServer {
	public class Event {
		public string UserId, Name;
		public JsonObject Data;
	}

	public class Sync {
		public string UserId;
		public JsonObject Data;
	}

	public class Score {
		public long LeaderboardId, Value;
		public string UserId;
	}

	private readonly object _lock = new object();
	private readonly string _settings;
	private readonly JsonArray _leaderboards;
	private readonly List<Event> _events = new List<Event>();
	private readonly List<Sync> _syncs = new List<Sync>();
	private readonly List<Score> _scores = new List<Score>();
	private HttpListener _listener;

	public CytaToServer(string settingsJsonPath) {
		JsonNode root = JsonNode.Parse(File.ReadAllText(settingsJsonPath));
		_settings = (root["settings"] ?? new JsonObject()).ToJsonString();
		_leaderboards = root["leaderboards"]?.AsArray() ?? new JsonArray();
	}

	/// <summary>
	/// Base URL once started, e.g. http://127.0.0.1:5123/ (what CYTATO_SERVER_URL should hold).
	/// </summary>
	public string Url { get; private set; }

	public IReadOnlyList<Event> Events { get { lock (_lock) return _events.ToArray(); } }
	public IReadOnlyList<Sync> Syncs { get { lock (_lock) return _syncs.ToArray(); } }
	/// <summary>
	/// Every score posted, in arrival order.
	/// </summary>
	public IReadOnlyList<Score> Scores { get { lock (_lock) return _scores.ToArray(); } }

	/// <summary>
	/// Each user's best score on the leaderboard, best first; equal scores rank by arrival.
	/// </summary>
	public List<Score> Ranking(long leaderboardId) {
		lock (_lock)
			return _scores.Where(s => s.LeaderboardId == leaderboardId).OrderByDescending(s => s.Value)
				.GroupBy(s => s.UserId).Select(g => g.First()).ToList();
	}

	/// <summary>
	/// Listens on 127.0.0.1 at a free port.
	/// </summary>
	public void Start() {
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Url = "http://127.0.0.1:" + port + "/";
		_listener = new HttpListener();
		_listener.Prefixes.Add(Url);
		_listener.Start();
		Task.Run(Serve);
	}

	public void Stop() {
		if (_listener != null && _listener.IsListening)
			_listener.Close();
	}

	private async Task Serve() {
		HttpListener listener = _listener;
		while (listener.IsListening) {
			HttpListenerContext context;
			try {
				context = await listener.GetContextAsync();
			} catch (Exception) {
				return;
			}
			int code = 200;
			string reply;
			try {
				JsonNode body = context.Request.HttpMethod == "POST" ? JsonNode.Parse(new StreamReader(context.Request.InputStream).ReadToEnd()) : null;
				reply = Route(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath.Trim('/'), body, ref code);
			} catch (Exception e) {
				code = 400;
				reply = Error(e.Message);
			}
			try {
				byte[] bytes = Encoding.UTF8.GetBytes(reply);
				context.Response.StatusCode = code;
				context.Response.ContentType = "application/json";
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			} catch (Exception) {
			}
		}
	}

	private string Route(string route, JsonNode body, ref int code) {
		string[] parts = route.Split(' ', '/');
		lock (_lock) {
			switch (route) {
				case "GET settings":
					return _settings;
				case "GET leaderboards":
					return _leaderboards.ToJsonString();
				case "POST sync":
					_syncs.Add(new Sync { UserId = (string)body["userId"], Data = body["data"] as JsonObject });
					return "{}";
				case "POST events":
					JsonArray events = body["events"].AsArray();
					foreach (JsonNode e in events)
						_events.Add(new Event { UserId = (string)body["userId"], Name = (string)e["name"], Data = e["data"] as JsonObject });
					return new JsonObject { ["received"] = events.Count }.ToJsonString();
			}
			if (parts.Length == 4 && parts[0] == "POST" && parts[1] == "leaderboards" && parts[3] == "scores")
				return PostScore(long.Parse(parts[2]), body);
			code = 404;
			return Error("no route " + route);
		}
	}

	private string PostScore(long id, JsonNode body) {
		Score score = new Score { LeaderboardId = id, Value = (long)body["score"], UserId = (string)body["user"]["cytaToUserId"] };
		_scores.Add(score);
		return new JsonObject { ["rank"] = Ranking(id).FindIndex(s => s.UserId == score.UserId) + 1 }.ToJsonString();
	}

	private static string Error(string message) {
		return new JsonObject { ["error"] = message }.ToJsonString();
	}
}
