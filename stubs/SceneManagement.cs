// Stand-in for Unity's SceneManager: scenes are registered by the host (EngineHost.AddScene) in build order,
// and a load is applied at the start of the next frame.
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single }

	public struct Scene
	{
		public int buildIndex { get; internal set; }
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		// raised after a loaded scene's objects are awake, before their Start
		public static event System.Action<Scene, LoadSceneMode> sceneLoaded;
		internal static void Loaded() { if (sceneLoaded != null) sceneLoaded(GetActiveScene(), LoadSceneMode.Single); }
		internal static void Reset() { sceneLoaded = null; }
		public static int sceneCountInBuildSettings { get { return EngineHost.SceneCount; } }
		public static Scene GetActiveScene()
		{
			return new Scene { buildIndex = EngineHost.activeScene, name = EngineHost.SceneName(EngineHost.activeScene) };
		}
		public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
		{
			if (sceneBuildIndex < 0 || sceneBuildIndex >= EngineHost.SceneCount)
				Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings");
			else
				EngineHost.RequestScene(sceneBuildIndex);
		}
		public static void LoadScene(string sceneName)
		{
			int index = EngineHost.SceneIndex(sceneName);
			if (index < 0)
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
			else
				EngineHost.RequestScene(index);
		}
	}
}
