// Stand-in for the Unity engine's AndroidJavaClass (UnityEngine), written from the calls made on it; not Unity's code.
// There is no Java here: each call is printed with Debug.Log and recorded in Calls.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaClass
	{
		/// <summary>Host-facing (not Unity API): every call asked so far, e.g. "com.example.Foo.bar(1, x)".</summary>
		public static readonly List<string> Calls = new List<string>();

		private readonly string className;

		public AndroidJavaClass(string className) { this.className = className; }

		public void CallStatic(string methodName, params object[] args)
		{
			string line = className + "." + methodName + "(" + string.Join(", ", args) + ")";
			Calls.Add(line);
			Debug.Log("AndroidJava: " + line);
		}

		internal static void Reset() { Calls.Clear(); }
	}
}
