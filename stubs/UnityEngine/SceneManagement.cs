// Stand-in for UnityEngine.SceneManagement: scenes are the builders the host registered with Engine.AddScene.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; internal set; }
		public string name => Engine.SceneName(buildIndex);
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
		// Loads at the end of the frame.
		public static void LoadScene(string sceneName) { int i = Engine.SceneIndex(sceneName); if (Engine.CheckScene(i, sceneName)) Engine.RequestLoad(i); }
		public static void LoadScene(int sceneBuildIndex) { if (Engine.CheckScene(sceneBuildIndex, "#" + sceneBuildIndex)) Engine.RequestLoad(sceneBuildIndex); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { int i = Engine.SceneIndex(sceneName); return Engine.CheckScene(i, sceneName) ? Engine.RequestLoadAsync(i) : null; }
	}
}
