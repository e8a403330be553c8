// The host's scene builders: Unity would load these scenes from the game's assets; here each scene's objects are
// built in code when SceneManager asks for the scene. Each serialized reference is a blank object named after its field.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
	public const string MainScene = "MainMenu";

	static readonly List<GameObject> roots = new List<GameObject>();

	/// <summary>Points the game at a server stand-in, e.g. "http://127.0.0.1:5080/".</summary>
	public static void SetServer(string baseUrl)
	{
		if (!baseUrl.EndsWith("/"))
		{
			baseUrl += "/";
		}
		LoginManager.serverURL = baseUrl;
		LoginManager.assetsURL = baseUrl + "assets/";
	}

	/// <summary>Registers the scene builders and prefabs and loads the first scene.</summary>
	public static void Start()
	{
		Engine.SceneBuilder = Build;
		SceneManager.LoadScene("LoadingPage");
	}

	/// <summary>True once the main scene is up and its loading overlay is gone.</summary>
	public static bool LoadingDone()
	{
		return SceneManager.GetActiveScene().name == MainScene && UnityEngine.Object.FindObjectOfType<LoadingAtMainScript>() == null;
	}

	public static void Build(string name)
	{
		roots.Clear();
		switch (name)
		{
			case "LoadingPage":
				BuildLoadingPage();
				break;
			case MainScene:
				BuildMain();
				break;
			case "Game":
				BuildGame();
				break;
			default:
				Debug.LogError("The host has no scene named " + name);
				break;
		}
		// Fields are set while the roots are inactive; activation runs Awake and OnEnable, as a scene load does.
		foreach (GameObject root in roots)
		{
			root.SetActive(true);
		}
	}

	/// <summary>The battle scene.</summary>
	static partial void BuildGame();

	/// <summary>A root object of the scene, inactive until the whole scene is built.</summary>
	static GameObject Root(string name)
	{
		GameObject root = new GameObject(name);
		root.SetActive(false);
		roots.Add(root);
		return root;
	}

	public static GameObject Obj(string name, GameObject parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		go.SetActive(active);
		return go;
	}

	/// <summary>A UI object (with a RectTransform) holding a component of type T.</summary>
	public static T Ui<T>(string name, GameObject parent, bool active = true) where T : Component
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent.transform, false);
		go.SetActive(active);
		return go.AddComponent<T>();
	}

	public static Text Label(string name, GameObject parent, string text = "")
	{
		Text label = Ui<Text>(name, parent);
		label.text = text;
		return label;
	}

	public static Sprite Blank(string name)
	{
		return Resources.Load<Sprite>("blank/" + name);
	}

	public static Sprite[] Blanks(string name, int count)
	{
		Sprite[] sprites = new Sprite[count];
		for (int i = 0; i < count; i++)
		{
			sprites[i] = Blank(name + i);
		}
		return sprites;
	}

	/// <summary>A panel object with a PopupPanel, closed until opened.</summary>
	public static PopupPanel Panel(string name, GameObject parent)
	{
		return Ui<PopupPanel>(name, parent, false);
	}
}
