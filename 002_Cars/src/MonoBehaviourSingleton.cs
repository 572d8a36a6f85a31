using UnityEngine;

/// <summary>
/// The scene's one T; null when the scene has none.
/// </summary>
public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T get
	{
		get
		{
			if (instance == null)
				instance = Object.FindObjectOfType<T>();
			return instance;
		}
	}
}
