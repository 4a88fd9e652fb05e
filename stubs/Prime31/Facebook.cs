// Stand-in for the Android Facebook plug-in. It is a sign-in service and is not rebuilt: it keeps a
// local session, writes what it would show or post to the log, and raises the plug-in's events as
// the device would once the person confirms.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Prime31;

/// <summary>The plug-in's Android entry points; the game names this class without its namespace.</summary>
public static class FacebookAndroid
{
	internal static string _token;
	internal static List<string> _permissions = new List<string>();
	static int _posts;

	/// <summary>Set by a test: the person turns each login down.</summary>
	public static bool declineLogin;

	/// <summary>
	/// Empty in this stub, whereas the plug-in's init starts the Facebook SDK on Android.
	/// </summary>
	public static void init(bool printDebug = true) { }

	/// <summary>
	/// The behavior argument is ignored here.
	/// </summary>
	public static void setSessionLoginBehavior(FacebookSessionLoginBehavior behavior) { }

	/// <summary>
	/// Opens a session at once with a random token, and fails only when declineLogin is set. The
	/// plug-in instead shows Facebook's login and reports back later.
	/// </summary>
	public static void loginWithReadPermissions(string[] permissions)
	{
		Debug.Log("[facebook] login asking " + string.Join(", ", permissions));
		if (declineLogin)
		{
			FacebookManager._LoginFailed(new P31Error { code = 4201, message = "login declined", domain = "facebook" });
			return;
		}
		_token = Guid.NewGuid().ToString("N");
		_permissions = permissions.ToList();
		FacebookManager._SessionOpened();
	}

	public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience defaultAudience)
	{
		Debug.Log("[facebook] reauthorize asking " + string.Join(", ", permissions) + " for " + defaultAudience);
		_permissions = _permissions.Union(permissions).ToList();
		FacebookManager._Reauthorized();
	}

	public static string getAccessToken() { return _token ?? string.Empty; }

	public static bool isSessionValid() { return _token != null; }

	public static void logout()
	{
		_token = null;
		_permissions.Clear();
	}

	/// <summary>A dialog needs a type; its completion url carries the parameters it was given.</summary>
	public static void showDialog(string dialogType, Dictionary<string, string> parameters)
	{
		if (string.IsNullOrEmpty(dialogType))
		{
			FacebookManager._DialogFailed(new P31Error { code = 100, message = "no dialog type", domain = "facebook" });
			return;
		}
		Debug.Log("[facebook] dialog " + dialogType + ": " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
		FacebookManager._DialogCompleted("fbconnect://success?" + string.Join("&", parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value))));
	}

	/// <summary>A share needs a link; the result is what was posted, with its post id.</summary>
	public static void showFacebookShareDialog(Dictionary<string, object> parameters)
	{
		if (!parameters.ContainsKey("link"))
		{
			FacebookManager._ShareFailed(new P31Error { code = 100, message = "a share needs a link", domain = "facebook" });
			return;
		}
		Debug.Log("[facebook] share: " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
		var result = new Dictionary<string, object>(parameters) { { "postId", "post_" + ++_posts } };
		FacebookManager._ShareSucceeded(result);
	}
}

namespace Prime31
{
	public enum FacebookSessionLoginBehavior { SSO_WITH_FALLBACK, SSO_ONLY, SUPPRESS_SSO }

	public enum FacebookSessionDefaultAudience { None, OnlyMe, Friends, Everyone }

	public class P31Error
	{
		public int code;
		public string message;
		public string domain;
	}

	public class FacebookMeResult
	{
		public string id;
		public string name;
	}

	public static class FacebookManager
	{
		public static event Action sessionOpenedEvent;
		public static event Action<P31Error> loginFailedEvent;
		public static event Action reauthorizationSucceededEvent;
		public static event Action<P31Error> reauthorizationFailedEvent;
		public static event Action<string> dialogCompletedWithUrlEvent;
		public static event Action<P31Error> dialogFailedEvent;
		public static event Action<Dictionary<string, object>> shareDialogSucceededEvent;
		public static event Action<P31Error> shareDialogFailedEvent;

		internal static void _SessionOpened() { sessionOpenedEvent?.Invoke(); }
		internal static void _LoginFailed(P31Error e) { loginFailedEvent?.Invoke(e); }
		internal static void _Reauthorized() { reauthorizationSucceededEvent?.Invoke(); }
		internal static void _DialogCompleted(string url) { dialogCompletedWithUrlEvent?.Invoke(url); }
		internal static void _DialogFailed(P31Error e) { dialogFailedEvent?.Invoke(e); }
		internal static void _ShareSucceeded(Dictionary<string, object> d) { shareDialogSucceededEvent?.Invoke(d); }
		internal static void _ShareFailed(P31Error e) { shareDialogFailedEvent?.Invoke(e); }
	}

	public class Facebook
	{
		public static Facebook instance { get; } = new Facebook();
		public bool debugRequests;
		readonly Dictionary<string, int> _scores = new Dictionary<string, int>();

		static FacebookMeResult _Me()
		{
			return new FacebookMeResult { id = _Id(Environment.UserName), name = Environment.UserName };
		}

		static string _Id(string userName) { return ((uint)userName.GetHashCode()).ToString(); }

		/// <summary>
		/// Answers from the machine's user name, unlike the plug-in, which asks Facebook for the
		/// signed-in person's profile.
		/// </summary>
		public void getMe(Action<string, FacebookMeResult> completionHandler)
		{
			if (!FacebookAndroid.isSessionValid()) completionHandler("no open session", null);
			else completionHandler(null, _Me());
		}

		/// <summary>
		/// With publish_actions granted, the score is only kept in memory here; the plug-in posts
		/// it to Facebook.
		/// </summary>
		public void postScore(int score, Action<bool> completionHandler)
		{
			bool allowed = FacebookAndroid._permissions.Contains("publish_actions");
			if (allowed) _scores[_Me().id] = score;
			completionHandler?.Invoke(allowed);
		}

		/// <summary>
		/// userId is ignored: every score stored by postScore is returned.
		/// </summary>
		public void getScores(string userId, Action<string, object> completionHandler)
		{
			completionHandler?.Invoke(null, _scores.Select(s => new Dictionary<string, object> { { "user", s.Key }, { "score", s.Value } }).ToList());
		}
	}

	public static class StringExtensions
	{
		/// <summary>The pairs after '?' (or '#'), split on '&amp;' and '=' and unescaped.</summary>
		public static Dictionary<string, string> parseQueryString(this string self)
		{
			var result = new Dictionary<string, string>();
			int start = self.IndexOfAny(new[] { '?', '#' });
			foreach (var pair in self.Substring(start + 1).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
			{
				var kv = pair.Split(new[] { '=' }, 2);
				result[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : string.Empty;
			}
			return result;
		}
	}
}
