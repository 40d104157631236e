// Plain stand-in for the maker's platform SDK package checker (Fentaza.PackageChecker and Touchten.PackageChecker), written from
// the game's calls; not the SDK's code. A package counts as installed on the stand-in device only when InstalledPackages (one
// list, which the Touchten checker reads too; empty unless the example or a test adds to it) holds its Android id or its iOS scheme.
using System.Collections.Generic;
using UnityEngine;

namespace Fentaza.PackageChecker
{
	public static class PackageChecker
	{
		public static readonly List<string> InstalledPackages = new List<string>();

		public static bool IsPackageInstalled(string androidId, string iosScheme)
		{
			bool installed = InstalledPackages.Contains(androidId) || InstalledPackages.Contains(iosScheme);
			Debug.Log("[PackageChecker] " + androidId + " installed: " + installed);
			return installed;
		}

		public static void Reset()
		{
			InstalledPackages.Clear();
		}
	}
}

namespace Touchten.PackageChecker
{
	public static class PackageChecker
	{
		public static bool IsPackageInstalled(string androidId, string iosScheme)
		{
			return Fentaza.PackageChecker.PackageChecker.IsPackageInstalled(androidId, iosScheme);
		}
	}
}
