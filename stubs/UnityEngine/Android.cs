// Stand-in for the engine's Android bridge: no Java runs. Static calls are written to the log, and a
// java.util.HashMap keeps what put stored, so that logged calls show their parameters.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		static readonly Dictionary<IntPtr, AndroidJavaObject> _objects = new Dictionary<IntPtr, AndroidJavaObject>();
		static int _next;
		readonly string _className;
		readonly object[] _args;
		readonly IntPtr _raw;
		internal readonly Dictionary<string, string> _map;

		public AndroidJavaObject(string className, params object[] args)
		{
			_className = className;
			_args = args;
			_raw = new IntPtr(++_next);
			_objects[_raw] = this;
			if (className == "java.util.HashMap") _map = new Dictionary<string, string>();
		}

		internal static AndroidJavaObject _Get(IntPtr raw) { return _objects.TryGetValue(raw, out var o) ? o : null; }

		public IntPtr GetRawObject() { return _raw; }
		public IntPtr GetRawClass() { return _raw; }

		public void CallStatic(string methodName, params object[] args)
		{
			Debug.Log("[java] " + _className + "." + methodName + "(" + string.Join(", ", args.Select(a => a?.ToString() ?? "null")) + ")");
		}

		public T GetStatic<T>(string fieldName)
		{
			Debug.Log("[java] " + _className + "." + fieldName);
			return (T)(object)new AndroidJavaObject(typeof(T).Name + " " + fieldName);
		}

		public void Dispose() { _objects.Remove(_raw); }

		public override string ToString()
		{
			if (_map != null) return "{" + string.Join(", ", _map.Select(e => e.Key + "=" + e.Value)) + "}";
			return _className == "java.lang.String" ? (string)_args[0] : _className;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public struct jvalue
	{
		public IntPtr l;
	}

	public static class AndroidJNIHelper
	{
		internal static readonly List<string> _methods = new List<string> { null };

		public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature)
		{
			_methods.Add(methodName);
			return new IntPtr(_methods.Count - 1);
		}

		public static jvalue[] CreateJNIArgArray(object[] args)
		{
			return args.Select(a => new jvalue { l = (a as AndroidJavaObject)?.GetRawObject() ?? IntPtr.Zero }).ToArray();
		}
	}

	public static class AndroidJNI
	{
		/// <summary>
		/// Always gives IntPtr.Zero, and only a HashMap put has an effect; Unity runs the Java
		/// method and returns its result.
		/// </summary>
		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			var target = AndroidJavaObject._Get(obj);
			if (target?._map != null && AndroidJNIHelper._methods[(int)methodID] == "put")
				target._map[AndroidJavaObject._Get(args[0].l)?.ToString()] = AndroidJavaObject._Get(args[1].l)?.ToString();
			return IntPtr.Zero;
		}
	}
}
