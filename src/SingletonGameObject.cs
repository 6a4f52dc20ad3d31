using System;
using UnityEngine;

public class SingletonGameObject<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public SingletonGameObject()
	{
	}

	public static T SharedInstance
	{
		get
		{
			T t = SingletonGameObject<T>.getInstance();
			return t;
		}
	}

	protected static T getInstance()
	{
		// Unity's == treats a destroyed component as null, so a destroyed instance is searched for
		// or recreated.
		if (SingletonGameObject<T>.instance == null)
		{
			SingletonGameObject<T>.instance = UnityEngine.Object.FindObjectOfType<T>();
		}
		if (SingletonGameObject<T>.instance == null)
		{
			// None exists in the scene, so a new holder named after T is made.
			GameObject gameObject = new GameObject(typeof(T).Name);
			SingletonGameObject<T>.instance = gameObject.AddComponent<T>();
		}
		return SingletonGameObject<T>.instance;
	}
}
