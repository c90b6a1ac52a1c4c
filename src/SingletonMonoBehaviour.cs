using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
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
					instance = Create();
				}
			}
			return instance;
		}
	}

	public static T InstanceIfExist
	{
		get
		{
			if (instance == null)
			{
				instance = Object.FindObjectOfType<T>();
			}
			return instance;
		}
	}

	/// <summary>
	/// A copy of the prefab named after the class in Resources when there is one (with what the
	/// prefab holds), else a new object carrying the class.
	/// </summary>
	private static T Create()
	{
		var prefab = Resources.Load<GameObject>(typeof(T).Name);
		var go = prefab != null ? Object.Instantiate(prefab) : new GameObject();
		go.name = typeof(T).Name;
		T component = go.GetComponent<T>();
		return component != null ? component : go.AddComponent<T>();
	}

	protected virtual void Awake()
	{
		if (instance == null)
		{
			instance = this as T;
		}
	}
}
