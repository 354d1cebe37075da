using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using DRAVETIA.Core;
using DRAVETIA.Core.Extensions;
using DRAVETIA.MiniJSON;
using UnityEngine;

namespace DRAVETIA
{
	/// <summary>
	/// The SDK: remote settings, events, syncs and the user id, over HTTP to the backend.
	/// </summary>
	public class CytaTo : Core.IndestructibleSingletonBehaviour<CytaTo>
	{
		private const string UserIdKey = "CytaToUserId";
		private const string SettingsKey = "CytaToSettings";
		private static readonly HttpClient _http = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };

		private Settings _settings = new Settings();
		private List<object> _events = new List<object>();
		private string _url;

		public Settings Settings { get { return _settings; } }

		/// <summary>
		/// Fetches the remote settings and starts the event uploads. The backend's URL comes from the environment
		/// variable CYTATO_SERVER_URL, which replaces the given one; without it requests fail and are logged.
		/// </summary>
		public void StartSDK(string key, Environment environment, string url)
		{
			_url = System.Environment.GetEnvironmentVariable("CYTATO_SERVER_URL");
			Logger.Log(Logger.Level.Info, string.Format("start ({0}), backend {1} in place of {2}", environment, _url ?? "none", url));
			// The settings fetched last time apply from the start, until this session's arrive.
			if (PlayerPrefs.HasKey(SettingsKey))
				_settings.Load(Json.Deserialize(PlayerPrefs.GetString(SettingsKey)) as IDictionary<string, object>, false);
			StartCoroutine(Send("GET", "settings", null, response => {
				IDictionary<string, object> remote = response.Data as IDictionary<string, object>;
				if (!response.IsError && remote != null)
				{
					PlayerPrefs.SetString(SettingsKey, Json.Serialize(remote));
					PlayerPrefs.Save();
					_settings.Load(remote, true);
				}
			}));
			StartCoroutine(UploadEvents());
		}

		public void SetLogLevel(Logger.Level level)
		{
			Logger.MinLevel = level;
		}

		public void SetLogHandler(ILogger handler)
		{
			Logger.Handler = handler;
		}

		/// <summary>
		/// Queues the event; queued events are sent together every BackgroundEventUploadRepeatRateSeconds.
		/// </summary>
		public void RecordEvent(string name, IDictionary<string, object> data)
		{
			_events.Add(new Dictionary<string, object> { { "name", name }, { "data", data }, { "time", DateTime.UtcNow.ToString("o") } });
		}

		public void Sync(IDictionary<string, object> data)
		{
			StartCoroutine(Send("POST", "sync", new Dictionary<string, object> { { "userId", GetCytaToUserId() }, { "data", data } }, null));
		}

		/// <summary>
		/// Made on first use and kept in PlayerPrefs.
		/// </summary>
		public string GetCytaToUserId()
		{
			if (!PlayerPrefs.HasKey(UserIdKey))
			{
				PlayerPrefs.SetString(UserIdKey, Guid.NewGuid().ToString());
				PlayerPrefs.Save();
			}
			return PlayerPrefs.GetString(UserIdKey);
		}

		private IEnumerator UploadEvents()
		{
			while (true)
			{
				yield return new WaitForSecondsRealtime(_settings.BackgroundEventUploadRepeatRateSeconds);
				if (_events.Count == 0)
					continue;
				List<object> batch = _events;
				_events = new List<object>();
				yield return Send("POST", "events", new Dictionary<string, object> { { "userId", GetCytaToUserId() }, { "events", batch } }, null);
			}
		}

		/// <summary>
		/// A request as a coroutine: waits for the reply frame by frame, then hands it (body parsed) to done.
		/// </summary>
		internal IEnumerator Send(string method, string path, object body, Action<Response<object>> done)
		{
			Task<Response<object>> task = SendAsync(method, path, body);
			// At least one frame, so a reply is always handled in the player loop, never inside the call
			// that sent the request.
			do
				yield return null;
			while (!task.IsCompleted);
			Response<object> response = task.Result;
			if (response.IsError)
				Logger.Log(Logger.Level.Warning, string.Format("{0} {1} failed: {2}", method, path, response.Error));
			else
				Logger.Log(Logger.Level.Debug, string.Format("{0} {1}: {2}", method, path, response.Code));
			if (done != null)
				done(response);
		}

		private async Task<Response<object>> SendAsync(string method, string path, object body)
		{
			Response<object> response = new Response<object>();
			if (string.IsNullOrEmpty(_url))
			{
				response.Error = "no backend (CYTATO_SERVER_URL is not set)";
				return response;
			}
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), _url.TrimEnd('/') + "/" + path);
				if (body != null)
					request.Content = new StringContent(Json.Serialize(body), Encoding.UTF8, "application/json");
				using (HttpResponseMessage reply = await _http.SendAsync(request).ConfigureAwait(false))
				{
					response.Code = (int)reply.StatusCode;
					response.Data = Json.Deserialize(await reply.Content.ReadAsStringAsync().ConfigureAwait(false));
					if (!reply.IsSuccessStatusCode)
						response.Error = (response.Data as IDictionary<string, object>).GetValueOrDefault("error", reply.ReasonPhrase);
				}
			}
			catch (Exception e)
			{
				response.Error = e.Message;
			}
			return response;
		}
	}
}
