// Stand-in for the engine's player loop and its static services (Time, Input, Application, Screen,
// Resources, Debug). The host drives it with Engine.Step; nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>What the host calls in place of the engine's own loop.</summary>
	public static class Engine
	{
		internal static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();
		static readonly Dictionary<string, Object> _resources = new Dictionary<string, Object>();

		/// <summary>Set by Application.Quit; the host ends its run.</summary>
		public static bool quitRequested;

		/// <summary>The key counts as gone down in the next Step.</summary>
		public static void PressKey(KeyCode key) { _keys.Add(key); }

		/// <summary>A prefab or asset that Resources.Load returns; a GameObject leaves the scene.</summary>
		public static void RegisterResource(string path, Object asset)
		{
			if (asset is GameObject go)
			{
				go._asset = true;
				GameObject._all.Remove(go);
			}
			_resources[path] = asset;
		}

		internal static T _Load<T>(string path) where T : Object
		{
			return _resources.TryGetValue(path, out var o) ? o as T : null;
		}

		/// <summary>Sends a message to every behaviour of the active objects.</summary>
		public static void Broadcast(string message, object arg = null)
		{
			foreach (var b in _Behaviours()) b._Send(message, arg);
		}

		static MonoBehaviour[] _Behaviours()
		{
			return GameObject._Active<MonoBehaviour>();
		}

		static bool _Live(MonoBehaviour b) { return !b._destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		/// <summary>One frame: physics, Start, Update, coroutines, LateUpdate.</summary>
		public static void Step(float deltaTime = 1f / 60f)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.frameCount++;
			WWW._WaitAll();
			// Bodies move once per frame by deltaTime; Unity steps physics on its fixed timestep,
			// zero or more times a frame.
			foreach (var body in GameObject._Active<Rigidbody2D>())
				body._Step(deltaTime);
			foreach (var b in _Behaviours())
			{
				if (!b._started && _Live(b))
				{
					b._started = true;
					b._Send("Start");
				}
			}
			foreach (var b in _Behaviours()) if (_Live(b)) b._Send("Update");
			foreach (var b in _Behaviours())
				foreach (var c in b._coroutines.ToArray())
					if (b._coroutines.Contains(c) && b.gameObject.activeInHierarchy && c._ready()) _Advance(b, c);
			foreach (var b in _Behaviours()) if (_Live(b)) b._Send("LateUpdate");
			_keys.Clear();
		}

		internal static void _Advance(MonoBehaviour owner, Coroutine c)
		{
			while (c._routines.Count > 0)
			{
				var top = c._routines.Peek();
				if (!top.MoveNext())
				{
					c._routines.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					c._routines.Push(nested);
					continue;
				}
				int frame = Time.frameCount;
				if (y is WaitForSeconds w)
				{
					float until = Time.time + w._seconds;
					c._ready = () => Time.time >= until;
				}
				else if (y is WWW www) c._ready = () => www.isDone;
				else c._ready = () => Time.frameCount > frame;
				return;
			}
			owner._coroutines.Remove(c);
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static int frameCount;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _seconds;
		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine._keys.Contains(key); }
	}

	public static class Application
	{
		public static string persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "engine-persistent");

		public static void Quit()
		{
			Engine.Broadcast("OnApplicationQuit");
			Engine.quitRequested = true;
		}

		public static void OpenURL(string url) { Debug.Log("[open url] " + url); }
	}

	public static class Screen
	{
		public static int width = 480;
		public static int height = 800;
		public static float dpi = 160f;
	}

	public static class Handheld
	{
		public static void Vibrate() { Debug.Log("[vibrate]"); }
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object { return Engine._Load<T>(path); }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class LayerMask
	{
		static readonly string[] _builtin = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
		/// <summary>
		/// Only built-in layer names are known, so other names give -1; Unity also knows the
		/// project's own layers.
		/// </summary>
		public static int NameToLayer(string layerName) { return Array.IndexOf(_builtin, layerName); }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}

namespace UnityEngine.SocialPlatforms
{
	/// <summary>Only here so that the namespace exists; nothing calls it.</summary>
	public interface ISocialPlatform { }
}
