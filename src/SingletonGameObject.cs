/*
 * Gives a MonoBehaviour type one shared instance per T, found in the scene or else created, then
 * cached.
 */
using System;
using UnityEngine;

public class SingletonGameObject<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T SharedInstance
	{
		get
		{
			return getInstance();
		}
	}

	protected static T getInstance()
	{
		// Unity's overloaded null check also treats a destroyed cached component as null, so it is
		// looked up again.
		if (instance == null)
		{
			instance = UnityEngine.Object.FindObjectOfType<T>();
		}
		if (instance == null)
		{
			GameObject gameObject = new GameObject(typeof(T).Name);
			instance = gameObject.AddComponent<T>();
		}
		return instance;
	}
}
