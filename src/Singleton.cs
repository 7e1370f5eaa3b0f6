using UnityEngine;

/// <summary>
/// Base of the scene's one-of-a-kind scripts: T.Instance and Singleton&lt;T&gt;.Instance both give
/// the scene's object of type T.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<T> ();
			return instance;
		}
	}
}
