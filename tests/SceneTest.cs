using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh scene, as the host builds it, with the static state that the
/// scripts keep back at its start, and drives it with the host's typed commands.
/// </summary>
public abstract class SceneTest
{
	readonly StringWriter output = new StringWriter();

	protected SceneTest()
	{
		Console.SetOut(output);
		Load(RuntimePlatform.LinuxPlayer);
	}

	/// <summary>Loads a fresh scene on that platform and returns what it printed.</summary>
	protected string Load(RuntimePlatform platform)
	{
		Application.platform = platform;
		Application.quitting = false;
		Game.isStart = false;
		Game.speed = 0;
		FacebookManager.debugUI = false;
		SetStatic(typeof(FacebookManager), "isInited", false);
		SetStatic(typeof(FacebookManager), "stringText", string.Empty);
		SetStatic(typeof(FB), "facebook", null);
		PlayerPrefs.DeleteAll();
		GameObjectPool.ReleaseAll();
		SoundManager.isPause = false;
		AudioListener.volume = 1;
		Localization.knownLanguages = null;
		Social.localUser.authenticated = false;
		Social.boards.Clear();
		return Printed(() => Scene.Load(true));
	}

	static void SetStatic(Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
	}

	/// <summary>Runs the commands, separated by ';', and returns what they printed.</summary>
	protected string Run(string commands)
	{
		return Printed(() => { foreach (var line in commands.Split(';')) Commands.Run(line.Trim()); });
	}

	protected string Printed(Action action)
	{
		var start = output.GetStringBuilder().Length;
		action();
		return output.ToString().Substring(start);
	}

	protected static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
	protected static string Text(string label) { return Find<UILabel>(label).text; }
	protected static Vector3 Position(string name) { return GameObject.Find(name).transform.localPosition; }
	protected static GameObject[] Obstacles() { return GameObject.FindGameObjectsWithTag("ob"); }

	/// <summary>A run with the obstacle of the first spawn on screen.</summary>
	protected string StartRun() { return Run("frames 1; send Game startgame; frames 54"); }

	protected static string Repeat(string command, int times) { return string.Join(";", Enumerable.Repeat(command, times)); }
}
