using UnityEngine;
using Xunit;

public class StartTests : Play
{
	[Fact]
	public void BootShowsLogoThenLoadingThenMenu()
	{
		Program.Start("Splash");
		Run("wait 0.5");
		Assert.InRange(Get<UISprite>("logoSprite").alpha, 0.2f, 0.4f);
		Run("wait 1.5");
		Assert.Equal(1f, Get<UISprite>("logoSprite").alpha);
		Run("wait 4");
		string shown = Show();
		Assert.Contains("UI/Loading/loadingLabel: Loading...", shown);
		Assert.Contains("UI/Loading/progressBar/tip: Tip: ", shown);
		Run("wait 6");
		shown = Show();
		Assert.Contains("UI/Main/highscore: High score: 0", shown);
		Assert.Contains("UI/TopPanel/coinsLabel: ", shown);
	}
}
