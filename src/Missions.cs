/*
 * Shows the three current missions with their progress, skip cost and the reward for the next
 * rank, and lets the player pay coins to finish a mission at once. Mission data comes from
 * MissionManager.instance, while coins and rank are read straight from PlayerPrefs with defaults
 * of 500 and 1. UpdateButtons rebuilds every label from that state on each enable and after each
 * skip, so the screen keeps no copy of its own. When CompleteMission returns true the rank
 * advances and NextRankPopup appears, and OnDisable hides that popup again.
 */
using System.Collections.Generic;
using UnityEngine;

public class Missions : MonoBehaviour 
{
	public List<UILabel> descLabels;
	public List<GameObject> completedButtons;
	public List<UILabel> progressLabels;
	public List<UISlider> progressSliders;
	public GameObject NextRankPopup;
    public UILabel rankLabel;
	public UILabel rankLabel2;

	public UILabel NewRewardLabel;
	public UILabel NewRewardDescription;
	public UISprite NewRewardSprite;

    public UILabel NewRewardLabel2;
    public UILabel NewRewardDescription2;
    public UISprite NewRewardSprite2;

	public List<UILabel> skipCostLabels;
	public List<GameObject> SkipButtons;

    private void OnEnable()
    {
		if (MissionManager.instance != null)
			MissionManager.instance.UpdateInfo();
        
		UpdateButtons();
    }

	private void OnDisable()
	{
		NextRankPopup.SetActive(false);
	}

	private void UpdateButtons()
	{
		rankLabel.text = LanguagePack.GetTranslatedString("TID_RANK") + " " + PlayerPrefs.GetInt("rankTotal", 1);
        
		// The slot count is fixed at three, so each of the per-slot lists must hold at least three
		// entries.
		for (int i = 0; i < 3; i++)
		{ 
			int cost = MissionManager.instance.GetSkipCost(i);

			if (MissionManager.instance.CheckCompleted(i))
			{
				progressLabels[i].text = LanguagePack.GetTranslatedString("TID_DONE");
                progressSliders[i].sliderValue = 1;
			}
			else
			{
				progressLabels[i].text = MissionManager.instance.CheckProgress(i) + "/" + MissionManager.instance.GetRequirement(i);
                // The cast to float keeps the division from truncating: a progress of 3 out of 10
                // gives a slider value of 0.3 instead of 0.
                progressSliders[i].sliderValue = (float) MissionManager.instance.CheckProgress(i) / MissionManager.instance.GetRequirement(i);
			}

			skipCostLabels[i].text = cost.ToString();

            completedButtons[i].SetActive(MissionManager.instance.CheckCompleted(i));

			descLabels[i].text = MissionManager.instance.GetDescription(i);
			descLabels[i].color = MissionManager.instance.CheckCompleted(i) ? new Color(0.6f, 0.9f, 1f) : Color.white;

            // A skip is offered only for an unfinished mission the player can afford: with 500
            // coins, a cost of 600 hides the button and a cost of 500 shows it.
            SkipButtons[i].SetActive(!MissionManager.instance.CheckCompleted(i) && !(PlayerPrefs.GetInt("coinsTotal", 500) < cost));
		}

        // Ranks start at 1, so rank minus 1 gives a zero-based reward index: rank 1 reads reward
        // 0.
        MissionManager.Reward currentReward = MissionManager.instance.NextReward(PlayerPrefs.GetInt("rankTotal", 1) - 1);
        // A type outside these cases leaves the sprite and description from the previous call,
        // while the amount label below is still set.
        switch (currentReward.type)
        {
            case MissionManager.RewardType.Coins:
                NewRewardSprite.spriteName = "reward_coins";
                NewRewardDescription.text = LanguagePack.GetTranslatedString("TID_COINS");
                break;
            case MissionManager.RewardType.Headstart:
                NewRewardSprite.spriteName = "reward_headstart";
                NewRewardDescription.text = LanguagePack.GetTranslatedString("TID_HEADSTART");
                break;
            case MissionManager.RewardType.MegaHeadstart:
                NewRewardSprite.spriteName = "reward_megaheadstart";
                NewRewardDescription.text = LanguagePack.GetTranslatedString("TID_MEGAHEADSTART");
                break;
            case MissionManager.RewardType.ScoreMulti:
                NewRewardSprite.spriteName = "reward_score5";
                NewRewardDescription.text = LanguagePack.GetTranslatedString("TID_5SCORE");
                break;
            case MissionManager.RewardType.Shield:
                NewRewardSprite.spriteName = "reward_shield";
                NewRewardDescription.text = LanguagePack.GetTranslatedString("TID_SHIELD");
                break;
            case MissionManager.RewardType.IncreaseMulti:
                NewRewardSprite.spriteName = "reward_scoremulti";
                NewRewardDescription.text = LanguagePack.GetTranslatedString("TID_INCREASEMULTI");
                break;
        }
        NewRewardLabel.text = "x" + currentReward.value;
	}

	/// <summary>
	/// The cost is subtracted before the mission is completed, and the result of CompleteMission
	/// alone decides whether the rank advances.
	/// </summary>
	private void Skip(int i)
	{
		int coins = PlayerPrefs.GetInt("coinsTotal", 500);
		PlayerPrefs.SetInt("coinsTotal", coins - MissionManager.instance.GetSkipCost(i));
        
		if (MissionManager.instance.CompleteMission(i))
		{
			if (Stats.instance != null)
				Stats.instance.RanksUp++;
			
            // This is read before NextRank is called, so the popup shows the reward for the rank
            // being left, which is the same one the panel showed before the skip.
            MissionManager.Reward currentReward = MissionManager.instance.NextReward(PlayerPrefs.GetInt("rankTotal", 1) - 1);
			switch (currentReward.type)
			{
				case MissionManager.RewardType.Coins:
                    NewRewardLabel2.text = "x" + currentReward.value;
                    NewRewardSprite2.spriteName = "reward_coins";
					NewRewardDescription2.text = LanguagePack.GetTranslatedString("TID_COINS");
					break;
				case MissionManager.RewardType.Headstart:
                    NewRewardLabel2.text = "x" + currentReward.value;
                    NewRewardSprite2.spriteName = "reward_headstart";
					NewRewardDescription2.text = LanguagePack.GetTranslatedString("TID_HEADSTART");
					break;
				case MissionManager.RewardType.MegaHeadstart:
                    NewRewardLabel2.text = "x" + currentReward.value;
                    NewRewardSprite2.spriteName = "reward_megaheadstart";
					NewRewardDescription2.text = LanguagePack.GetTranslatedString("TID_MEGAHEADSTART");
					break;
				case MissionManager.RewardType.ScoreMulti:
                    NewRewardLabel2.text = "x" + currentReward.value;
                    NewRewardSprite2.spriteName = "reward_score5";
					NewRewardDescription2.text = LanguagePack.GetTranslatedString("TID_5SCORE");
					break;
				case MissionManager.RewardType.Shield:
                    NewRewardLabel2.text = "x" + currentReward.value;
                    NewRewardSprite2.spriteName = "reward_shield";
					NewRewardDescription2.text = LanguagePack.GetTranslatedString("TID_SHIELD");
					break;
                case MissionManager.RewardType.IncreaseMulti:
                    NewRewardLabel2.text = "x" + currentReward.value;
                    NewRewardSprite2.spriteName = "reward_scoremulti";
                    NewRewardDescription2.text = LanguagePack.GetTranslatedString("TID_INCREASEMULTI");
                    break;
			}

			MissionManager.instance.NextRank();
            rankLabel2.text = PlayerPrefs.GetInt("rankTotal", 1).ToString();
			NextRankPopup.SetActive(true);
			// This runs after NextRank, so the rank label and the reward preview reflect the new
			// rank.
			UpdateButtons();
		}
		else
		{
			UpdateButtons();
		}
	}

	/// <summary>
	/// These are parameterless entry points for slots 0, 1 and 2, for callers that cannot pass an
	/// argument.
	/// </summary>
	private void Skip1()
	{
		Skip(0);
	}

	private void Skip2()
	{
		Skip(1);
	}

	private void Skip3()
	{
		Skip(2);
	}
}
