/*
 * Checks the boot into the menu, the locked scene, the exit panel and the console program itself:
 * running commands from standard input and reporting bad commands, objects and messages.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : Play
{
	[Fact]
	public void BootShowsLogoThenLoadingThenMenu()
	{
		Program.Start("Splash");
		Run("wait 0.5");
		// The logo fades in: between 0.2 and 0.4 visible at 0.5 seconds and full by 2.
		Assert.InRange(Get<UISprite>("logoSprite").alpha, 0.2f, 0.4f);
		Run("wait 1.5");
		Assert.Equal(1f, Get<UISprite>("logoSprite").alpha);
		Run("wait 4");
		string shown = Show();
		Assert.Contains("UI/Loading/loadingLabel: Loading...", shown);
		Assert.Contains("UI/Loading/progressBar/tip: Tip: ", shown);
		// The loading screen shows at 6 seconds and the menu by 12.
		Run("wait 6");
		shown = Show();
		Assert.Contains("UI/Main/highscore: High score: 0", shown);
		// The 500 coins of a new player and the first day's 500.
		Assert.Contains("UI/TopPanel/coinsLabel: 1000", shown);
	}

	[Fact]
	public void LockStaysLocked()
	{
		Program.Start("Lock");
		// Neither a wrong entry nor an empty one leaves scene 3.
		Run("send Lock OnSubmit anything", "send Lock OnSubmit", "wait 1");
		Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
		Assert.True(Main.isDemoVersion);
	}

	[Fact]
	public void EscapeOpensExitAndExitHidesTheMenu()
	{
		Program.Start("Menu");
		Run("wait 0.1", "key escape");
		Assert.True(Find("Exit").activeSelf);
		Assert.False(Find("Main").activeSelf);
		Run("send Exit Exit");
		Assert.False(Find("Exit").activeSelf);
		Assert.False(Find("TopPanel").activeSelf);
		// With the menu hidden there is no main camera, yet the program is not told to quit.
		Assert.Null(Camera.main);
		Assert.False(Engine.quit);
	}

	[Fact]
	public void TheLastLineOfInputIsKept()
	{
		string file = System.IO.Path.GetTempFileName();
		// PlayerPrefs are written to a temporary file and the two commands are fed as standard
		// input; the saved flag shows Main ran both lines before returning.
		PlayerPrefs.file = file;
		Console.SetIn(new System.IO.StringReader("send Main Options\nsend Options OnSwipe false\n"));
		try
		{
			Program.Main(new[] { "Menu" });
			Assert.Contains("isSwipeDisabled=i:1", System.IO.File.ReadAllLines(file));
		}
		finally
		{
			// Standard input is given back and the file removed even when the assertion fails.
			Console.SetIn(new System.IO.StreamReader(Console.OpenStandardInput()));
			System.IO.File.Delete(file);
		}
	}

	[Fact]
	public void ConsoleReportsUnknownCommandsAndObjects()
	{
		Program.Start("Menu");
		Assert.Equal("unknown command: fly\n", Run("fly"));
		Assert.Equal("no active object Garage\n", Run("send Garage Buy"));
		Assert.Equal("Main has no Fly\n", Run("send Main Fly"));
	}
}
