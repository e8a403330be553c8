using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// App-wide helpers: scene loading, the stack of handlers for the device's Back button, and the
/// one-entry parameter maps that analytics events take.
/// </summary>
public class Main : MonoBehaviour
{
	public static Main instance;

	private static readonly Stack<Action> backActions = new Stack<Action>();

	void Awake()
	{
		instance = this;
	}

	public void LoadScene(string sceneName)
	{
		SceneManager.LoadScene(sceneName);
	}

	public static Dictionary<string, string> toDictionary(string key, string value)
	{
		return new Dictionary<string, string> { { key, value } };
	}

	/// <summary>
	/// Pushes a handler that does nothing, so Back is ignored until it is removed.
	/// </summary>
	public static void AddEmptyBackAction()
	{
		backActions.Push(delegate { });
	}

	public static void RemoveBackAction()
	{
		if (backActions.Count > 0)
		{
			backActions.Pop();
		}
	}
}
