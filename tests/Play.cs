// Drives the game the way a player does, through the console's commands, from empty PlayerPrefs.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
	protected Play()
	{
		PlayerPrefs.file = null;
		PlayerPrefs.DeleteAll();
		UnityEngine.Random.InitState(1);
		Time.timeScale = 1;
		Engine.quit = false;
	}

	protected static string Run(params string[] commands)
	{
		return string.Concat(commands.Select(Program.Run));
	}

	protected static string Show() { return Program.Run("show"); }

	protected static GameObject Find(string name)
	{
		return Engine.Objects.First(o => o.name == name);
	}

	protected static T Get<T>(string name) { return Find(name).GetComponent<T>(); }

	protected static string Label(string name) { return Get<UILabel>(name).text; }
}
