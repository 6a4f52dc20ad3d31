using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps deactivated objects by name for reuse.
/// </summary>
public class ObjectPool {
	public static readonly ObjectPool Instance = new ObjectPool();

	private Dictionary<string, Stack<GameObject>> mObjects = new Dictionary<string, Stack<GameObject>>();

	public void Push(string name, GameObject obj) {
		obj.SetActive(false);
		Stack<GameObject> stack;
		if (!mObjects.TryGetValue(name, out stack)) {
			stack = new Stack<GameObject>();
			mObjects[name] = stack;
		}
		stack.Push(obj);
	}

	/// <summary>
	/// A kept object, still inactive, or null when none is left; destroyed ones are skipped.
	/// </summary>
	public GameObject Pop(string name) {
		Stack<GameObject> stack;
		if (mObjects.TryGetValue(name, out stack)) {
			while (stack.Count > 0) {
				GameObject obj = stack.Pop();
				if (obj != null) {
					return obj;
				}
			}
		}
		return null;
	}
}
