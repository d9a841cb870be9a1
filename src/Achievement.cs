/*
 * Shows one achievement entry whose id is its GameObject name and whose saved status lives in
 * PlayerPrefs under "achievement" plus that name: 0 is locked, 1 is unlocked but unclaimed, and
 * above 1 is claimed. Start asks AchievementsManager for the reward and sets its icon and amount.
 * LateUpdate re-reads the status every frame to reveal the unlocked look, the claim button or the
 * completed state. ClaimReward grants the reward and moves the status to 2.
 */
using UnityEngine;

public class Achievement : MonoBehaviour {
	
	public UISprite Icon;
	public GameObject Locked;
	public GameObject ClaimButton;
	public GameObject Label;
	public GameObject Completed;
	public UILabel RewardLabel;
	public UISprite RewardSprite;
	public UILabel Header;
	public UILabel Description;
	
    private static readonly Color unlockedColor = new Color(0.89f, 0.88f, 0.84f);
	
	void Start () {
        // The GameObject name must be a plain integer, otherwise int.Parse throws a
        // FormatException.
        int id = int.Parse(name);
        int status = PlayerPrefs.GetInt("achievement" + name, 0);
        AchievementsManager.Reward reward = AchievementsManager.instance.GetRewardInfo(id);

        // Claimed entries skip choosing a reward sprite because SetCompleted hides it anyway.
        if (status > 1)
        {
            SetCompleted();
        }
        else
        {
            switch (reward.type)
            {
                case AchievementsManager.RewardType.Coins:
                    RewardSprite.spriteName = "reward_coins";
                    break;
                case AchievementsManager.RewardType.Headstart:
                    RewardSprite.spriteName = "reward_headstart";
                    break;
                case AchievementsManager.RewardType.MegaHeadstart:
                    RewardSprite.spriteName = "reward_megaheadstart";
                    break;
                case AchievementsManager.RewardType.ScoreMulti:
                    RewardSprite.spriteName = "reward_score5";
                    break;
                case AchievementsManager.RewardType.Shield:
                    RewardSprite.spriteName = "reward_shield";
                    break;
                case AchievementsManager.RewardType.IncreaseMulti:
                    RewardSprite.spriteName = "reward_scoremulti";
                    break;
                default :
                    break;
            }
        }

        // Set even for completed entries, where the label is already hidden; a value of 500 shows
        // "x500".
        RewardLabel.text = "x" + reward.value.ToString();
	}

    void LateUpdate()
    {
        // Polling PlayerPrefs picks up an unlock made by AchievementsManager.check while this list
        // is open.
        int status = PlayerPrefs.GetInt("achievement" + name, 0);
        if (status > 0)
        {
            // The activeSelf checks make each visual change happen once rather than every frame.
            if (Locked.activeSelf)
            {
                Locked.SetActive(false);
                Icon.color = Color.white;
                Header.color = Color.white;
                Description.color = unlockedColor;
            }
        }
        if (status == 1)
        {
            if (!ClaimButton.activeSelf)
            {
                ClaimButton.SetActive(true);
            }
        }
        if (status > 1)
        {
            if (!Completed.activeSelf)
            {
                SetCompleted();
            }
        }
    }

    public void ClaimReward()
    {
        // The reward is granted before status 2 is saved, and the saved status is what blocks a
        // second claim.
        AchievementsManager.instance.GetReward(int.Parse(name));
        PlayerPrefs.SetInt("achievement" + name, 2);
        ClaimButton.SetActive(false);
        SetCompleted();
        int available = PlayerPrefs.GetInt("availableAchievements", 0);
        // Undoes the increment that AchievementsManager.check made when this achievement went from
        // 0 to 1.
        PlayerPrefs.SetInt("availableAchievements", available - 1);
    }

    private void SetCompleted()
    {
        Completed.SetActive(true);
        Label.SetActive(false);
        RewardLabel.gameObject.SetActive(false);
        RewardSprite.gameObject.SetActive(false);
    }
}
