/*
 * Drives the menu by sending named messages to panels, pressing escape and waiting, then checks
 * the labels shown, which panels are active and the PlayerPrefs values stored. StartMenu takes
 * key/value pairs that, by the asserts, become the saved values the menu starts from, such as
 * highScore 1234 showing as "High score: 1234". The tests cover panel navigation, the fish garage,
 * options and cheats, reset, the shop, achievements, mystery boxes and the daily reward; several
 * chain on values left by earlier steps, such as coins spent in a previous buy.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void MainMenuOpensPanelsAndEscapeGoesBack()
	{
		StartMenu("highScore", "1234", "availableAchievements", "2");
		Assert.Equal("High score: 1234", Label("highscore"));
		// The mystery box button stays hidden when no boxes are saved; with mysteryBoxes 2 it
		// shows.
		Assert.False(Find("MysteryBoxButton").activeSelf);
		Assert.Equal("2", Label("availabeleNumberLabel"));
		Assert.True(Find("availableSprite").activeSelf);
		string[] panels = { "Profile", "Garage", "Missions", "Options", "Shop", "Achievements" };
		// Each panel opened from Main replaces it, and escape closes that panel and shows Main
		// again.
		foreach (string panel in panels)
		{
			Run("send Main " + panel, "wait 0.1");
			Assert.True(Find(panel).activeSelf);
			Assert.False(Find("Main").activeSelf);
			Run("key escape");
			Assert.False(Find(panel).activeSelf);
			Assert.True(Find("Main").activeSelf);
		}
		// Escape from Bank, opened from Shop, returns to Main rather than to Shop.
		Run("send Main Shop", "send Shop Bank");
		Assert.True(Find("Bank").activeSelf);
		Assert.False(Find("Shop").activeSelf);
		Run("key escape");
		Assert.True(Find("Main").activeSelf);
	}

	[Fact]
	public void GarageBuysAndSelectsFishes()
	{
		StartMenu();
		// Fish 1 shows its three stat bonuses and a price of 400, and the camera moves to point 1.
		// Buying it from the default 500 coins leaves 100, unlocks it and sets achievement2.
		Run("send Main Garage", "send Garage NextFish", "wait 2");
		Assert.Equal("+1", Label("StatLabel0"));
		Assert.Equal("+10%", Label("StatLabel1"));
		Assert.Equal("+1s", Label("StatLabel2"));
		Assert.Equal("400", Label("reqCoinsLabel"));
		Assert.True((Camera.main.transform.position - MenuCamera.instance.points[1].position).magnitude < 0.1f);
		Assert.True(Find("BuyButton").activeSelf);
		Assert.False(Find("SelectButton").activeSelf);
		Run("send Garage Pop1");
		Assert.True(Find("Popup0").activeSelf);
		Assert.False(Find("Stat0").activeSelf);
		Run("send Garage Buy");
		Assert.Equal(100, PlayerPrefs.GetInt("coinsTotal", 500));
		Assert.Equal(1, PlayerPrefs.GetInt("isFishUnlocked1", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("achievement2", 0));
		Assert.True(Find("SelectButton").activeSelf);
		Run("send Garage NextFish");
		Assert.Equal("5000", Label("reqCoinsLabel"));
		Assert.False(Find("BuyButton").activeSelf);
		// Select on fish 2, which is still locked, leaves currentFish at 0 but still returns to
		// Main. Reopened, the garage reaches fish 1 with one NextFish, and selecting it stores 1.
		Run("send Garage Select");
		Assert.Equal(0, PlayerPrefs.GetInt("currentFish", 0));
		Assert.True(Find("Main").activeSelf);
		Run("send Main Garage", "send Garage NextFish", "send Garage Select");
		Assert.Equal(1, PlayerPrefs.GetInt("currentFish", 0));
		PlayerPrefs.SetInt("coinsTotal", 5000);
		// With 5000 coins, the garage opens on the current fish 1, so one NextFish reaches fish 2,
		// and buying it sets achievement9.
		Run("send Main Garage", "send Garage NextFish", "send Garage Buy");
		Assert.Equal(1, PlayerPrefs.GetInt("achievement9", 0));
	}

	[Fact]
	public void OptionsSaveAndApplyTheSettings()
	{
		StartMenu();
		Run("send Main Options", "send Options MusicSliderChange 0", "send Options SoundSliderChange 0.5");
		// Music at 0 is stored, shows the music_b sprite and silences the Music source. Sound at
		// 0.5 keeps the sound sprite and sets the listener volume.
		Assert.Equal(0f, PlayerPrefs.GetFloat("MusicVolume", 1));
		Assert.Equal("music_b", Get<UISprite>("MusicSprite").spriteName);
		Assert.Equal(0f, Get<AudioSource>("Music").volume);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("SoundVolume", 1));
		Assert.Equal("sound", Get<UISprite>("SoundSprite").spriteName);
		Assert.Equal(0.5f, AudioListener.volume);
		Run("send Options OnTilt true", "wait 0.1");
		Assert.False(Find("LowParticles").activeSelf);
		Run("send Options OnTilt false", "wait 0.1");
		Assert.True(Find("LowParticles").activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("lowParticles", 1));
		Run("send Options OnSwipe false");
		Assert.Equal(1, PlayerPrefs.GetInt("isSwipeDisabled", 0));
		// Fourteen Cheat presses leave the cheat button hidden and the fifteenth shows it; GiveAll
		// then sets the coins to 9999999.
		for (int i = 0; i < 14; i++) Run("send Options Cheat");
		Assert.False(Find("CheatButton").activeSelf);
		Run("send Options Cheat", "send Options GiveAll");
		Assert.True(Find("CheatButton").activeSelf);
		Assert.Equal(9999999, PlayerPrefs.GetInt("coinsTotal", 500));
		Run("send Options Credits", "wait 0.1");
		Assert.Equal("Credits: the game team", Label("Credits"));
		Run("key escape", "send Options Reset");
		Assert.True(Find("Reset").activeSelf);
	}

	[Fact]
	public void ResetRestoresTheDefaultsButKeepsTheSettings()
	{
		// Reset loads scene 2 with the tutorial shown. Music volume and the swipe setting survive,
		// while coins, score, rank, first mission, tutorial flag, revives and lowParticles return
		// to their starting values.
		StartMenu("coinsTotal", "9000", "rankTotal", "3", "tutorial", "1", "isSwipeDisabled", "1", "highScore", "50");
		PlayerPrefs.SetFloat("MusicVolume", 0.25f);
		Run("send Main Options", "send Options Reset", "send Reset Reset", "wait 0.2");
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
		Assert.True(Find("Tutorial").activeSelf);
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("MusicVolume", 1));
		Assert.Equal(1, PlayerPrefs.GetInt("isSwipeDisabled", 0));
		Assert.Equal(0, PlayerPrefs.GetInt("lowParticles", 1));
		Assert.Equal(500, PlayerPrefs.GetInt("coinsTotal", 0));
		Assert.Equal(0, PlayerPrefs.GetInt("highScore", 1));
		Assert.Equal(1, PlayerPrefs.GetInt("rankTotal", 0));
		Assert.Equal((int)Stats.CounterType.Coins, PlayerPrefs.GetInt("currentMission0", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("tutorial", 1));
		Assert.Equal(3, PlayerPrefs.GetInt("revivesTotal", 0));
	}

	[Fact]
	public void ShopSellsBoostLevelsUpToFifty()
	{
		// Magnet costs 200, so buying it leaves 300 of 500 coins. One more of item 1 takes it from
		// 49 to the cap of 50, which shows its max sprite and hides its buy button; item 0's buy
		// button is hidden too by then.
		StartMenu("power2Amount", "49");
		Run("send Main Shop");
		Assert.Equal("Magnet", Label("nameLabels0"));
		Assert.Equal("200", Label("costLabels0"));
		Assert.Equal("0 / 50", Label("amountLabels0"));
		Run("send Shop Buy1");
		Assert.Equal(300, PlayerPrefs.GetInt("coinsTotal", 500));
		Assert.Equal("1 / 50", Label("amountLabels0"));
		Run("send Shop Buy2");
		Assert.Equal("50 / 50", Label("amountLabels1"));
		Assert.True(Find("maxSprites1").activeSelf);
		Assert.False(Find("buyButtons1").activeSelf);
		Assert.False(Find("buyButtons0").activeSelf);
	}

	[Fact]
	public void AchievementsUnlockOnceAndAreClaimedOnce()
	{
		StartMenu();
		// A second check of the same achievement is not counted again.
		AchievementsManager.instance.check(4);
		AchievementsManager.instance.check(4);
		Assert.Equal(1, PlayerPrefs.GetInt("availableAchievements", 0));
		Assert.Equal("Achievement: Reach a high score", Label("newAchievementLabel"));
		Run("send Main Achievements", "wait 0.1");
		Achievement four = Get<Achievement>("4");
		Assert.True(four.ClaimButton.activeSelf);
		Assert.False(four.Locked.activeSelf);
		Assert.True(Get<Achievement>("0").Locked.activeSelf);
		Assert.Equal("Achievement: Reach a high score", four.Header.text);
		// Claiming achievement 4 raises score5 from 1 to 2, clears the available count and swaps
		// the claim button for the completed mark.
		Run("send Achievements ClaimReward4", "wait 0.1");
		Assert.Equal(2, PlayerPrefs.GetInt("score5", 1));
		Assert.Equal(0, PlayerPrefs.GetInt("availableAchievements", 0));
		Assert.True(four.Completed.activeSelf);
		Assert.False(four.ClaimButton.activeSelf);
		// Back is the score screen's; in the menu, escape goes back.
		Run("send Achievements Back");
		Assert.True(Find("Achievements").activeSelf);
		Run("key escape");
		Assert.True(Find("Main").activeSelf);
	}

	[Fact]
	public void MysteryBoxesOpenOneByOne()
	{
		StartMenu("mysteryBoxes", "2");
		Assert.True(Find("MysteryBoxButton").activeSelf);
		Run("send Main MysteryBox");
		Assert.Equal("You have 2 mystery boxes", Label("BoxesCountLabel"));
		// Unset keys count at the defaults used here both before and after, so the difference is
		// the whole reward, which must equal the number after the x in the reward label.
		int before = PlayerPrefs.GetInt("coinsTotal", 500) + PlayerPrefs.GetInt("revivesTotal", 3) + PlayerPrefs.GetInt("shields", 1)
			+ PlayerPrefs.GetInt("headstarts", 1) + PlayerPrefs.GetInt("megaHeadstarts", 1) + PlayerPrefs.GetInt("score5", 1);
		Run("send MysteryBox Tap");
		Assert.Equal(1, PlayerPrefs.GetInt("mysteryBoxes", 0));
		Assert.True(Find("RewardPanel").activeSelf);
		int after = PlayerPrefs.GetInt("coinsTotal", 500) + PlayerPrefs.GetInt("revivesTotal", 3) + PlayerPrefs.GetInt("shields", 1)
			+ PlayerPrefs.GetInt("headstarts", 1) + PlayerPrefs.GetInt("megaHeadstarts", 1) + PlayerPrefs.GetInt("score5", 1);
		Assert.Equal(int.Parse(Get<OpenMysteryBox>("MysteryBox").NewRewardLabel.text.TrimStart('x')), after - before);
		// The next tap returns to the box panel with one box left, and two more taps open it and
		// go back to Main, where the button is now hidden.
		Run("send MysteryBox Tap");
		Assert.True(Find("BoxPanel").activeSelf);
		Assert.Equal("You have 1 mystery boxes", Label("BoxesCountLabel"));
		Run("send MysteryBox Tap", "send MysteryBox Tap");
		Assert.True(Find("Main").activeSelf);
		Assert.False(Find("MysteryBoxButton").activeSelf);
	}

	[Fact]
	public void TheDailyRewardComesOnceADayAndGrowsWithDaysInARow()
	{
		// The first menu start of the day shows the reward, raising the default 500 coins to 1000
		// and ticking day 1. Once it is closed, another start that day gives nothing.
		Program.Start("Menu");
		Run("wait 0.1");
		Assert.True(Find("DailyReward").activeSelf);
		Assert.Equal(1000, PlayerPrefs.GetInt("coinsTotal", 500));
		Assert.True(Find("tick0").activeSelf);
		Run("wait 0.5", "send DailyReward OnPress true");
		Assert.False(Find("DailyReward").activeSelf);
		Program.Start("Menu");
		Run("wait 0.1");
		Assert.False(Find("DailyReward").activeSelf);
		Assert.Equal(1000, PlayerPrefs.GetInt("coinsTotal", 500));

		// Days since DateTime.MinValue, the form stored in dailyRewardDate, so today − 1 means the
		// last reward came yesterday.
		int today = DateTime.Today.Subtract(DateTime.MinValue).Days;
		PlayerPrefs.SetInt("dailyRewardDate", today - 1);
		PlayerPrefs.SetInt("dailyRewardDays", 3);
		// A streak of 3 from yesterday becomes 4, adding 2000 coins and one revive. A streak of 7
		// stays at 7 with the seventh tick shown, and a gap of two days starts again at 1.
		Program.Start("Menu");
		Run("wait 0.1");
		Assert.Equal(4, PlayerPrefs.GetInt("dailyRewardDays", 0));
		Assert.Equal(3000, PlayerPrefs.GetInt("coinsTotal", 500));
		Assert.Equal(4, PlayerPrefs.GetInt("revivesTotal", 3));

		PlayerPrefs.SetInt("dailyRewardDate", today - 1);
		PlayerPrefs.SetInt("dailyRewardDays", 7);
		Program.Start("Menu");
		Run("wait 0.1");
		Assert.Equal(7, PlayerPrefs.GetInt("dailyRewardDays", 0));
		Assert.True(Find("tick6").activeSelf);

		PlayerPrefs.SetInt("dailyRewardDate", today - 2);
		Program.Start("Menu");
		Run("wait 0.1");
		Assert.Equal(1, PlayerPrefs.GetInt("dailyRewardDays", 0));
	}
}
