// What the tests share: a scene of the example host started afresh, with the player's prefs in a
// temporary file, a seeded random generator and the printed lines captured.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	static StringWriter output;

	/// <summary>Starts the scene with the given prefs (key, value pairs) already stored.</summary>
	public static void Start(string scene, params object[] prefs) { Start(scene, null, prefs); }

	/// <summary>The same, with the scene's objects changed by setup before they wake.</summary>
	public static void Start(string scene, Action setup, params object[] prefs)
	{
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "test-" + Guid.NewGuid().ToString("N") + ".prefs");
		for (int i = 0; i < prefs.Length; i += 2)
		{
			if (prefs[i + 1] is int) PlayerPrefs.SetInt((string)prefs[i], (int)prefs[i + 1]);
			else if (prefs[i + 1] is float) PlayerPrefs.SetFloat((string)prefs[i], (float)prefs[i + 1]);
			else PlayerPrefs.SetString((string)prefs[i], (string)prefs[i + 1]);
		}
		UnityEngine.Random.InitState(7);
		musicPlayerAlwaysAlive.initFirstInstance = false;
		output = new StringWriter();
		Console.SetOut(output);
		Host.Start(scene, setup);
	}

	/// <summary>What the game printed since the scene started, or since the last call.</summary>
	public static string Printed()
	{
		string text = output.ToString();
		output.GetStringBuilder().Clear();
		return text;
	}

	public static baseManager Base(int node)
	{
		return GameObject.FindGameObjectsWithTag("Base").Select(b => b.GetComponent<baseManager>()).Single(b => b.nodeID == node);
	}

	public static string Text(string name) { return GameObject.Find(name).GetComponent<TextMesh>().text; }

	public static void TapBase(int node) { Host.Tap(Base(node).name); }

	public static troopMover[] Troops(troopSide side)
	{
		return GameObject.FindGameObjectsWithTag("Troop").Select(t => t.GetComponent<troopMover>()).Where(t => t.troopAlliance == side).ToArray();
	}

	/// <summary>Taps the first base twice (all its units) and then the second, until a troop leaves.</summary>
	public static void Send(int from, int to)
	{
		for (int i = 0; i < 5; i++)
		{
			int before = Troops(troopSide.player).Length;
			TapBase(from);
			TapBase(from);
			TapBase(to);
			if (Troops(troopSide.player).Length > before) return;
		}
		throw new InvalidOperationException("no troop left base " + from);
	}

	/// <summary>Plays campaign level 1 to a win: 1 takes 2, then 2 takes the enemy's 3 and 1 the aerial 4.</summary>
	public static void WinLevelOne(params object[] prefs)
	{
		Start("campaign_One_level_01", prefs.Concat(new object[] { "tmpLevelGoldTime", 90 }).ToArray());
		Send(1, 2);
		RunUntil(() => Base(2).baseAlliance == baseSide.captured, 15);
		PlayerLoop.Run(1);
		Send(2, 3);
		Send(1, 4);
		RunUntil(() => gameManager.GameIsFinished, 60);
	}

	/// <summary>Runs frames until the condition holds, for that many seconds at most.</summary>
	public static void RunUntil(Func<bool> done, int seconds)
	{
		for (int i = 0; i < seconds / PlayerLoop.frameTime && !done(); i++) PlayerLoop.Frame();
		Assert.True(done());
	}

	/// <summary>For a setup: the enemy's AI sits this match out.</summary>
	public static void NoEnemyAI() { GameObject.Find("enemyMastermind").SetActive(false); }

	/// <summary>No script threw.</summary>
	public static void Clean() { Assert.Equal(0, PlayerLoop.exceptions); }
}
