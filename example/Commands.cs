using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's input as typed commands, one a line: what the engine's touch, keys, UI buttons,
/// physics and GUI would hand the scripts, and the screen printed as text.
/// </summary>
public static class Commands
{
	public const string Usage = "commands: frames N | tap | key NAME | send OBJECT METHOD | trigger enter|exit TAG"
		+ " | gui LABEL | select VALUE | rate prompted|rate|remind|decline | show";

	public static void Run(string line)
	{
		var w = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		var verb = w.Length > 0 ? w[0] : "";
		int n;
		KeyCode key;
		GameObject target = w.Length == 3 ? GameObject.Find(w[1]) : null;
		if (verb == "frames" && w.Length == 2 && int.TryParse(w[1], out n))
		{
			var i = 0;
			for (; i < n && !Application.quitting; i++) Engine.Frame();
			Console.WriteLine("ran " + i + " frames" + (Application.quitting ? "; the game quit" : ""));
		}
		else if (verb == "tap" && w.Length == 1)
		{
			Input.Tap();
			Console.WriteLine("tap on the next frame");
		}
		else if (verb == "key" && w.Length == 2 && Enum.TryParse(w[1], out key))
		{
			Input.Hold(key);
			Console.WriteLine(key + " held on the next frame");
		}
		else if (verb == "send" && target != null)
		{
			target.SendMessage(w[2]);
			Console.WriteLine("sent " + w[2] + " to " + w[1]);
		}
		else if (verb == "trigger" && w.Length == 3 && (w[1] == "enter" || w[1] == "exit"))
		{
			Trigger(w[1] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", w[2]);
		}
		else if (verb == "gui" && w.Length == 2)
		{
			GUILayout.Click(w[1]);
			Console.WriteLine("GUI button " + w[1] + " clicked on the next frame");
		}
		else if (verb == "select" && w.Length == 2)
		{
			GameObject.Find("Language").GetComponent<UIPopupList>().value = w[1];
			Console.WriteLine("selected " + w[1]);
		}
		else if (verb == "rate" && w.Length == 2 && UniRate.Instance.Answer(w[1]))
		{
			Console.WriteLine("rating prompt answered: " + w[1]);
		}
		else if (verb == "show" && w.Length == 1)
		{
			Show();
		}
		else
		{
			Console.WriteLine(Usage);
		}
	}

	/// <summary>The physics: the player's collider meets the first trigger with that tag.</summary>
	static void Trigger(string message, string tag)
	{
		var other = GameObject.FindGameObjectsWithTag(tag).Select(g => g.GetComponent<Collider>()).FirstOrDefault(c => c != null);
		if (other == null)
		{
			Console.WriteLine("no " + tag + " trigger in the scene");
			return;
		}
		GameObject.Find("magbi").SendMessage(message, other);
		Console.WriteLine(message + " " + tag);
	}

	static void Show()
	{
		foreach (var go in GameObject.scene.Where(g => g.transform.parent == null)) Print(go, "");
		if (GUILayout.text != null) Console.WriteLine("GUI panel:\n" + GUILayout.text);
		Console.WriteLine("saved: best " + PlayerPrefs.GetInt("best") + ", ad " + PlayerPrefs.GetString("ad"));
	}

	static void Print(GameObject go, string indent)
	{
		if (!go.activeSelf) return;
		var t = go.transform;
		var scale = t.localScale.ToString() == Vector3.one.ToString() ? "" : " scale " + t.localScale;
		Console.WriteLine(indent + go.name + " " + t.localPosition + scale + ": " + string.Join(", ", go.components.Skip(1)));
		foreach (var child in t.children) Print(child.gameObject, indent + "  ");
	}
}
