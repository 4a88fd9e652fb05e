// Stand-in for the engine's WWW, WWWForm and PlayerPrefs: real HTTP through HttpClient, and prefs
// kept in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { _fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public class WWW
	{
		static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		static readonly List<WWW> _inFlight = new List<WWW>();
		readonly Task _task;

		public string url { get; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; } = new byte[0];
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public bool isDone { get { return _task.IsCompleted; } }

		public WWW(string url, WWWForm form = null)
		{
			this.url = url;
			lock (_inFlight) _inFlight.Add(this);
			_task = _Fetch(form == null ? null : new FormUrlEncodedContent(form._fields));
		}

		async Task _Fetch(HttpContent content)
		{
			try
			{
				var response = content == null ? await _client.GetAsync(url) : await _client.PostAsync(url, content);
				bytes = await response.Content.ReadAsByteArrayAsync();
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			finally
			{
				lock (_inFlight) _inFlight.Remove(this);
			}
		}

		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}

		/// <summary>The frame step waits for the requests in flight, so that a run is repeatable.</summary>
		internal static void _WaitAll()
		{
			Task[] tasks;
			lock (_inFlight) tasks = _inFlight.Select(w => w._task).ToArray();
			Task.WaitAll(tasks, TimeSpan.FromSeconds(15));
		}
	}

	public class PlayerPrefsException : Exception
	{
		public PlayerPrefsException(string error) : base(error) { }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> _prefs;
		static string _loadedFrom;

		static string _File { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, object> _Prefs()
		{
			if (_prefs != null && _loadedFrom == _File) return _prefs;
			_loadedFrom = _File;
			_prefs = new Dictionary<string, object>();
			if (File.Exists(_File))
			{
				foreach (var line in File.ReadAllLines(_File))
				{
					var p = line.Split('\t');
					string value = Uri.UnescapeDataString(p[2]);
					_prefs[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(value) : p[0] == "f" ? float.Parse(value, System.Globalization.CultureInfo.InvariantCulture) : (object)value;
				}
			}
			return _prefs;
		}

		public static void SetInt(string key, int value) { _Prefs()[key] = value; }
		public static void SetFloat(string key, float value) { _Prefs()[key] = value; }
		public static void SetString(string key, string value) { _Prefs()[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return _Prefs().TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return _Prefs().TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return _Prefs().TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return _Prefs().ContainsKey(key); }
		public static void DeleteKey(string key) { _Prefs().Remove(key); }
		public static void DeleteAll() { _Prefs().Clear(); }

		public static void Save()
		{
			try
			{
				Directory.CreateDirectory(Application.persistentDataPath);
				File.WriteAllLines(_File, _Prefs().Select(e => (e.Value is int ? "i" : e.Value is float ? "f" : "s") + "\t" +
					Uri.EscapeDataString(e.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(e.Value, System.Globalization.CultureInfo.InvariantCulture))));
			}
			catch (IOException e)
			{
				throw new PlayerPrefsException(e.Message);
			}
		}
	}
}
