// Drives the game the way a player does, through the console's commands, from empty PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
	protected Play()
	{
		// The last test's scene ends first: its OnDestroy writes PlayerPrefs.
		foreach (GameObject o in Engine.Objects.ToList()) UnityEngine.Object.Destroy(o);
		PlayerPrefs.file = null;
		PlayerPrefs.DeleteAll();
		UnityEngine.Random.InitState(3);
		Time.timeScale = 1;
		Engine.quit = false;
	}

	protected static string Run(params string[] commands)
	{
		return string.Concat(commands.Select(Program.Run));
	}

	protected static string Show() { return Program.Run("show"); }

	// Waits frame by frame until the condition holds; fails past the limit.
	protected static void WaitUntil(Func<bool> condition, float seconds = 30)
	{
		for (int i = 0; !condition(); i++)
		{
			Assert.True(i < seconds * 30, "timed out");
			Program.Run("wait 0.0333");
		}
	}

	// A run after the tutorial.
	protected static void StartRun(params string[] prefs)
	{
		PlayerPrefs.SetInt("tutorial", 1);
		for (int i = 0; i < prefs.Length; i += 2) PlayerPrefs.SetInt(prefs[i], int.Parse(prefs[i + 1]));
		Program.Start("1");
	}

	// The menu, on a day whose reward was already given.
	protected static void StartMenu(params string[] prefs)
	{
		PlayerPrefs.SetInt("dailyRewardDate", DateTime.Today.Subtract(DateTime.MinValue).Days);
		for (int i = 0; i < prefs.Length; i += 2) PlayerPrefs.SetInt(prefs[i], int.Parse(prefs[i + 1]));
		Program.Start("Menu");
		Program.Run("wait 0.1");
	}

	// Takes the obstacles out of the level, so that a run goes on.
	protected static void ClearObstacles()
	{
		foreach (WorldObstacles w in Enemies.instance.worlds)
			foreach (List<GameObject> list in new[] { w.shortObstacles, w.highObstacles, w.foatingObstacles, w.dynamicObstacles, w.bridgeObstacles, w.wideShortObstacles, w.wideHighObstacles, w.wideFoatingObstacles, w.wideDynamicObstacles })
				list.Clear();
	}

	// Takes the Nitro pickups off the joints' art, so that a hit is not a smash.
	protected static void ClearNitro()
	{
		foreach (TrackBuilder.TrackJoint joint in TrackBuilder.instance.joints)
			joint.track.GetComponentInChildren<Nitro>().gameObject.SetActive(false);
	}

	protected static IEnumerable<GameObject> All(string name)
	{
		return Engine.Objects.Where(o => o.name == name && o.activeInHierarchy);
	}

	protected static GameObject Find(string name)
	{
		return Engine.Objects.First(o => o.name == name);
	}

	protected static T Get<T>(string name) { return Find(name).GetComponent<T>(); }

	protected static string Label(string name) { return Get<UILabel>(name).text; }

	protected static Transform Player { get { return PlayerInit.instance.transform; } }

	// A pickup placed ahead of the player, as Enemies places them.
	protected static GameObject Ahead(GameObject prefab, float distance = 10)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		go.transform.position = new Vector3(Player.position.x, 0, Player.position.z + distance);
		return go;
	}
}
