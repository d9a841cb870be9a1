/*
 * Main menu hub. OnEnable keeps fish 0 unlocked and refreshes the mystery box count, the high
 * score and the available achievements badge. After the first enable it also snaps the camera back
 * to the first point. Start snaps the camera and updates the daily login streak. The button
 * handlers send SetActive with a screen index, or StartGame, up the hierarchy.
 */
using UnityEngine;
using System.Collections.Generic;

public class Main : MonoBehaviour
{
    public List<Transform> camPoints;
    public Transform garageCamPoint;
    public GameObject dailyReward;

    public UILabel mysteryBoxLabel;
    public GameObject MysteryBoxButton;
	
	public UILabel highscore;
	
	public UILabel availabeleNumberLabel;
	public GameObject availableSprite;

    public static bool isDemoVersion = false;
	
    private bool firstTime = true;
	
	void OnEnable()
	{
		// Fish 0 is marked unlocked on every enable, so at least one fish can always be selected.
		PlayerPrefs.SetInt("isFishUnlocked0", 1);
		// The first enable skips the snap because Start, which runs after it, does the same snap.
		if (firstTime)
		{
			firstTime = false;
		}
		else
		{
			MenuCamera.instance.SetTargetNow(camPoints[0]);
		}
		mysteryBoxLabel.text = PlayerPrefs.GetInt("mysteryBoxes", 0).ToString();
		MysteryBoxButton.SetActive(PlayerPrefs.GetInt("mysteryBoxes", 0) > 0);
		if (highscore != null)
		{
			// TID_HIGHSCORE is used as a format string with the score as its first argument.
			highscore.text = string.Format(LanguagePack.GetTranslatedString("TID_HIGHSCORE"), PlayerPrefs.GetInt("highScore", 0)  );
		}
		if (availabeleNumberLabel != null)
		{
			int tmp = PlayerPrefs.GetInt("availableAchievements", 0);
			availabeleNumberLabel.text = tmp.ToString();
			availabeleNumberLabel.gameObject.SetActive(tmp > 0);
			availableSprite.SetActive(tmp > 0);
		}
	}
	
	void Start()
	{
		MenuCamera.instance.SetTargetNow(camPoints[0]);

		// Counts the days in a row on which the menu opens, up to the seven ticks, and shows the
		// daily reward once on each new day.
		int today = System.DateTime.Today.Subtract(System.DateTime.MinValue).Days;
		// A missing date reads as 0, so a first launch never matches yesterday and starts the
		// streak at 1.
		int lastDay = PlayerPrefs.GetInt("dailyRewardDate", 0);
		if (today != lastDay)
		{
			// Example: if the last day is N, today is N+1 and 3 days are stored, 4 is stored; the
			// count stops at 7, and any gap resets it to 1.
			int days = today == lastDay + 1 ? Mathf.Min(PlayerPrefs.GetInt("dailyRewardDays", 0) + 1, 7) : 1;
			PlayerPrefs.SetInt("dailyRewardDays", days);
			PlayerPrefs.SetInt("dailyRewardDate", today);
			// Activating the daily reward object lets DailyReward.Start grant the reward for the
			// stored day.
			dailyReward.SetActive(true);
		}
	}

    private void MysteryBox()
    {
        SendMessageUpwards("SetActive", 10);
    }

    private void Profile()
    {
        SendMessageUpwards("SetActive", 1);
    }

    private void Garage()
    {
        MenuCamera.instance.SetTargetNow(garageCamPoint);
        SendMessageUpwards("SetActive", 2);
    }

    private void Missions()
    {
        SendMessageUpwards("SetActive", 3);
    }

    private void Stage()
    {
		int tmp = PlayerPrefs.GetInt("gamesPerRank", 0);
		// gamesPerRank goes up by one on every start from this menu.
		PlayerPrefs.SetInt("gamesPerRank", tmp + 1);
        SendMessageUpwards("StartGame");
    }

    private void Options()
    {
        SendMessageUpwards("SetActive", 5);
    }

    private void Shop()
    {
        SendMessageUpwards("SetActive", 9);
    }
	
	private void Achievements()
	{
		SendMessageUpwards("SetActive", 11);
	}
}
