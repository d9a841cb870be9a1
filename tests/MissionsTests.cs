/*
 * Checks the missions panel and rank-ups as a player meets them, from PlayerPrefs preset for each
 * test. Menu tests read the panel's labels, slider and buttons; run tests play until a mission is
 * done and follow the rank-up popup back to the menu. Coin totals are read with a default of 500,
 * the amount a new player starts with.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MissionsTests : Play
{
	[Fact]
	public void ThePanelShowsTheRanksMissionsAndReward()
	{
		// Mission 1 is done and mission 0 has 20 of its 50 coins, so its slider reads 20 / 50 =
		// 0.4.
		StartMenu("isMissionCompleted1", "1", "missionProgress0", "20");
		Run("send Main Missions");
		Assert.Equal("Rank 1", Label("rankLabel"));
		Assert.Equal("Collect 50 coins", Label("descLabels0"));
		Assert.Equal("20/50", Label("progressLabels0"));
		Assert.Equal(0.4f, Get<UISlider>("progressSliders0").sliderValue);
		Assert.Equal("Done", Label("progressLabels1"));
		Assert.Equal("Bounce on a trampoline 3 times", Label("descLabels1"));
		Assert.True(Find("completedButtons1").activeSelf);
		Assert.False(Find("SkipButtons1").activeSelf);
		Assert.True(Find("SkipButtons2").activeSelf);
		Assert.Equal("Dive 3 times", Label("descLabels2"));
		Assert.Equal("300", Label("skipCostLabels2"));
		Assert.Equal("reward_coins", Get<UISprite>("NewRewardSprite").spriteName);
		Assert.Equal("Coins", Label("NewRewardDescription"));
		Assert.Equal("x500", Label("NewRewardLabel"));
	}

	[Fact]
	public void SkippingTheLastMissionRanksUp()
	{
		// Each skip here costs 300: 800 - 300 = 500 after the first skip and 200 after the second.
		StartMenu("coinsTotal", "800");
		Run("send Main Missions", "send Missions Skip1");
		Assert.Equal(500, PlayerPrefs.GetInt("coinsTotal", 500));
		Assert.Equal("Done", Label("progressLabels0"));
		Run("send Missions Skip2");
		Assert.Equal(200, PlayerPrefs.GetInt("coinsTotal", 500));
		Assert.False(Find("SkipButtons2").activeSelf);
		// Exactly 300 for the third skip leaves 0, so the 500 read afterwards is the new rank's
		// coin reward.
		PlayerPrefs.SetInt("coinsTotal", 300);
		Run("send Missions Skip3");
		Assert.True(Find("NextRankPopup").activeSelf);
		Assert.Equal("2", Label("rankLabel2"));
		Assert.Equal("x500", Label("NewRewardLabel2"));
		Assert.Equal(500, PlayerPrefs.GetInt("coinsTotal", 500));
		Assert.Equal("Rank 2", Label("rankLabel"));
		Assert.Equal("Pick up 1 magnets", Label("descLabels0"));
		Assert.Equal("0/1", Label("progressLabels0"));
		Assert.Equal((int)Stats.CounterType.MagnetStart, PlayerPrefs.GetInt("currentMission0", 0));
		Assert.Equal("reward_headstart", Get<UISprite>("NewRewardSprite").spriteName);
	}

	[Fact]
	public void AMissionDoneInARunRanksUpAfterIt()
	{
		// Missions 1 and 2 are done and mission 0 needs only 5 more coins, so the run finishes the
		// rank.
		StartRun("isMissionCompleted1", "1", "isMissionCompleted2", "1", "missionProgress0", "45");
		WaitUntil(() => MissionManager.instance.CheckCompleted(0), 14);
		Assert.Equal(1, Stats.instance.RanksUp);
		Run("send HUD PauseButton", "wait 0.1");
		Assert.Equal("Done", Label("progressLabels0"));
		int coins = Stats.instance.FinalCoins;
		Run("send Pause ExitButton", "wait 0.1");
		Assert.True(Find("NewRankPopup").activeSelf);
		Assert.Equal("2", Label("NewRankLabel"));
		Assert.Equal("x500", Label("NewRewardLabel"));
		Assert.Equal(2, PlayerPrefs.GetInt("rankTotal", 1));
		// The starting 500, the run's coins and the rank's 500 reward all reach the saved total.
		Assert.Equal(500 + coins + 500, PlayerPrefs.GetInt("coinsTotal", 500));
		Run("wait 0.6", "send NewRankPopup OnPress true", "wait 0.1");
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.False(MissionManager.instance.CheckCompleted(0));
		Assert.Equal(0, MissionManager.instance.CheckProgress(0));
	}

	[Fact]
	public void ProgressIsKeptAndARevivedRunCountsOnce()
	{
		StartRun();
		ClearNitro();
		Run("wait 3.1", "swipe down");
		WaitUntil(() => Stats.instance.isDead);
		int coins = Stats.instance.FinalCoins;
		Run("wait 2.1", "send Revive Revive");
		Assert.Equal(coins, PlayerPrefs.GetInt("missionProgress0", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("missionProgress2", 0));
		Run("wait 1", "swipe down", "wait 0.5");
		Assert.Equal(2, MissionManager.instance.CheckProgress(2));
		coins = Stats.instance.FinalCoins;
		Run("send HUD PauseButton", "send Pause ExitButton", "wait 0.1");
		Assert.Equal(coins, PlayerPrefs.GetInt("missionProgress0", 0));
		// Two dives, not three: the dive saved at the revive is not added again when the run ends.
		Assert.Equal(2, PlayerPrefs.GetInt("missionProgress2", 0));
	}

	[Fact]
	public void TheTimedPowerUpIsTheMissionsPickup()
	{
		// Rank 2 opens with the magnet mission, so the power-up spawned for missions should come
		// as a magnet.
		StartRun("rankTotal", "2");
		ClearObstacles();
		string[] pickups = { "CoinRush", "Magnet", "CoinMulti", "ScoreMulti", "Revive", "RandomBoost", "MysteryBox" };
		// Away from the power-ups, which come in the middle lane.
		Run("wait 3.1", "swipe right", "wait 27.5");
		Assert.False(MissionManager.instance.CheckCompleted(0));
		GameObject[] before = Engine.Objects.ToArray();
		GameObject spawned = null;
		// Only objects new since the snapshot count, so a pickup already in the scene is not taken
		// for the spawned one.
		WaitUntil(() => (spawned = Engine.Objects.Except(before).FirstOrDefault(o => pickups.Contains(o.name.Replace("(Clone)", "")))) != null);
		Assert.Equal("Magnet(Clone)", spawned.name);
	}
}
