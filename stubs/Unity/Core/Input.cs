// Stand-in for the Unity engine's Input and KeyCode (UnityEngine), written from the game's calls; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
	// Keys are pressed and released by the host (UnityHost.KeyDown/KeyUp); Down/Up hold for the next frame only.
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static HashSet<KeyCode> nextDown = new HashSet<KeyCode>(), nextUp = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return false; }

		internal static void Press(KeyCode key) { if (held.Add(key)) nextDown.Add(key); }
		internal static void Release(KeyCode key) { if (held.Remove(key)) nextUp.Add(key); }

		internal static void NextFrame()
		{
			HashSet<KeyCode> d = down, u = up;
			down = nextDown;
			up = nextUp;
			nextDown = d;
			nextUp = u;
			nextDown.Clear();
			nextUp.Clear();
		}

		internal static void Reset()
		{
			held.Clear();
			down.Clear();
			up.Clear();
			nextDown.Clear();
			nextUp.Clear();
		}
	}

	public enum KeyCode
	{
		Backspace, Return, Escape, Space,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Keypad7, Keypad8,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}
}
