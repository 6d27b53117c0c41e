using UnityEngine;

/// <summary>
/// The one scene instance of a component type, found on first use or made on its own object.
/// </summary>
public static class StaticInstanceHandler<T> where T : Component
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = Object.FindObjectOfType<T>();
				if (instance == null)
				{
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return instance;
		}
	}
}
