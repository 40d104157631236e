// Stand-in for the Unity engine's SceneManager and Scene (UnityEngine.SceneManagement), written from the game's calls; not Unity's code.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal Scene(string name) { this.name = name; }
		public string name { get; }
	}

	// Scenes are registered by the host (UnityHost.RegisterScene); the build index is the registration order.
	public static class SceneManager
	{
		public static Scene GetActiveScene()
		{
			return new Scene(Engine.activeScene < 0 ? "" : Engine.scenes[Engine.activeScene].Key);
		}

		// The scene loads at the end of the frame.
		public static void LoadScene(int sceneBuildIndex)
		{
			if (sceneBuildIndex < 0 || sceneBuildIndex >= Engine.scenes.Count)
				Debug.LogError("LoadScene: no scene is registered at index " + sceneBuildIndex);
			else Engine.pendingScene = sceneBuildIndex;
		}
		public static void LoadScene(string sceneName)
		{
			int i = Engine.scenes.FindIndex(s => s.Key == sceneName);
			if (i < 0) Debug.LogError("LoadScene: no scene is registered as " + sceneName);
			else Engine.pendingScene = i;
		}
	}
}
