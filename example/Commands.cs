// The host's typed commands (one a line): wait, tap, drag, type, set, focus, screen, quit.
using System;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public class Commands
{
	readonly bool realTime;

	/// <param name="realTime">Frames are paced to the wall clock, as a player runs them (the start); tests run them at once.</param>
	public Commands(bool realTime)
	{
		this.realTime = realTime;
	}

	/// <summary>Runs one command line; false on quit.</summary>
	public bool Run(string line)
	{
		string[] parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0)
		{
			return true;
		}
		string rest = parts.Length > 1 ? parts[1] : "";
		try
		{
			switch (parts[0])
			{
				case "wait":
					Wait(Number(rest));
					break;
				case "tap":
					string[] tap = rest.Split(' ');
					GameObject tapped = Find(tap[0]);
					if (tap.Length > 2)
					{
						Engine.mousePosition = FieldPoint(Number(tap[1]), Number(tap[2]));
					}
					Tap(tapped);
					break;
				case "drag":
					string[] drag = rest.Split(' ');
					Drag(Find(drag[0]), Number(drag[1]), Number(drag[2]));
					break;
				case "type":
					string[] typed = rest.Split(new[] { ' ' }, 2);
					InputField field = Find(typed[0]).GetComponent<InputField>();
					field.text = typed.Length > 1 ? typed[1] : "";
					field.onEndEdit.Invoke(field.text);
					break;
				case "set":
					string[] set = rest.Split(' ');
					Find(set[0]).GetComponent<Slider>().value = Number(set[1]);
					break;
				case "focus":
					Engine.SetFocus(rest == "on");
					break;
				case "screen":
					Console.Write(Screen());
					break;
				case "quit":
					return false;
				default:
					Console.WriteLine("unknown command: " + line);
					break;
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("command failed: " + line + ": " + e.Message);
		}
		return true;
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static GameObject Find(string path)
	{
		GameObject go = Engine.FindPath(path);
		if (go == null)
		{
			throw new ArgumentException("no active object " + path);
		}
		return go;
	}

	public void Wait(float seconds)
	{
		if (!realTime)
		{
			Engine.Run(seconds);
			return;
		}
		DateTime start = DateTime.UtcNow;
		for (float passed = 0f; passed < seconds; passed += Engine.frameTime)
		{
			Engine.Step();
			TimeSpan ahead = start.AddSeconds(passed + Engine.frameTime) - DateTime.UtcNow;
			if (ahead > TimeSpan.Zero)
			{
				Thread.Sleep(ahead);
			}
		}
	}

	/// <summary>A click on a button or a toggle, or a press and release on a collider object.</summary>
	public void Tap(GameObject go)
	{
		Button button = go.GetComponent<Button>();
		Toggle toggle = go.GetComponent<Toggle>();
		if (button != null)
		{
			if (button.interactable)
			{
				button.onClick.Invoke();
			}
		}
		else if (toggle != null)
		{
			if (toggle.interactable)
			{
				toggle.isOn = !toggle.isOn;
			}
		}
		else
		{
			Engine.MouseDown(go);
			Engine.MouseUp(go);
		}
		Engine.Step();
	}

	/// <summary>Press on the object, move the mouse to field point (x, y) and release there.</summary>
	public void Drag(GameObject go, float x, float y)
	{
		Engine.MouseDown(go);
		Wait(0.2f);
		Engine.mousePosition = FieldPoint(x, y);
		Engine.MouseDrag(go);
		Engine.Step();
		Engine.MouseUp(go);
		Engine.Step();
	}

	static Vector3 FieldPoint(float x, float y)
	{
		return MyGame.instance != null ? MyGame.instance.FieldToScenePosition(new Vector2(x, y)) : new Vector3(x, y, 0f);
	}

	/// <summary>Each active Text and InputField: its path and its text; each active Slider: its path and its value; each
	/// active, enabled Image with a sprite: its path and the sprite's name.</summary>
	public static string Screen()
	{
		StringBuilder screen = new StringBuilder();
		foreach (GameObject go in Engine.AllObjects())
		{
			if (!go.activeInHierarchy)
			{
				continue;
			}
			Text text = go.GetComponent<Text>();
			InputField field = go.GetComponent<InputField>();
			Image image = go.GetComponent<Image>();
			Slider slider = go.GetComponent<Slider>();
			string[] values =
			{
				text != null && !string.IsNullOrEmpty(text.text) ? text.text : null,
				field != null && !string.IsNullOrEmpty(field.text) ? field.text : null,
				image != null && image.enabled && image.sprite != null ? image.sprite.name : null,
				slider != null ? slider.value.ToString("0.###", CultureInfo.InvariantCulture) : null,
			};
			foreach (string value in values)
			{
				if (value != null)
				{
					screen.Append(PathOf(go.transform)).Append(": ").Append(value).Append('\n');
				}
			}
		}
		return screen.ToString();
	}

	public static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}
}
