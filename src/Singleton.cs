using UnityEngine;

/// <summary>
/// Gives the one T in the scene, or a new object that holds one when the scene has none.
/// </summary>
public class Singleton<T> where T : MonoBehaviour
{
	public static T Instance
	{
		get
		{
			T instance = Object.FindObjectOfType<T>();
			if (instance == null)
				instance = new GameObject(typeof(T).Name).AddComponent<T>();
			return instance;
		}
	}
}
