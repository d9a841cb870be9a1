/*
 * Grants the reward for the current streak day in dailyRewardDays when it first starts, ticks that
 * day and shows one of three reward visuals. OnDisable hides the visuals again. Main.Start stores
 * a day from 1 to 7 before it activates this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyReward : MonoBehaviour
{
	public List<GameObject> rewards;
 	public UILabel coinsLabel;
	
	public List<GameObject> ticks;
	
	private int reward;
	
	private int coins;
	
	void Start()
	{
		reward = PlayerPrefs.GetInt("dailyRewardDays", 0);
		
		// Ticks are zero-based, so day 1 lights ticks[0]; a stored 0 would index -1.
		ticks[reward -1].SetActive(true);
		
		if (reward < 4)
		{
			// Days 1 to 3 give 500, 1000 and 1500 coins.
			coins = reward * 500;
			coinsLabel.text = coins.ToString();
			rewards[0].SetActive(true);
			
			PlayerPrefs.SetInt("coinsTotal", PlayerPrefs.GetInt("coinsTotal", 500) + coins);
		}
		else if (reward == 4)
		{
			// Day 4 gives 2000 coins and one revive, with no coin label text set.
			rewards[1].SetActive(true);
			
			PlayerPrefs.SetInt("coinsTotal", PlayerPrefs.GetInt("coinsTotal", 500) + 2000);
			PlayerPrefs.SetInt("revivesTotal", PlayerPrefs.GetInt("revivesTotal", 3) + 1);
		}
		else if (reward == 5)
		{
			coins = 3000;
			coinsLabel.text = coins.ToString();
			rewards[0].SetActive(true);			
			
			PlayerPrefs.SetInt("coinsTotal", PlayerPrefs.GetInt("coinsTotal", 500) + coins);
		}
		else if (reward == 6)
		{
			coins = 5000;
			coinsLabel.text = coins.ToString();
			rewards[0].SetActive(true);
			
			PlayerPrefs.SetInt("coinsTotal", PlayerPrefs.GetInt("coinsTotal", 500) + coins);
		}
		else if (reward > 6)
		{
			// Day 7 gives three revives and no coins.
			rewards[2].SetActive(true);
			
			PlayerPrefs.SetInt("revivesTotal", PlayerPrefs.GetInt("revivesTotal", 3) + 3);
		}		
	}
	
	void OnDisable()
	{
		for (int i = 0; i < rewards.Count; ++ i)
		{
			rewards[i].SetActive(false);
		}
	}
}
