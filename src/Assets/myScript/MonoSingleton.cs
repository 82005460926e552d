/*
 * Returns the scene's T, or creates one on a new object kept across scene loads, and caches the
 * result.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T m_Instance;

	public static T Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = FindObjectOfType<T>();
				if (m_Instance == null)
				{
					m_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
					DontDestroyOnLoad(m_Instance);
				}
			}
			return m_Instance;
		}
	}
}
