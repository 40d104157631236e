// Stand-in for the Unity engine's AndroidJavaObject and AndroidJavaClass (UnityEngine), written from the calls made on them; not Unity's code.
// There is no Java here: each call is printed with Debug.Log, recorded in Calls, and answers default(T).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		/// <summary>Host-facing (not Unity API): every call asked so far, e.g. "com.example.Foo.bar(1, x)".</summary>
		public static readonly List<string> Calls = new List<string>();

		protected readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Record("new " + className, args);
		}

		protected AndroidJavaObject(string className, bool isClass) { this.className = className; }

		public void Call(string methodName, params object[] args) { Record(className + "." + methodName, args); }
		public T Call<T>(string methodName, params object[] args) { Record(className + "." + methodName, args); return default(T); }
		public void CallStatic(string methodName, params object[] args) { Record(className + "." + methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { Record(className + "." + methodName, args); return default(T); }
		public T GetStatic<T>(string fieldName) { Record(className + "." + fieldName, null); return default(T); }
		public void Dispose() { }

		internal static void Reset() { Calls.Clear(); }

		private static void Record(string what, object[] args)
		{
			string line = args == null ? what : what + "(" + string.Join(", ", args) + ")";
			Calls.Add(line);
			Debug.Log("AndroidJava: " + line);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}
}
