// Stand-in for the Unity engine's Time (UnityEngine), written from the game's calls; not Unity's code.
namespace UnityEngine
{
	// A simulated clock: every frame is 0.02 s of unscaled time, so runs are repeatable.
	public static class Time
	{
		internal const double FrameTime = 0.02;
		internal static double timeD, unscaledD;

		public static float time { get { return (float)timeD; } }
		public static float deltaTime { get; internal set; } = (float)FrameTime;
		public static float unscaledDeltaTime { get { return (float)FrameTime; } }
		public static float realtimeSinceStartup { get { return (float)unscaledD; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		internal static int frameCount { get; private set; }

		internal static void Advance()
		{
			frameCount++;
			unscaledD = frameCount * FrameTime;
			deltaTime = (float)(FrameTime * timeScale);
			timeD += FrameTime * timeScale;
		}

		// Whether game time has reached a moment (with a little room for rounding).
		internal static bool Reached(double moment) { return timeD >= moment - 1e-6; }

		internal static void Reset()
		{
			timeD = unscaledD = 0;
			frameCount = 0;
			deltaTime = (float)FrameTime;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
		}
	}
}
