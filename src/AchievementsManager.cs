/*
 * Stores achievement progress in PlayerPrefs and reads reward definitions from the game's XML
 * data. check unlocks an achievement once: it moves its key from 0 to 1, raises the unclaimed
 * count, plays sounds and shows a banner that Update fades out. GetRewardInfo and GetReward look
 * up rewards by id, wrapping with a modulo. GetReward adds the reward amount to the matching
 * PlayerPrefs counter.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class AchievementsManager : MonoBehaviour
{
    public enum RewardType
    {
        IncreaseMulti = 0,
        ScoreMulti = 1,
        Coins = 2,
        Headstart = 3,
        MegaHeadstart = 4,
        Shield = 5,
    }

    public struct Reward
    {
        public RewardType type;
        public int value;
    }
    
	/// <summary>
	/// Assigned in Awake. Other scripts reach the manager through this field, so it is only usable
	/// after Awake has run.
	/// </summary>
	public static AchievementsManager instance;

    public UIPanel newAchievement;
    public UILabel newAchievementLabel;
    public AudioSource newAchievementSound;

    private List<Reward> rewards;
	
	void Awake () 
	{
		instance = this;
	}
    	
	void Start () 
	{
		LoadRewards();
	}

    void Update()
    {
        if (newAchievement != null && newAchievement.alpha > 0)
        {
            // Uses unscaled time so the banner still fades when Time.timeScale is 0. Starting from
            // the 1.5 set in check, it reaches 0 after 1.5 real seconds.
            newAchievement.alpha = Mathf.MoveTowards(newAchievement.alpha, 0, Time.unscaledDeltaTime);
        }
    }
	
	public void check (int i) 
	{
        // Only status 0 unlocks, so repeated calls for an unlocked or claimed achievement do
        // nothing.
        if (PlayerPrefs.GetInt("achievement" + i, 0) == 0)
        {
            // Unlocks the passed achievement
            GetComponent<AudioSource>().Play();

            // Keeps count of the unlocked achievements that are not yet claimed.
            int available = PlayerPrefs.GetInt("availableAchievements", 0);
            PlayerPrefs.SetInt("availableAchievements", available + 1);
            
            PlayerPrefs.SetInt("achievement" + i, 1);
            if (newAchievement != null)
            {
                newAchievement.alpha = 1.5f;
                newAchievementLabel.text = LanguagePack.GetTranslatedString("TID_ACHIEVEMENT_" + i);
                newAchievementSound.Play();
            }
        }
	}

    /// <summary>
    /// Rewards are indexed by their child-node order under /data/achievements. They are loaded
    /// once, by Start or by the first GetRewardInfo, whichever comes first.
    /// </summary>
    private void LoadRewards()
    {
        if (rewards != null)
        {
            return;
        }
        rewards = new List<Reward>();

        XmlNode achievementsNode =
            Data.instance.Xml.SelectSingleNode("/data/achievements");
        foreach (XmlNode node in achievementsNode.ChildNodes)
        {
            Reward reward = new Reward();
            reward.type = (RewardType)node.getIntAttribute("reward");
            reward.value = node.getIntAttribute("value");
            rewards.Add(reward);
        }
    }

    public Reward GetRewardInfo(int id)
    {
        LoadRewards();
        // Wraps the id: with 10 rewards, id 12 reads index 2. A negative id gives a negative
        // remainder and throws, and an empty list divides by zero.
        return rewards[id % rewards.Count];
    }

    public void GetReward(int id)
    {
        Reward reward = rewards[id % rewards.Count];

        int available;
        
        // The GetInt defaults act as the starting amounts when a key is missing. For example, with
        // no coinsTotal key, a Coins reward of 250 stores 750.
        switch (reward.type)
        {
            // IncreaseMulti ignores reward.value and always adds exactly 1.
            case RewardType.IncreaseMulti:
                available = PlayerPrefs.GetInt("scoreFactor", 0);
                PlayerPrefs.SetInt("scoreFactor", available + 1);
                break;
            case RewardType.Coins:
                available = PlayerPrefs.GetInt("coinsTotal", 500);
                PlayerPrefs.SetInt("coinsTotal", available + reward.value);
                break;
            case RewardType.Headstart:
                available = PlayerPrefs.GetInt("headstarts", 1);
                PlayerPrefs.SetInt("headstarts", available + reward.value);
                break;
            case RewardType.MegaHeadstart:
                available = PlayerPrefs.GetInt("megaHeadstarts", 1);
                PlayerPrefs.SetInt("megaHeadstarts", available + reward.value);
                break;
            case RewardType.ScoreMulti:
                available = PlayerPrefs.GetInt("score5", 1);
                PlayerPrefs.SetInt("score5", available + reward.value);
                break;
            case RewardType.Shield:
                available = PlayerPrefs.GetInt("shields", 1);
                PlayerPrefs.SetInt("shields", available + reward.value);
                break;
            default :
                break;
        }
    }
}
