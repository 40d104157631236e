// Stand-in for the Unity engine's SystemInfo and DeviceType (UnityEngine), written from the game's calls; not Unity's code.
namespace UnityEngine
{
	public enum DeviceType { Handheld }

	/// <summary>Fixed, plain values of a generic phone.</summary>
	public static class SystemInfo
	{
		public static string deviceModel { get { return "Generic Phone"; } }
		public static string deviceName { get { return "Phone"; } }
		public static DeviceType deviceType { get { return DeviceType.Handheld; } }
		public static string operatingSystem { get { return "Android OS 8.0.0 / API-26"; } }
		public static string deviceUniqueIdentifier { get { return "0123456789abcdef0123456789abcdef"; } }
	}
}
