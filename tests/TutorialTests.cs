/*
 * Follows the first run, with the tutorial flag unset, through each of its steps, using Pass to
 * time a swipe for each obstacle.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests : Play
{
	/// <summary>
	/// Waits for the next obstacle of that kind ahead of the player, then until it is under 10
	/// units away, and swipes.
	/// </summary>
	static void Pass(string obstacle, string swipe)
	{
		GameObject next = null;
		WaitUntil(() => (next = All(obstacle + "(Clone)").FirstOrDefault(o => o.transform.position.z > Player.position.z)) != null, 10);
		WaitUntil(() => next.transform.position.z - Player.position.z < 10);
		Run("swipe " + swipe);
	}

	[Fact]
	public void TheFirstRunTeachesTheMovesAndEndsWithTheShield()
	{
		Program.Start("1");
		Run("wait 0.5");
		Assert.Equal(1, Enemies.instance.TutorialStep);
		Assert.True(Find("Tutorial").activeSelf);
		Assert.True(Find("HUD").activeSelf);
		// Not moving aside: the obstacle is cleared and the step comes again, with no death.
		Run("wait 4");
		Assert.Equal(0, Enemies.instance.TutorialStep);
		Assert.False(Stats.instance.isDead);
		Run("wait 0.5", "swipe right");
		WaitUntil(() => Enemies.instance.TutorialStep == 2, 10);
		// Two lefts go from the right lane to the left one.
		Run("swipe left", "swipe left");
		WaitUntil(() => Enemies.instance.TutorialStep == 3, 10);
		Pass("wideFloating", "down");
		WaitUntil(() => Enemies.instance.TutorialStep == 4, 10);
		Pass("wideShort", "up");
		WaitUntil(() => Enemies.instance.TutorialStep == 5, 10);
		Assert.True(Find("label").activeSelf);
		Assert.False(Stats.instance.isDead);
		// The flag stays 0 during the tutorial and is set to 1 once the double tap ends it.
		Assert.Equal(0, PlayerPrefs.GetInt("tutorial", 0));
		Run("tap", "tap", "wait 0.1");
		Assert.True(PickUps.instance.IsNitroActive());
		Assert.Equal(-1, Enemies.instance.TutorialStep);
		Assert.Equal(1, PlayerPrefs.GetInt("tutorial", 0));
		Assert.False(Find("Tutorial").activeSelf);
	}
}
