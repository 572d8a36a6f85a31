using UnityEngine;

/// <summary>
/// The scene's one T, made on a new GameObject when the scene has none.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T get
	{
		get
		{
			if (instance == null)
				instance = Object.FindObjectOfType<T>();
			if (instance == null)
				instance = new GameObject(typeof(T).Name).AddComponent<T>();
			return instance;
		}
	}
}
