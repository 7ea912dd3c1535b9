using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

// Tests share static state (PlayerPrefs, Time, GameManager.gameManager): run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the test classes: each test plays on an empty save of its own.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly string prefsPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");

	protected GameTest()
	{
		PlayerPrefs.path = prefsPath;
		PlayerPrefs.Reload();
		PlayerPrefs.DeleteAll();
		Engine.Reset();
		// The scene's own coroutines draw random waits from the start, so a seed given later is not enough.
		UnityEngine.Random.InitState(1);
	}

	public void Dispose()
	{
		Engine.Reset();
		if (File.Exists(prefsPath)) File.Delete(prefsPath);
	}

	/// <summary>The save key under which an entity's unlock is stored.</summary>
	protected static string UnlockKey(EntityID id)
	{
		return Enum.GetName(typeof(EntityID), id);
	}

	/// <summary>Steps along the street, one arrow press at a time (negative: left); returns what was shown.</summary>
	protected static string Walk(Host host, int steps)
	{
		string seen = "";
		for (int i = 0; i < Math.Abs(steps); i++)
		{
			seen += host.Command("EntityManager.MoveButtonDown " + Math.Sign(steps)) + "\n";
			host.Command("EntityManager.MoveButtonUp");
			host.Command("wait 1");
		}
		return seen;
	}

	/// <summary>Asserts that output holds each of the lines; returns it.</summary>
	protected static string Shows(string output, params string[] lines)
	{
		foreach (string line in lines) Assert.Contains(line, output);
		return output;
	}

	/// <summary>Starts the game on the save as it stands: the title's main button, then the start's fade.</summary>
	protected static Host Continue()
	{
		Host host = Host.Start();
		host.Command("EntityManager.MainButton");
		host.Command("wait 3");
		Assert.True(host.Find<GameManager>().GameStarted());
		return host;
	}

	/// <summary>Brings the camera to the entity at position (a shortcut for walking there).</summary>
	protected static string GoTo(Host host, int position)
	{
		EntityManager em = host.Find<EntityManager>();
		em.entityPosition = position;
		em.MoveToEntity();
		return host.Command("wait 0.1");
	}

	/// <summary>
	/// A started game past every tutorial (the rate prompt already shown), with the given heroes
	/// hired: the title's main button, then the start's fade.
	/// </summary>
	protected static Host StartedGame(params EntityID[] hired)
	{
		foreach (TutorialID id in Enum.GetValues(typeof(TutorialID))) PlayerPrefs.SetInt("TutorialComplete" + id, 1);
		PlayerPrefs.SetInt("RateShown", 1);
		foreach (EntityID id in hired) PlayerPrefs.SetInt(UnlockKey(id), 1);
		return Continue();
	}
}
