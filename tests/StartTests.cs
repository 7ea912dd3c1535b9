using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

/// <summary>The game starts: the loading scene leads to Main, and the title tells a new save from a started one.</summary>
public class StartTests : GameTest
{
	[Fact]
	public void LoadingSceneLeadsToMainAndTitleShowsNewThenContinueGame()
	{
		Host host = Host.Start();
		Assert.Equal(new[] { "Loading", "Main" }, host.LoadedScenes);
		Assert.Null(host.Find<LoadMainGame>());
		Assert.NotNull(host.Find<GameManager>());
		Assert.Contains("CoreUI.entityNameText: New Game", host.Screen());

		// New Game plays the Start tutorial; its last step starts the game.
		host.Command("EntityManager.MainButton");
		while (host.Find<TutorialManager>().activeTutorialObject != null
			&& host.Find<TutorialManager>().activeTutorialObject.tutorialID == TutorialID.Start)
		{
			host.Command("TutorialManager.ProgressTutorialByButton");
		}
		host.Command("wait 3");
		Assert.True(host.Find<GameManager>().GameStarted());
		host.Command("quit");
		Assert.Empty(Engine.exceptions);

		// A second start reads the same save from its file.
		PlayerPrefs.Reload();
		Host second = Host.Start();
		Assert.Contains("CoreUI.entityNameText: Continue Game", second.Screen());
	}
}
