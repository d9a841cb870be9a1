/*
 * Plays runs through the console and checks each stage of one: the stage transition from the menu,
 * the boost choice at the start, the laid tracks and lanes, swipes and the buttons that replace
 * them, collisions and smashes, and, in RunEndTests, revives, the end popups, the score screen
 * with its achievements, and pausing. Saved totals in PlayerPrefs are checked along the way, read
 * with defaults where a key may be unset.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RunTests : Play
{
	[Fact]
	public void StageStartsARunWithTheChosenBoosts()
	{
		// With the tutorial flag set, Stage leads to a normal run.
		PlayerPrefs.SetInt("tutorial", 1);
		Program.Start("Menu");
		Run("wait 0.1");
		// The first fish's place is taken beforehand so that its move can be seen.
		Vector3 fish = Find("fishes").transform.GetChild(0).position;
		Run("send Main Stage", "wait 1");
		Assert.Equal(1, PlayerPrefs.GetInt("gamesPerRank", 0));
		Assert.NotEqual(fish, Find("fishes").transform.GetChild(0).position);
		// Halfway along the path from z 0 to z 30.
		Assert.InRange(Find("fishes").transform.GetChild(0).position.z, 13, 16);
		Run("wait 2.1");
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
		Assert.True(Find("PowerSelect").activeSelf);
		Assert.True(Find("HeadstartObj").activeSelf);
		Run("send PowerSelect UseHeadstart", "send PowerSelect UseScoreMulti", "wait 0.1");
		// Each is read with a default of 1, so an unspent boost would fail here.
		Assert.Equal(0, PlayerPrefs.GetInt("headstarts", 1));
		Assert.Equal(0, PlayerPrefs.GetInt("score5", 1));
		// The headstart lasts about 10 seconds, 0.1 of which have passed.
		Assert.InRange(Movement.instance.HeadstartTime, 9.5f, 10f);
		Assert.Equal(6, Stats.instance.ScoreFactor);
		Assert.Equal(1, Stats.instance.counters[Stats.CounterType.Headstart]);
		Assert.Equal(1, Stats.instance.counters[Stats.CounterType.Score5]);
		Assert.False(Find("PowerSelect").activeSelf);
		Assert.True(Find("HUD").activeSelf);
	}

	[Fact]
	public void PowerSelectClosesAfterThreeSecondsWithoutAChoice()
	{
		StartRun("megaHeadstarts", "0");
		Run("wait 0.1");
		Assert.False(Find("SuperHeadstartObj").activeSelf);
		// At 2.9 seconds the choice is still open; by 3.1 it has closed by itself and no headstart
		// is running.
		Run("wait 2.8");
		Assert.True(Find("PowerSelect").activeSelf);
		Run("wait 0.2");
		Assert.False(Find("PowerSelect").activeSelf);
		Assert.True(Find("HUD").activeSelf);
		Assert.Equal(0f, Movement.instance.HeadstartTime);
	}

	[Fact]
	public void TheRunLaysTracksSpawnsLinesAndScores()
	{
		StartRun();
		// Fourteen seconds at the basic speed of 25 is 350 units, so passing 300 shows the run
		// went on unbroken.
		Run("wait 14");
		Assert.False(Stats.instance.isDead);
		Assert.True(Player.position.z > 300);
		Assert.Equal(25f, Movement.instance.BasicSpeed);
		// World 0, the joint to world 1, then world 1, 50 units apart.
		Assert.Contains(All("track1(Clone)"), t => t.transform.position.z == 90);
		// Both neighbours are checked against the joint's own z, wherever the joint falls.
		float joint = Find("joint0(Clone)").transform.position.z;
		Assert.Contains(All("track0(Clone)"), t => t.transform.position.z == joint - 50);
		Assert.Contains(All("track1(Clone)"), t => t.transform.position.z == joint + 50);
		// Narrow obstacles sit on a lane at x -2, 0 or 2; wide ones straddle two lanes, at -1 or
		// 1.
		float[] lanes = { -2, 0, 2 };
		foreach (string kind in new[] { "short", "high", "floating", "bot", "mill" })
			Assert.All(All(kind + "(Clone)"), o => Assert.Contains(o.transform.position.x, lanes));
		foreach (string kind in new[] { "wideShort", "wideHigh", "wideFloating", "wideBot" })
			Assert.All(All(kind + "(Clone)"), o => Assert.Contains(o.transform.position.x, new float[] { -1, 1 }));
		Assert.Equal(0, Find("bridge(Clone)").transform.position.x);
		// With the random seed fixed in Play, the bridge and the mill fall on these lanes.
		Assert.Equal(-2, Find("mill(Clone)").transform.position.x);
		// Curved coin lines leave the lanes.
		Assert.Contains(All("Coin(Clone)"), c => !lanes.Contains(c.transform.position.x));
		Assert.Contains(All("Coin(Clone)"), c => c.transform.position.y > 1);
		Assert.True(int.Parse(Label("scoreText")) > 20);
		Assert.Equal("x3", Label("scoreMultiText"));
		Assert.Equal(Stats.instance.counters[Stats.CounterType.Coins].ToString(), Label("coinsText"));
		Assert.True(Stats.instance.counters[Stats.CounterType.Coins] > 20);
		Assert.Equal(new Vector3(0, 3, -6), Camera.main.transform.localPosition);
	}

	[Fact]
	public void SwipesChangeLanesJumpAndDive()
	{
		StartRun();
		// Past the boost choice, which closes at three seconds, one lane to the left is x -2.
		Run("wait 3.1", "swipe left", "wait 0.5");
		Assert.Equal(-2, Player.position.x);
		// A left swipe on the left lane leaves the player there.
		Run("swipe left", "wait 0.6");
		Assert.Equal(-2, Player.position.x);
		Run("swipe right", "swipe right", "wait 0.6");
		Assert.Equal(2, Player.position.x);
		Run("swipe up", "wait 0.3");
		Assert.True(Player.position.y > 2);
		Run("wait 1", "swipe down", "wait 0.3");
		Assert.True(Player.position.y < -1);
		Assert.Equal(1, Stats.instance.counters[Stats.CounterType.Dive]);
	}

	[Fact]
	public void ButtonsReplaceSwipesWhenSwipingIsOff()
	{
		// With swiping off, the swipe is ignored and the on-screen buttons show.
		StartRun("isSwipeDisabled", "1");
		Run("wait 3.1", "swipe left", "wait 0.5");
		Assert.True(Find("left").activeInHierarchy);
		Assert.Equal(0, Player.position.x);
		Run("send HUD GoLeft", "wait 0.5");
		Assert.Equal(-2, Player.position.x);
		Run("send HUD GoRight", "send HUD StartJump", "wait 0.3");
		Assert.True(Player.position.y > 2);
		Run("wait 1", "send HUD StartDive", "wait 0.3");
		Assert.True(Player.position.y < -1);
	}

	[Fact]
	public void RunningIntoAnObstacleEndsTheRun()
	{
		StartRun();
		// Nothing is steered, so the run ends against an obstacle.
		WaitUntil(() => Stats.instance.isDead);
		Assert.Equal(1, Stats.instance.counters[Stats.CounterType.Die]);
		Assert.False(Find("jump").activeSelf);
		Assert.False(Find("Revive").activeSelf);
		// The Revive panel waits about two seconds after the death.
		Run("wait 2.1");
		Assert.True(Find("Revive").activeSelf);
	}

	[Fact]
	public void ASideHitBumpsBackAndTakesTheBotDown()
	{
		StartRun();
		ClearNitro();
		GameObject bot = null;
		WaitUntil(() => (bot = All("bot(Clone)").FirstOrDefault()) != null);
		// Swiping left when the bot is under 4.5 units ahead hits it from the side: the player is
		// bumped back to x 0 alive and the bot is thrown up by physics.
		WaitUntil(() => bot.transform.position.z - Player.position.z < 4.5f);
		Run("swipe left", "wait 1");
		Assert.False(Stats.instance.isDead);
		Assert.Equal(0, Player.position.x);
		Assert.Equal(1, Stats.instance.counters[Stats.CounterType.TakeDown]);
		Assert.False(bot.GetComponent<Rigidbody>().isKinematic);
		Assert.True(bot.GetComponent<Rigidbody>().force.y > 0);
	}

	[Fact]
	public void AHeadstartSmashesObstacles()
	{
		// One smash short of 50, so the headstart's smash reaches the count that gives achievement
		// 3.
		StartRun("smashNumber", "49");
		// Into the bot of the left lane.
		Run("wait 0.1", "send PowerSelect UseHeadstart", "wait 3", "swipe left");
		WaitUntil(() => PlayerPrefs.GetInt("smashNumber", 0) == 50, 7);
		Assert.False(Stats.instance.isDead);
		Assert.Equal(1, PlayerPrefs.GetInt("achievement3", 0));
		Assert.Equal("Untagged", Find("bot(Clone)").tag);
		Assert.False(Find("bot(Clone)").GetComponent<Rigidbody>().isKinematic);
	}
}

/// <summary>
/// Covers what follows a death or a pause: revives, the end popups, the score screen and the way
/// back to the menu.
/// </summary>
public class RunEndTests : Play
{
	[Fact]
	public void ReviveThenEndWithPopupsAndScoreScreen()
	{
		// One revive and lifetime totals of 100 coins and 1000 seconds, so the run's additions can
		// be told apart from them.
		StartRun("revivesTotal", "1", "mysteryBoxes", "0", "statsCoinsCounter", "100", "statsSurviveTimeCounter", "1000");
		WaitUntil(() => Stats.instance.isDead);
		int survived = Stats.instance.SurviveTimeCounter;
		Assert.Equal("idle", PlayerInit.instance.Animator.trigger);
		Run("wait 2.1");
		// The first revive costs 1, and time stands still while it is offered.
		Assert.Equal("1", Label("costText"));
		Assert.Equal(0f, Time.timeScale);
		int revives = PlayerPrefs.GetInt("revivesTotal", 3);
		Run("send Revive Revive", "wait 0.1");
		Assert.Equal(revives - 1, PlayerPrefs.GetInt("revivesTotal", 3));
		// Reviving adds the time so far to the lifetime total and restarts the run's counter at 0,
		// so that time is added once.
		Assert.Equal(1000 + survived, PlayerPrefs.GetInt("statsSurviveTimeCounter", 0));
		Assert.Equal(0, Stats.instance.SurviveTimeCounter);
		Assert.False(Stats.instance.isDead);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Movement.instance.enabled);
		Assert.Equal(0, Player.position.y);
		Assert.Equal("run", PlayerInit.instance.Animator.trigger);
		float z = Player.position.z;
		Run("wait 1");
		// Over 10 units in a second shows the run moving again.
		Assert.True(Player.position.z > z + 10);

		// The second death costs 2 revives: too many, so the run ends by itself.
		WaitUntil(() => Stats.instance.isDead, 60);
		int score = Stats.instance.FinalScore, coins = Stats.instance.FinalCoins;
		// The time after the revive joins the part already saved, for the totals checked below.
		survived += Stats.instance.SurviveTimeCounter;
		Run("wait 2.1");
		Assert.Equal("2", Label("costText"));
		Run("wait 0.5");
		Assert.False(Find("Revive").activeSelf);
		// The run's coins join the 500 start total, and its score is the first high score.
		Assert.Equal(500 + coins, PlayerPrefs.GetInt("coinsTotal", 500));
		Assert.Equal(score, PlayerPrefs.GetInt("highScore", 0));
		Assert.True(Find("NewHighScorePopup").activeSelf);
		Assert.Equal(score.ToString(), Label("NewHighScoreLabel"));
		Run("wait 0.6", "send NewHighScorePopup OnPress true", "wait 0.1");
		Assert.True(Find("ScoreCount").activeSelf);
		Run("wait 3");
		Assert.True(int.Parse(Label("scoreText")) > 0);
		// The total counts up with the coins label: it starts at the saved total less this run's
		// coins and adds what the label has counted so far.
		Assert.Equal((500 + coins - Stats.instance.FinalCoins + int.Parse(Label("coinsText"))).ToString(), Label("totalCoinsText"));
		Run("send ScoreCount ExitButton", "wait 0.1");
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		// The run's coins and time are added to the totals once.
		Assert.Equal(100 + coins, PlayerPrefs.GetInt("statsCoinsCounter", 0));
		Assert.Equal(1000 + survived, PlayerPrefs.GetInt("statsSurviveTimeCounter", 0));
		// timePerRank holds only this run's time, since it started unset.
		Assert.Equal(survived, PlayerPrefs.GetInt("timePerRank", 0));
	}

	[Fact]
	public void TheScoreScreensAchievementsAreClaimedThenGoBack()
	{
		// No revives end the run at once, and the preset achievement gives the score screen one to
		// send the player to.
		StartRun("revivesTotal", "0", "achievement4", "1", "availableAchievements", "1");
		WaitUntil(() => Find("NewHighScorePopup").activeSelf);
		Run("wait 0.6", "send NewHighScorePopup OnPress true", "wait 0.1", "send ScoreCount NewAchievementsOnClick", "wait 0.1");
		Assert.False(Find("ScoreCount").activeSelf);
		Assert.True(Find("Achievements").activeInHierarchy);
		Assert.True(Get<Achievement>("4").ClaimButton.activeSelf);
		Run("send Achievements ClaimReward4");
		// The claim raises score5 from its default of 1 to 2.
		Assert.Equal(2, PlayerPrefs.GetInt("score5", 1));
		Run("send Achievements Back");
		Assert.True(Find("ScoreCount").activeSelf);
		Assert.False(Find("Achievements").activeSelf);
		// After the claim the availabeleNumberLabel is hidden.
		Assert.False(Find("availabeleNumberLabel").activeInHierarchy);
	}

	[Fact]
	public void PauseStopsTimeAndShowsTheMissions()
	{
		StartRun();
		Run("wait 4", "send HUD PauseButton", "wait 0.5");
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Find("Music").GetComponent<AudioSource>().isPlaying);
		Assert.Equal("Rank 1", Label("rankLabel"));
		Assert.Equal("Collect 50 coins", Label("descLabels0"));
		float z = Player.position.z;
		Run("send Pause ResumeButton", "wait 0.5");
		Assert.True(Player.position.z > z);
		Assert.True(Find("HUD").activeSelf);
		// Escape opens the pause panel as the pause button does.
		Run("key escape", "wait 0.1");
		Assert.True(Find("Pause").activeSelf);
		int coins = Stats.instance.FinalCoins;
		Run("send Pause ExitButton");
		// The exit saves the coins before the menu loads, and time runs at 1 again there.
		Assert.Equal(500 + coins, PlayerPrefs.GetInt("coinsTotal", 500));
		Run("wait 0.1");
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.Equal(1f, Time.timeScale);
	}
}
