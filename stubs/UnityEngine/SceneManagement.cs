// Stands in for UnityEngine.SceneManagement: the one scene there is (MainScene).
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get { return "MainScene"; } }
		public int buildIndex { get { return 0; } }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene(); }
	}
}
