/*
 * Places pickups in the player's lane with Ahead and checks what each does: how coins count under
 * double coins and the magnet, how long the timed power-ups last, how Nitro smashes and is started
 * by a double tap with a shield, and what mystery boxes, revives and random boosts add. Results
 * are read from the Stats counters and PlayerPrefs after short waits.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PickUpsTests : Play
{
	[Fact]
	public void CoinsCountOnceTwiceWithDoubleCoinsAndComeToTheMagnet()
	{
		StartRun();
		Run("wait 3.1");
		Ahead(PickUps.instance.coin, 5);
		Run("wait 0.5");
		Assert.Equal("1", Label("coinsText"));
		Ahead(PickUps.instance.coinMulti, 5);
		Run("wait 0.5");
		Ahead(PickUps.instance.coin, 5);
		Run("wait 0.5");
		// One coin before double coins and one after it give 1 + 2 = 3.
		Assert.Equal("3", Label("coinsText"));
		Assert.Equal(1, Stats.instance.counters[Stats.CounterType.CoinsWithDouble]);
		Ahead(PickUps.instance.magnet, 5);
		Run("wait 0.5");
		// The coin 14 ahead, moved off the lane, is pulled in by the magnet; the one at 40 is
		// still at x 2 after half a second.
		GameObject aside = Ahead(PickUps.instance.coin, 14);
		aside.transform.position += 2 * Vector3.right;
		GameObject far = Ahead(PickUps.instance.coin, 40);
		far.transform.position += 2 * Vector3.right;
		Run("wait 0.5");
		// Double coins still run, so the pulled coin adds 2 to the earlier 3.
		Assert.Equal("5", Label("coinsText"));
		Assert.Equal(1, Stats.instance.counters[Stats.CounterType.CoinsWithMagnet]);
		Assert.Equal(2, far.transform.position.x);
	}

	[Fact]
	public void CoinRushSpeedsUpPullsCoinsAndClearsTheWay()
	{
		StartRun();
		Run("wait 0.1");
		GameObject obstacle = Enemies.instance.worlds[0].GetObstacle(WorldObstacles.Type.Short);
		obstacle.transform.position = Player.position + 60 * Vector3.forward;
		Ahead(PickUps.instance.coinRush, 5);
		Run("wait 0.5");
		Assert.False(obstacle.activeSelf);
		// The rush also starts the magnet, whose timer shows about 10 seconds less the half second
		// waited.
		Assert.InRange(PickUps.instance.magnetTimer, 9.5f, 9.8f);
		Assert.True(Movement.instance.CurrentSpeed > 30);
		Assert.Equal(1, Stats.instance.counters[Stats.CounterType.CoinRush]);
	}

	[Fact]
	public void TimedPowerUpsLastLongerWithBoughtLevels()
	{
		StartRun("power3Amount", "10");
		Ahead(PickUps.instance.magnet, 2);
		Ahead(PickUps.instance.coinMulti, 2);
		Ahead(PickUps.instance.scoreMulti, 2);
		Run("wait 3.5");
		// The label reads as x and a number; the x is cut off before parsing.
		int multiplier = int.Parse(Label("scoreMultiText").Substring(1));
		Assert.Equal(11, multiplier);
		Assert.Equal(1, Stats.instance.counters[Stats.CounterType.Score10]);
		Assert.Equal(1, Stats.instance.counters[Stats.CounterType.MagnetStart]);
		Assert.Equal(1, Stats.instance.counters[Stats.CounterType.DoubleCoins]);
		// At about 9.5 seconds the magnet and double coins still run and by 10.5 both have ended;
		// the score multiplier ends between 11.5 and 12.5, and its label falls back to x3.
		Run("wait 6");
		Assert.True(PickUps.instance.IsMagnetActive() && PickUps.instance.IsCoinMultiActive());
		Run("wait 1");
		Assert.False(PickUps.instance.IsMagnetActive() || PickUps.instance.IsCoinMultiActive());
		Assert.True(PickUps.instance.IsScoreMultiActive());
		Run("wait 1");
		Assert.True(PickUps.instance.IsScoreMultiActive());
		Run("wait 1");
		Assert.False(PickUps.instance.IsScoreMultiActive());
		Assert.Equal("x3", Label("scoreMultiText"));
	}

	[Fact]
	public void TheJointsNitroSmashesTheNextObstacleThenEnds()
	{
		StartRun("shields", "1");
		// The first joint carries a Nitro on the middle lane; then away from it.
		WaitUntil(() => PickUps.instance.IsNitroActive(), 6);
		Run("swipe left", "wait 0.5");
		GameObject obstacle = Enemies.instance.worlds[0].GetObstacle(WorldObstacles.Type.Short);
		obstacle.transform.position = Player.position + 30 * Vector3.forward;
		Run("wait 0.5");
		Assert.True(PickUps.instance.IsNitroActive());
		Run("wait 1.5");
		Assert.False(obstacle.activeSelf);
		Assert.False(Stats.instance.isDead);
		Assert.False(PickUps.instance.IsNitroActive());
		Assert.Equal(1, PlayerPrefs.GetInt("smashNumber", 0));

		// A double tap spends a shield; without one it does nothing.
		Run("wait 1.1", "tap", "tap");
		Assert.True(PickUps.instance.IsNitroActive());
		Assert.Equal(0, PlayerPrefs.GetInt("shields", 0));
		Assert.Equal(1, Stats.instance.counters[Stats.CounterType.ShieldStart]);
		obstacle = Enemies.instance.worlds[0].GetObstacle(WorldObstacles.Type.Short);
		obstacle.transform.position = Player.position + 10 * Vector3.forward;
		// The obstacle 10 units ahead is reached within the second and ends this Nitro.
		Run("wait 1", "tap", "tap");
		Assert.False(PickUps.instance.IsNitroActive());

		// A pause between two taps makes no double tap.
		PlayerPrefs.SetInt("shields", 1);
		Run("tap", "send HUD PauseButton", "send Pause ResumeButton", "tap");
		Assert.False(PickUps.instance.IsNitroActive());
		// The shield set back to 1 stays unspent.
		Assert.Equal(1, PlayerPrefs.GetInt("shields", 0));
	}

	[Fact]
	public void AMysteryBoxIsKeptAndShownAfterTheRun()
	{
		// With no revives the first death ends the run and leads to the popups.
		StartRun("revivesTotal", "0");
		Ahead(PickUps.instance.mysteryBox, 5);
		Run("wait 0.5");
		Assert.Equal(1, PlayerPrefs.GetInt("mysteryBoxes", 0));
		Assert.Equal(1, Stats.instance.counters[Stats.CounterType.Mystery]);
		WaitUntil(() => Find("NewHighScorePopup").activeSelf);
		Run("wait 0.6", "send NewHighScorePopup OnPress true", "wait 0.1");
		// The mystery box popup follows once the high score popup is pressed.
		Assert.True(Find("NewMysteryBoxPopup").activeSelf);
		Assert.Equal("x1", Label("NewMysteryBoxLabel"));
	}

	[Fact]
	public void ReviveAndRandomBoostPickups()
	{
		StartRun();
		Ahead(PickUps.instance.revive, 5);
		Ahead(PickUps.instance.randomBoost, 5);
		Run("wait 0.5");
		// The revive pickup raises the count from its default of 3 to 4.
		Assert.Equal(4, PlayerPrefs.GetInt("revivesTotal", 3));
		// Which of the three timed power-ups the random boost starts is left open.
		Assert.True(PickUps.instance.IsMagnetActive() || PickUps.instance.IsCoinMultiActive() || PickUps.instance.IsScoreMultiActive());
		Assert.Equal(2, Stats.instance.counters[Stats.CounterType.Pickup]);
	}

	[Fact]
	public void BoostersSpeedUpAndTrampolinesThrowUp()
	{
		StartRun();
		WaitUntil(() => Movement.instance.AdditionalSpeed > 15);
		// Some booster lies within 6 units along z once the extra speed passes 15.
		Assert.Contains(All("booster(Clone)"), b => Mathf.Abs(b.transform.position.z - Player.position.z) < 6);
		// The first jump comes without any swipe; 0.3 seconds on, the player is higher than 2.
		WaitUntil(() => Stats.instance.counters[Stats.CounterType.Jump] == 1);
		Run("wait 0.3");
		Assert.True(Player.position.y > 2);
	}
}
