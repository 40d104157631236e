// Stand-in for the Unity engine's NavMesh and NavMeshPath (UnityEngine), written from the game's calls; not Unity's code.
namespace UnityEngine
{
	/// <summary>No navigation mesh: every path is the straight line from source to target.</summary>
	public static class NavMesh
	{
		public const int AllAreas = -1;

		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			path.corners = new[] { sourcePosition, targetPosition };
			return true;
		}
	}

	public sealed class NavMeshPath
	{
		public Vector3[] corners { get; internal set; } = new Vector3[0];
	}
}
