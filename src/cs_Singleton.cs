using UnityEngine;

/// <summary>
/// Base for scene-wide managers: Instance is the live T in the scene, or a new object named after T
/// when there is none. A scene load destroys it, so the next call finds or makes a new one.
/// </summary>
public class cs_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));
				if (instance == null)
				{
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return instance;
		}
	}
}
