/*
 * Wipes saved progress while keeping the player's audio and control settings, writes the starting
 * values, then asks an ancestor to start the tutorial.
 */
using UnityEngine;

public class ResetPopup : MonoBehaviour 
{
	/// <summary>
	/// DeleteAll clears every key, so the four settings are read into locals first and written back
	/// after it.
	/// </summary>
	private void Reset()
	{
		//Registry settings
        float MusicVolume = PlayerPrefs.GetFloat("MusicVolume", 1);
        float SoundVolume = PlayerPrefs.GetFloat("SoundVolume", 1);
        int isSwipeDisabled = PlayerPrefs.GetInt("isSwipeDisabled", 0);
        int lowParticles = PlayerPrefs.GetInt("lowParticles", 0); 
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetFloat("MusicVolume", MusicVolume);
        PlayerPrefs.SetFloat("SoundVolume", SoundVolume);
        PlayerPrefs.SetInt("isSwipeDisabled", isSwipeDisabled);
        PlayerPrefs.SetInt("lowParticles", lowParticles);

        //Default settings
        PlayerPrefs.SetInt("currentFish", 0);
		PlayerPrefs.SetInt("highScore", 0);
		PlayerPrefs.SetInt("isFishUnlocked0", 1);
		PlayerPrefs.SetInt("coinsTotal", 500);
		PlayerPrefs.SetInt("rankTotal", 1);

        //Missions
		for (int i = 0; i < 3; i++)
		{
			MissionManager.Mission mission = MissionManager.instance.getMission(i);
			// Each slot gets the type of whatever mission MissionManager currently returns for it,
			// and is marked as not completed.
			PlayerPrefs.SetInt("currentMission" + i, (int)mission.type);
			PlayerPrefs.SetInt("isMissionCompleted" + i, 0);
		}

        //Upgrades
		for (int i = 0; i < 4; i++)
            PlayerPrefs.SetInt("upgradeLevel" + i, 0);

        //Stats
		PlayerPrefs.SetInt("statsSurviveTimeCounter", 0);
		PlayerPrefs.SetInt("statsCoinsCounter", 0);
        PlayerPrefs.SetInt("hotDealsCounter", 0);

		//Game settings
        PlayerPrefs.SetInt("tutorial", 0);
        PlayerPrefs.SetFloat("coinBoost", 0);
        PlayerPrefs.SetInt("shields", 1);
        PlayerPrefs.SetInt("headstarts", 1);
        PlayerPrefs.SetInt("megaHeadstarts", 1);
        PlayerPrefs.SetInt("score5", 1);
        PlayerPrefs.SetInt("mysteryBoxes", 0);
        PlayerPrefs.SetInt("revivesTotal", 3);
		PlayerPrefs.SetInt("scenarioID", 0);

		// Sent only after every key is set, since the receiver hides the menu and loads a scene
		// shortly afterwards.
		SendMessageUpwards("StartTutorial");
	}
}
