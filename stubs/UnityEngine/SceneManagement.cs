// Stands in for UnityEngine.SceneManagement (imported by the scripts; there are no scene loads here).
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
	}
}
